// Stand-in for UnityEngine.Transform and RectTransform (Unity 4 engine): hierarchy and TRS math.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_lp = Vector3.zero;
        internal Quaternion m_lr = Quaternion.identity;
        internal Vector3 m_ls = Vector3.one;
        internal Transform m_parent;
        internal List<Transform> m_kids = new List<Transform>();

        internal virtual void CopyLocal(Transform src) { m_lp = src.m_lp; m_lr = src.m_lr; m_ls = src.m_ls; }

        // ---- local ----
        public Vector3 localPosition { get { return m_lp; } set { m_lp = value; } }
        public Quaternion localRotation { get { return m_lr; } set { m_lr = Quaternion.Normalize(value); } }
        public Vector3 localScale { get { return m_ls; } set { m_ls = value; } }
        public Vector3 localEulerAngles { get { return m_lr.eulerAngles; } set { m_lr = Quaternion.Euler(value); } }

        // ---- world ----
        public Vector3 position
        {
            get { return m_parent == null ? m_lp : m_parent.TransformPoint(m_lp); }
            set { m_lp = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_parent == null ? m_lr : m_parent.rotation * m_lr; }
            set { m_lr = Quaternion.Normalize(m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// Here world scale is the per-axis product of the parent scales, and rotation is ignored.
        /// Unity derives lossyScale from the world matrix, so a rotated parent with non-uniform
        /// scale gives different values there.
        /// </summary>
        public Vector3 lossyScale { get { return m_parent == null ? m_ls : Vector3.Scale(m_parent.lossyScale, m_ls); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = m_lp + m_lr * Vector3.Scale(m_ls, p);
            return m_parent == null ? v : m_parent.TransformPoint(v);
        }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = m_parent == null ? p : m_parent.InverseTransformPoint(p);
            return DivScale(Quaternion.Inverse(m_lr) * (l - m_lp), m_ls);
        }
        public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
        public Vector3 TransformVector(Vector3 v)
        {
            Vector3 r = m_lr * Vector3.Scale(m_ls, v);
            return m_parent == null ? r : m_parent.TransformVector(r);
        }
        public Vector3 InverseTransformVector(Vector3 v)
        {
            Vector3 l = m_parent == null ? v : m_parent.InverseTransformVector(v);
            return DivScale(Quaternion.Inverse(m_lr) * l, m_ls);
        }
        static Vector3 DivScale(Vector3 v, Vector3 s)
        {
            return new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
        }

        // ---- movement ----
        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World) position += translation;
            else position += TransformDirection(translation);
        }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
        public void Translate(Vector3 translation, Transform relativeTo)
        {
            if (relativeTo != null) position += relativeTo.TransformDirection(translation);
            else position += translation;
        }

        public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) m_lr = Quaternion.Normalize(m_lr * q);
            else rotation = q * rotation;
        }
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) { Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) m_lr = Quaternion.Normalize(m_lr * q);
            else rotation = q * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
        public void LookAt(Transform target, Vector3 worldUp) { if (target != null) LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }

        // ---- hierarchy ----
        // Setting parent keeps the world position, rotation and scale (Unity's `parent =`).
        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_parent)) return;
            for (Transform t = p; t != null; t = t.m_parent)
                if (t == this) { Debug.LogError("Cannot make a transform a child of itself"); return; }
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            GameObject go = m_go;
            bool wasLive = go.Live;
            if (m_parent != null) m_parent.m_kids.Remove(this);
            else Engine.RemoveRoot(go);
            m_parent = p;
            if (p != null) p.m_kids.Add(this);
            else if (!go.m_asset) Engine.AddRoot(go);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                m_ls = p == null ? ws : DivScale(ws, p.lossyScale);
            }
            bool isLive = go.Live;
            if (!wasLive && isLive) Engine.ActivateTree(go);
            else if (wasLive && !isLive) Engine.DeactivateTree(go, true);
        }
        public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
        public int childCount { get { return m_kids.Count; } }
        public Transform GetChild(int index) { return m_kids[index]; }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.m_parent) if (t == p) return true; return false; }
        public void DetachChildren() { foreach (Transform t in m_kids.ToArray()) t.parent = null; }
        /// <summary>
        /// A root always reports 0 in this stub, whereas Unity gives a root its index among the
        /// scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return m_parent != null ? m_parent.m_kids.IndexOf(this) : 0; }
        public void SetSiblingIndex(int i)
        {
            // A root's call is ignored here; Unity reorders root objects within the scene.
            if (m_parent == null) return;
            m_parent.m_kids.Remove(this);
            m_parent.m_kids.Insert(Math.Max(0, Math.Min(i, m_parent.m_kids.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        // "a/b" relative to this transform; inactive children included.
        public Transform Find(string name)
        {
            Transform cur = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform k in cur.m_kids) if (k.m_go.name == part && !k.m_destroyed) { next = k; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }
        public Transform FindChild(string name) { return Find(name); }

        // Index-based like Unity's enumerator.
        public IEnumerator GetEnumerator() { return new Enumerator(this); }
        sealed class Enumerator : IEnumerator
        {
            readonly Transform m_t; int m_i = -1;
            public Enumerator(Transform t) { m_t = t; }
            public object Current { get { return m_t.m_kids[m_i]; } }
            public bool MoveNext() { return ++m_i < m_t.m_kids.Count; }
            public void Reset() { m_i = -1; }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// This stub maps the value straight to localPosition x and y, ignoring anchors, pivot and
        /// sizeDelta. Unity measures it from the anchor reference point to the pivot, so the two
        /// agree only in special layouts.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        internal override void CopyLocal(Transform src)
        {
            base.CopyLocal(src);
            RectTransform r = src as RectTransform;
            if (r != null) { sizeDelta = r.sizeDelta; anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; }
        }
    }
}
