/*
 * Orbits this object around m_Target's position on the world up axis by m_RotateSpeed degrees per
 * fixed step, and does nothing without a target.
 */
using UnityEngine;

public class CameraRotatePlane : MonoBehaviour {
    public float m_RotateSpeed;
    public Transform m_Target;

    void FixedUpdate()
    {
        if (m_Target)
        {
            transform.RotateAround(m_Target.position, new Vector3(0, 1, 0), m_RotateSpeed);
        }
    }
}
