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

    // Sends OnClick to the object. False (nothing sent) when it is inactive, its collider is off,
    // or a widget drawn over it takes the touch.
    public static bool Click(GameObject go)
    {
        if (!Accepts(go)) return false;
        go.SendMessage("OnClick");
        return true;
    }

    // Sends OnPress(pressed) to the object; same rule as Click, but the release goes to the pressed
    // object while it is active even if its collider went off or a widget now covers it.
    public static bool Press(GameObject go, bool pressed)
    {
        if (pressed ? !Accepts(go) : go == null || !go.activeInHierarchy) return false;
        go.SendMessage("OnPress", pressed);
        return true;
    }

    static bool Accepts(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider c = go.GetComponent<Collider>();
        return (c == null || c.enabled) && !Covered(go);
    }

    // NGUI gives a touch to the top-most widget collider under it: an active sibling with an
    // enabled collider over the object's position and a higher UIWidget depth takes the touch.
    static bool Covered(GameObject go)
    {
        UIWidget w = go.GetComponent<UIWidget>();
        int depth = w != null ? w.depth : 0;
        if (go.transform.parent == null) return false;
        foreach (Transform t in go.transform.parent)
        {
            if (t == go.transform || !t.gameObject.activeSelf) continue;
            Collider c = t.GetComponent<Collider>();
            UIWidget cw = t.GetComponent<UIWidget>();
            if (c != null && c.enabled && cw != null && cw.depth > depth && c.bounds.Contains(go.transform.position)) return true;
        }
        return false;
    }
}
