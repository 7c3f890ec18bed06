/*
 * Adds each logged string as a new row cloned from a template under a grid parent and lays the
 * grid out again; it can also clear those rows or destroy the whole window.
 */
using UnityEngine;

public class UIDebugWindow : MonoBehaviour
{
    public GameObject m_prefab;
    public GameObject m_parent;
    int m_index = 0;
	
    public void Log(string str)
    {
        GameObject go = AssetManager.Instantiate(m_prefab,this.m_parent.transform);
        go.SetActive(true);
        // Row names are zero-padded to three digits from this counter, so the third row is "003";
        // Clear does not reset the counter.
        ++m_index;
        go.name = string.Format("{0:000}", m_index);
        go.transform.localPosition = Vector3.zero;
        go.GetComponentInChildren<UILabel>().text = str;
        m_parent.GetComponent<UIGrid>().Reposition();
    }

    public void Clear()
    {
        // Only active children are destroyed, so an inactive child such as the template stays.
        foreach (Transform item in m_parent.transform)
        {
            if (item.gameObject.activeSelf)
            {
                Object.Destroy(item.gameObject);
            }
        }
        m_parent.GetComponent<UIGrid>().Reposition();
    }

    public void Closed()
    {
        Object.Destroy(this.gameObject);
    }

}
