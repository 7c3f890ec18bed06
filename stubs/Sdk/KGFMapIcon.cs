// Stand-in for the KGF map system's KGFMapIcon: a minimap icon whose drawn form is a child object with a renderer.
using UnityEngine;

public class KGFMapIcon : MonoBehaviour
{
    // The object that draws the icon; when unset, the child "Representation" (made if absent).
    public GameObject representation;

    public GameObject GetRepresentation()
    {
        if (representation != null) return representation;
        Transform t = transform.FindChild("Representation");
        GameObject go;
        if (t != null)
        {
            go = t.gameObject;
        }
        else
        {
            go = new GameObject();
            go.name = "Representation";
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
        }
        if (go.GetComponent<Renderer>() == null) go.AddComponent<MeshRenderer>();
        representation = go;
        return go;
    }
}
