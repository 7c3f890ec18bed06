// Stand-in for UnityEngine.Object (Unity 4 engine): names, Unity's null semantics, Instantiate, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Gives every object a counter-based id and Unity's null rule, under which a destroyed object
    /// compares equal to null. Instantiate goes through Cloner, which copies a GameObject tree,
    /// points references inside the copy at the copied objects and adds the root to the scene
    /// through Engine, while Destroy hands the object to Engine.
    /// </summary>
    public class Object
    {
        static int s_nextId;
        internal int m_id = ++s_nextId;
        internal bool m_destroyed;
        string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value; } }
        public int GetInstanceID() { return m_id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, true, position, rotation);
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, false, Vector3.zero, Quaternion.identity); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            Engine.DestroyNow(obj, allowDestroyingAssets);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (IsNull(go)) return;
            go.transform.root.gameObject.m_dontDestroy = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }
        /// <summary>
        /// Only GameObject and Component types are searched, so any other type gives an empty array
        /// here, while Unity also returns other loaded objects of that type.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject root in Engine.Roots())
            {
                if (!root.m_activeSelf) continue;
                if (type == typeof(GameObject) || type.IsSubclassOf(typeof(Component)))
                    Engine.CollectActive(root, type, found);
            }
            return found.ToArray();
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T));
            T[] r = new T[all.Length];
            for (int i = 0; i < all.Length; i++) r[i] = (T)all[i];
            return r;
        }

        // A shallow copy of this object with fresh engine state (used by Instantiate).
        internal Object CloneRaw()
        {
            Object c = (Object)MemberwiseClone();
            c.m_id = ++s_nextId;
            c.m_destroyed = false;
            return c;
        }
    }

    // Instantiate: deep copy of a GameObject hierarchy with references into the copy remapped.
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        public static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject;
            if (src == null && original is Component) src = ((Component)original).gameObject;
            if (src == null)
            {
                // Any other object is copied field by field, so arrays and lists in its fields
                // stay shared with the original, while Unity gives the copy its own.
                Object copy = original.CloneRaw();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> kv in map)
            {
                Component c = kv.Value as Component;
                if (c != null && !(c is Transform)) Remap(c, map);
            }
            Transform t = root.transform;
            if (placed) { t.m_lp = position; t.m_lr = rotation; }
            else if (!src.m_asset && src.transform.parent != null) { t.m_lp = src.transform.position; t.m_lr = src.transform.rotation; }
            Engine.AddToScene(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, true);
            go.tag = src.tag;
            go.layer = src.layer;
            go.m_activeSelf = src.m_activeSelf;
            map[src] = go;
            Transform st = src.transform;
            Transform t = (Transform)Activator.CreateInstance(st.GetType(), true);
            t.CopyLocal(st);
            go.SetTransform(t);
            map[st] = t;
            foreach (Component sc in src.m_comps)
            {
                if (sc is Transform) continue;
                Component c = (Component)sc.CloneRaw();
                c.m_go = go;
                c.ResetForClone();
                go.m_comps.Add(c);
                map[sc] = c;
            }
            foreach (Transform child in st.m_kids)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.m_parent = t;
                t.m_kids.Add(cc.transform);
            }
            return go;
        }

        static FieldInfo[] FieldsOf(Type type)
        {
            FieldInfo[] r;
            if (s_fields.TryGetValue(type, out r)) return r;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (ft.IsValueType || ft == typeof(string) || typeof(Delegate).IsAssignableFrom(ft)) continue;
                    if (f.Name == "m_go" && t == typeof(Component)) continue;
                    list.Add(f);
                }
            }
            r = list.ToArray();
            s_fields[type] = r;
            return r;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // Every reference field below Object is remapped, private and unserialized ones
            // included, and collections are replaced with copies, while Unity copies only
            // serialized fields.
            foreach (FieldInfo f in FieldsOf(c.GetType()))
            {
                object v = f.GetValue(c);
                if (v == null) continue;
                object nv = RemapValue(v, map);
                if (!ReferenceEquals(nv, v)) f.SetValue(c, nv);
            }
        }

        static object RemapValue(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if (o != null)
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : v;
            }
            Type vt = v.GetType();
            if (vt.IsArray)
            {
                Array src = (Array)v;
                Array copy = (Array)src.Clone();
                Type et = vt.GetElementType();
                if (!et.IsValueType && et != typeof(string) && src.Rank == 1)
                    for (int i = 0; i < copy.Length; i++)
                    {
                        object e = copy.GetValue(i);
                        if (e is Object) copy.SetValue(RemapValue(e, map), i);
                    }
                return copy;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v;
                IList copy = (IList)Activator.CreateInstance(vt, src.Count);
                foreach (object e in src) copy.Add(e is Object ? RemapValue(e, map) : e);
                return copy;
            }
            if (v is IDictionary && vt.IsGenericType)
            {
                IDictionary src = (IDictionary)v, copy = (IDictionary)Activator.CreateInstance(vt);
                foreach (DictionaryEntry e in src) copy[e.Key] = e.Value is Object ? RemapValue(e.Value, map) : e.Value;
                return copy;
            }
            if (vt.IsGenericType && v is IEnumerable && vt.Namespace == "System.Collections.Generic")
            {
                try { return Activator.CreateInstance(vt, v); } catch (Exception) { return v; }
            }
            return v;
        }
    }
}
