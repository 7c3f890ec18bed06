/*
 * Moves this object 60 local units toward negative z every 0.02 seconds and destroys it after 5
 * seconds.
 */
using UnityEngine;

public class SpeedTrail : MonoBehaviour
{
    void Start()
    {
        this.InvokeRepeating("MoveToCamera", 0.01f, 0.02f);
        Destroy(this.gameObject, 5);
    }
    private void MoveToCamera()
    {
        this.transform.localPosition += new Vector3(0, 0, -60);
    }  
}
