// Stand-in for UnityEngine.Camera, Renderer, Material, Shader, Texture, Sprite, GUITexture, GUIText (Unity 4 engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Perspective (or orthographic) projection from the camera transform; looks along +z.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        float m_aspect = -1f;

        /// <summary>First active, enabled Camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.s_cameras)
                    if (!c.m_destroyed && c.enabled && c.m_go.Live && c.m_go.tag == "MainCamera") return c;
                return null;
            }
        }
        public float aspect { get { return m_aspect > 0 ? m_aspect : (float)Screen.width / Screen.height; } set { m_aspect = value; } }
        public void ResetAspect() { m_aspect = -1f; }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
        /// <summary>
        /// The viewport rect is fixed to the full screen and cannot be set, unlike Unity's
        /// Camera.rect, so pixelRect, pixelWidth and pixelHeight always match Screen.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, 1, 1); } }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5 * Math.PI / 180.0); } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 l = Quaternion.Inverse(t.rotation) * (position - t.position);
            if (orthographic)
                return new Vector3(0.5f + l.x / (2f * orthographicSize * aspect), 0.5f + l.y / (2f * orthographicSize), l.z);
            float z = l.z;
            float w = Math.Abs(z) < 1e-6f ? (z < 0 ? -1e-6f : 1e-6f) : z;
            float th = TanHalf;
            return new Vector3(0.5f + 0.5f * l.x / (w * th * aspect), 0.5f + 0.5f * l.y / (w * th), z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Transform t = transform;
            Vector3 l;
            if (orthographic) l = new Vector3((v.x - 0.5f) * 2f * orthographicSize * aspect, (v.y - 0.5f) * 2f * orthographicSize, v.z);
            else
            {
                float th = TanHalf;
                l = new Vector3((v.x - 0.5f) * 2f * v.z * th * aspect, (v.y - 0.5f) * 2f * v.z * th, v.z);
            }
            return t.position + t.rotation * l;
        }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z); }
        public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
        public Ray ViewportPointToRay(Vector3 v)
        {
            Transform t = transform;
            if (orthographic)
            {
                Vector3 o = new Vector3((v.x - 0.5f) * 2f * orthographicSize * aspect, (v.y - 0.5f) * 2f * orthographicSize, nearClipPlane);
                return new Ray(t.position + t.rotation * o, t.forward);
            }
            float th = TanHalf;
            Vector3 d = new Vector3((v.x - 0.5f) * 2f * th * aspect, (v.y - 0.5f) * 2f * th, 1f);
            Vector3 dir = t.rotation * d;
            return new Ray(t.position + dir * nearClipPlane, dir);
        }
        public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
    }

    public class Renderer : Component
    {
        bool m_enabled = true;
        internal bool m_visible;
        Material m_shared;
        bool m_ownMaterial;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool isVisible { get { return m_visible; } }
        public Material sharedMaterial { get { return m_shared; } set { m_shared = value; m_ownMaterial = false; } }
        // Like Unity: the first access gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!m_ownMaterial)
                {
                    m_shared = m_shared != null ? new Material(m_shared) : new Material((Shader)null);
                    m_ownMaterial = true;
                }
                return m_shared;
            }
            set { m_shared = value; m_ownMaterial = true; }
        }
        /// <summary>
        /// Only one material slot exists here: the getters return a one-element array and the
        /// setters keep only the first element, whereas a Unity renderer holds one material per
        /// submesh.
        /// </summary>
        public Material[] materials { get { return new[] { material }; } set { if (value != null && value.Length > 0) material = value[0]; } }
        public Material[] sharedMaterials { get { return new[] { m_shared }; } set { if (value != null && value.Length > 0) sharedMaterial = value[0]; } }
        /// <summary>
        /// Gives a zero-size box at the transform position, unlike Unity, where a renderer's bounds
        /// enclose its mesh in world space.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal override void ResetForClone() { m_visible = false; m_ownMaterial = false; }

        static bool StartPending(GameObject go)
        {
            foreach (Component c in go.m_comps)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.m_awoken && !mb.m_started && mb.enabled) return true;
            }
            return false;
        }

        // OnBecameVisible/OnBecameInvisible: the object's position inside Camera.main's view
        // (viewport x, y in 0..1 and z > 0), tracked per renderer. An object is first drawn once
        // its scripts have started, so a renderer waits for the pending Starts of its object.
        internal static void UpdateVisibility()
        {
            if (Engine.s_renderers.Count == 0) return;
            Camera cam = Camera.main;
            foreach (Renderer r in Engine.s_renderers.ToArray())
            {
                if (r.m_destroyed || StartPending(r.m_go)) continue;
                bool now = false;
                if (cam != null && r.m_enabled && r.m_go.Live)
                {
                    Vector3 v = cam.WorldToViewportPoint(r.transform.position);
                    now = v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
                }
                if (now == r.m_visible) continue;
                r.m_visible = now;
                foreach (Component c in r.m_go.m_comps.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_destroyed) continue;
                    Engine.Message(mb, now ? Engine.Info(mb).OnBecameVisible : Engine.Info(mb).OnBecameInvisible);
                }
            }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new Shader with the given name, even for a name no shader has, whereas
        /// Unity's Shader.Find returns null in that case.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : "Material"; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_colors = new Dictionary<string, Color>(source.m_colors);
            m_floats = new Dictionary<string, float>(source.m_floats);
            m_textures = new Dictionary<string, Texture>(source.m_textures);
        }
        public Material() : this((Shader)null) { }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Color GetColor(string propertyName) { Color c; return m_colors.TryGetValue(propertyName, out c) ? c : Color.white; }
        public void SetColor(string propertyName, Color color) { m_colors[propertyName] = color; }
        public float GetFloat(string propertyName) { float f; return m_floats.TryGetValue(propertyName, out f) ? f : 0f; }
        public void SetFloat(string propertyName, float value) { m_floats[propertyName] = value; }
        public Texture GetTexture(string propertyName) { Texture t; return m_textures.TryGetValue(propertyName, out t) ? t : null; }
        public void SetTexture(string propertyName, Texture t) { m_textures[propertyName] = t; }
        /// <summary>
        /// Always true, unlike Unity, which returns false for a property that the material's shader
        /// does not define.
        /// </summary>
        public bool HasProperty(string propertyName) { return true; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        internal Texture2D() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
        }
    }

    public class TextAsset : Object
    {
        internal byte[] m_bytes = new byte[0];
        public byte[] bytes { get { return m_bytes; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(m_bytes); } }
        public override string ToString() { return text; }
    }

    public class GUIElement : Behaviour { }

    public class GUITexture : GUIElement
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Texture texture;
        public Rect pixelInset;
    }

    public class GUIText : GUIElement
    {
        public string text = "";
        public Vector2 pixelOffset;
        public Color color = Color.white;
        public int fontSize;
    }
}
