/*
 * Records whether this object's renderer is currently visible to any camera.
 */
using UnityEngine;

public class CheckVisible : MonoBehaviour
{

    public bool m_OnVisible;
    void OnBecameVisible()
    {
        m_OnVisible = true;
    }

    void OnBecameInvisible()
    {
        m_OnVisible = false;
    }
}
