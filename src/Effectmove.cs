using UnityEngine;

public class Effectmove : MonoBehaviour
{
    /// <summary>
    /// EulerAngles takes radians, so 30 here is about 1719 degrees, not 30.
    /// </summary>
    Quaternion quaternion = Quaternion.EulerAngles(30, 0, 0);

    // Update is called once per frame
    void Update()
    {
        // Eases 10% toward the target rotation each frame, and moves 0.5 units forward each frame
        // regardless of frame rate.
        transform.rotation = Quaternion.Lerp(transform.rotation, quaternion, 0.1f);
        transform.Translate(Vector3.forward * 0.5f);
    }
}
