// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour (Unity 4 engine): messages, Invoke.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_go;

        public GameObject gameObject { get { return m_go; } }
        public Transform transform { get { return m_go != null ? m_go.m_transform : null; } }
        public override string name
        {
            get { return m_go != null ? m_go.name : base.name; }
            set { if (m_go != null) m_go.name = value; else base.name = value; }
        }
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when a tag not defined in the project
        /// is set.
        /// </summary>
        public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
        public bool CompareTag(string t) { return m_go.tag == t; }

        public T GetComponent<T>() { return m_go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_go.GetComponent(type); }
        public Component GetComponent(string type) { return m_go.GetComponent(type); }
        public T[] GetComponents<T>() { return m_go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_go.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_go.GetComponentInParent<T>(); }

        public Collider collider { get { return m_go.collider; } }
        public Rigidbody rigidbody { get { return m_go.rigidbody; } }
        public Renderer renderer { get { return m_go.renderer; } }
        public Camera camera { get { return m_go.camera; } }
        public AudioSource audio { get { return m_go.audio; } }
        public GUITexture guiTexture { get { return m_go.guiTexture; } }
        public GUIText guiText { get { return m_go.guiText; } }

        public void SendMessage(string methodName) { m_go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_go.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_go.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName, object value = null) { m_go.BroadcastMessage(methodName, value); }

        // Engine hooks for built-in components (scripts use the reflected messages instead).
        internal virtual void OnEngineActivate() { }
        internal virtual void OnEngineDeactivate() { }
        internal virtual void ResetForClone() { }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (m_go != null && !m_destroyed && m_go.Live) OnEnabledChanged(value);
            }
        }
        public bool isActiveAndEnabled { get { return m_enabled && m_go != null && m_go.activeInHierarchy; } }
        internal virtual void OnEnabledChanged(bool value)
        {
            if (value) OnEngineActivate(); else OnEngineDeactivate();
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_started, m_live;
        internal Action m_update, m_fixedUpdate;

        internal override void ResetForClone()
        {
            m_awoken = m_started = m_live = false;
            m_update = m_fixedUpdate = null;
        }
        internal override void OnEnabledChanged(bool value)
        {
            if (!m_awoken) return;
            if (value && !m_live) { m_live = true; Engine.Message(this, Engine.Info(this).OnEnable); }
            else if (!value && m_live) { m_live = false; Engine.Message(this, Engine.Info(this).OnDisable); }
        }

        // Invoke family: by method name (any access, base types too), on scaled game time.
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.CancelInvokes(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }
        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
        public bool IsInvoking() { return Engine.IsInvoking(this, null); }

        public static void print(object message) { Debug.Log(message); }
    }
}
