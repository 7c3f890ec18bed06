/*
 * Spawns copies of the trail templates in turn, one every m_time seconds, as children of this
 * object, and destroys the active children whenever it is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrailManager : MonoBehaviour {
    public List<GameObject> m_TrailList = new List<GameObject>();
    private int m_index = 0;
    private float m_time = 1f;

	void Start () {
        this.InvokeRepeating("CreateTrail", 0.01f, m_time);
    }
    /// <summary>
    /// 每次创建特效等待的时间
    /// </summary>
    /// <param name="time"></param>
    public void ReSetTime(float time)
    {
        m_time = time;
        // Cancelling first leaves only one repeating schedule, which starts again 0.01 seconds
        // later.
        this.CancelInvoke("CreateTrail");
        this.InvokeRepeating("CreateTrail", 0.01f, m_time);
    }
    private void OnEnable()
    {
        ClearList();
    }

    /// <summary>
    /// 清除轨迹
    /// </summary>
    private void ClearList()
    {
        foreach (Transform t in transform)
        {
            if (t.gameObject.activeSelf)
            {
                Destroy(t.gameObject);
            }
        }
    }

    private void CreateTrail()
    {
        // The index advances before use, so with three templates the order is 1, 2, 0, 1 and so
        // on.
        m_index++;
        if (m_index >= m_TrailList.Count)
        {
            m_index = 0;
        }
        GameObject newTrail = AssetManager.Instantiate(m_TrailList[m_index]);
        newTrail.SetActive(true);
        newTrail.transform.parent = this.transform;
        newTrail.transform.localPosition = m_TrailList[m_index].transform.localPosition;
    }
}
