// Stand-in for NGUI's UICamera: the UI event camera, and the entry point the player uses to click and press UI objects.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // The Camera on "UI Root/Camera", else Camera.main.
    public static Camera mainCamera
    {
        get
        {
            GameObject root = GameObject.Find("UI Root");
            if (root != null)
            {
                Transform t = root.transform.FindChild("Camera");
                if (t != null)
                {
                    Camera cam = t.GetComponent<Camera>();
                    if (cam != null) return cam;
                }
            }
            return Camera.main;
        }
    }

    // Sends OnClick to the object. False (nothing sent) when it is inactive or its collider is off.
    public static bool Click(GameObject go)
    {
        if (!Accepts(go)) return false;
        go.SendMessage("OnClick");
        return true;
    }

    // Sends OnPress(pressed) to the object; same rule as Click.
    public static bool Press(GameObject go, bool pressed)
    {
        if (!Accepts(go)) return false;
        go.SendMessage("OnPress", pressed);
        return true;
    }

    static bool Accepts(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider c = go.GetComponent<Collider>();
        return c == null || c.enabled;
    }
}
