// Stand-in for UnityEngine.GameObject (Unity 4 engine): components, activation, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_comps = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_asset;        // not in the scene: a Resources template, or a copy being built
        internal bool m_resource;     // a Resources template (never destroyed by scripts)
        internal bool m_dontDestroy;
        string m_tag = "Untagged";
        /// <summary>
        /// Any int is kept here, while Unity rejects a layer outside the range 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            SetTransform(new Transform());
            Engine.AddToScene(this);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }
        // An object outside the scene (template or copy under construction).
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_asset = true;
            SetTransform(new Transform());
        }

        internal void SetTransform(Transform t)
        {
            if (m_transform != null) m_comps.Remove(m_transform);
            t.m_go = this;
            m_transform = t;
            m_comps.Insert(0, t);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag here, and null becomes "Untagged". Unity rejects a tag
        /// that is not defined in the project.
        /// </summary>
        public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
        public bool CompareTag(string t) { return m_tag == t; }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy { get { return !m_asset && ActiveChain(); } }
        internal bool ActiveChain()
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
                if (!t.m_go.m_activeSelf) return false;
            return true;
        }
        internal bool Live { get { return !m_destroyed && !m_asset && ActiveChain(); } }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool before = Live;
            m_activeSelf = value;
            bool after = Live;
            if (!before && after) Engine.ActivateTree(this);
            else if (before && !after) Engine.DeactivateTree(this, true);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (need != null && GetComponent(need) == null) AddComponent(need);
            Component c = (Component)Activator.CreateInstance(type, true);
            if (c is Transform) throw new ArgumentException("Can't add a Transform component");
            c.m_go = this;
            m_comps.Add(c);
            if (!m_asset)
            {
                Engine.Register(c);
                if (Live) Engine.ActivateComponent(c);
            }
            return c;
        }
        internal void AddRaw(Component c) { c.m_go = this; m_comps.Add(c); }

        public T GetComponent<T>()
        {
            foreach (Component c in m_comps) if (c is T && !c.m_destroyed) return (T)(object)c;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_comps) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_comps)
                if (!c.m_destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> r = new List<T>();
            foreach (Component c in m_comps) if (c is T && !c.m_destroyed) r.Add((T)(object)c);
            return r.ToArray();
        }
        public Component[] GetComponents(Type type)
        {
            List<Component> r = new List<Component>();
            foreach (Component c in m_comps) if (type.IsInstanceOfType(c) && !c.m_destroyed) r.Add(c);
            return r.ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public Component GetComponentInChildren(Type type)
        {
            List<Component> r = new List<Component>();
            CollectChildren(this, type, false, r, true);
            return r.Count > 0 ? r[0] : null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> r = new List<Component>();
            CollectChildren(this, typeof(T), includeInactive, r, true);
            T[] a = new T[r.Count];
            for (int i = 0; i < a.Length; i++) a[i] = (T)(object)r[i];
            return a;
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> r = new List<Component>();
            CollectChildren(this, type, includeInactive, r, true);
            return r.ToArray();
        }
        static void CollectChildren(GameObject go, Type type, bool includeInactive, List<Component> r, bool first)
        {
            if (!includeInactive && (first ? !go.ActiveChain() : !go.m_activeSelf)) return;
            foreach (Component c in go.m_comps) if (type.IsInstanceOfType(c) && !c.m_destroyed) r.Add(c);
            foreach (Transform t in go.m_transform.m_kids) CollectChildren(t.m_go, type, includeInactive, r, false);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (!t.m_go.ActiveChain()) continue;
                T c = t.m_go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        // Unity 4 shortcut properties.
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }

        // ---- lookups ----
        // Active objects only. "a/b/c" is a path from a root (a leading '/' is allowed); when no root
        // matches, the path may start at any active object, as in Unity. A bare name matches anywhere.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject root in Engine.Roots())
                {
                    GameObject g = FindActive(root, name);
                    if (g != null) return g;
                }
                return null;
            }
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject root in Engine.Roots())
            {
                if (!root.m_activeSelf || root.name != parts[0]) continue;
                GameObject g = FollowActive(root, parts, 1);
                if (g != null) return g;
            }
            if (name.StartsWith("/")) return null;
            foreach (GameObject root in Engine.Roots())
            {
                GameObject g = FindPathAnywhere(root, parts);
                if (g != null) return g;
            }
            return null;
        }
        static GameObject FindActive(GameObject go, string name)
        {
            if (!go.m_activeSelf) return null;
            if (go.name == name) return go;
            foreach (Transform t in go.m_transform.m_kids)
            {
                GameObject g = FindActive(t.m_go, name);
                if (g != null) return g;
            }
            return null;
        }
        static GameObject FollowActive(GameObject go, string[] parts, int i)
        {
            if (i == parts.Length) return go;
            foreach (Transform t in go.m_transform.m_kids)
            {
                if (!t.m_go.m_activeSelf || t.m_go.name != parts[i]) continue;
                GameObject g = FollowActive(t.m_go, parts, i + 1);
                if (g != null) return g;
            }
            return null;
        }
        static GameObject FindPathAnywhere(GameObject go, string[] parts)
        {
            if (!go.m_activeSelf) return null;
            if (go.name == parts[0])
            {
                GameObject g = FollowActive(go, parts, 1);
                if (g != null) return g;
            }
            foreach (Transform t in go.m_transform.m_kids)
            {
                GameObject g = FindPathAnywhere(t.m_go, parts);
                if (g != null) return g;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }
        /// <summary>
        /// A tag that no object carries gives an empty array in this stub, even when the tag is not
        /// defined in the project, unlike Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject root in Engine.Roots()) Engine.CollectActive(root, typeof(GameObject), found);
            List<GameObject> r = new List<GameObject>();
            foreach (Object o in found) if (((GameObject)o).m_tag == tag) r.Add((GameObject)o);
            return r.ToArray();
        }

        // ---- messages ----
        // Calls methodName (any access) on every enabled MonoBehaviour of this object: with no
        // parameter, or with one (value; or this GameObject when value is null and it takes one).
        // (Without options a missing receiver is not reported; Unity would log an error.)
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.DontRequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in m_comps.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_destroyed || !mb.enabled) continue;
                if (Engine.SendTo(mb, methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.DontRequireReceiver)
        {
            if (!m_activeSelf) return;
            // Every object, including this one, is sent the message with DontRequireReceiver, so
            // RequireReceiver never logs anything here, while Unity logs an error when no object
            // receives the message.
            SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            foreach (Transform t in m_transform.m_kids.ToArray()) t.m_go.BroadcastMessage(methodName, value, options);
        }
    }
}
