/*
 * Glides the main camera toward one of three anchor objects, picked by an index of 1 to 3. On each
 * tick it blends the camera's position and rotation toward the anchor, and a two-second timer then
 * cancels the repeat. StartToMoveP starts a glide, and StopAllP or the timer ends it.
 */
using UnityEngine;

public class MainCameraMove : MonoBehaviour
{
    public GameObject m_CameraP1;
    public GameObject m_CameraP2;
    public GameObject m_CameraP3;
    public GameObject m_MainCamera;

	void Start () 
    {
	
	}

    public void StartToMoveP(int index)
    {
        // Cancels any glide in progress, with its stop timer, so two targets never pull the camera
        // at once. An index other than 1 to 3 only stops the camera.
        StopAllP();

        if (index == 1)
        {
            // A Lerp of 0.1 every 0.02 s closes 10% of the remaining gap per tick, so about 35% is
            // left after 10 ticks. The motion eases out and never lands exactly on the anchor.
            InvokeRepeating("ChangeToP1", 0.01f, 0.02f);
            Invoke("StopP1", 2f);
        }
        else if (index == 2)
        {
            InvokeRepeating("ChangeToP2", 0.01f, 0.02f);
            Invoke("StopP2", 2f);
        }
        else if (index == 3)
        {
            InvokeRepeating("ChangeToP3", 0.01f, 0.02f);
            Invoke("StopP3", 2f);
        }
    }

    void ChangeToP1()
    {
        m_MainCamera.transform.position = Vector3.Lerp(m_MainCamera.transform.position, m_CameraP1.transform.position, 0.1f);

        m_MainCamera.transform.rotation = Quaternion.Lerp(m_MainCamera.transform.rotation, m_CameraP1.transform.rotation, 0.1f);
    }

    void ChangeToP2()
    {
        m_MainCamera.transform.position = Vector3.Lerp(m_MainCamera.transform.position, m_CameraP2.transform.position, 0.1f);

        m_MainCamera.transform.rotation = Quaternion.Lerp(m_MainCamera.transform.rotation, m_CameraP2.transform.rotation, 0.1f);
    }

    void ChangeToP3()
    {
        m_MainCamera.transform.position = Vector3.Lerp(m_MainCamera.transform.position, m_CameraP3.transform.position, 0.1f);

        m_MainCamera.transform.rotation = Quaternion.Lerp(m_MainCamera.transform.rotation, m_CameraP3.transform.rotation, 0.1f);
    }

    public void StopAllP()
    { 
        StopP1();
        StopP2();
        StopP3();
    }

    void StopP1()
    {
        // This also cancels the pending two-second timer, so an early stop leaves nothing
        // scheduled.
        CancelInvoke("ChangeToP1");
        CancelInvoke("StopP1");
    }

    void StopP2()
    {
        CancelInvoke("ChangeToP2");
        CancelInvoke("StopP2");
    }

    void StopP3()
    {
        CancelInvoke("ChangeToP3");
        CancelInvoke("StopP3");
    }
}
