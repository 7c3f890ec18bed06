// Stand-in for the Unity 4 player loop (not a Unity API): frame loop, lifecycle, Invoke, Destroy, Reset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // ---- registries ----
        static readonly List<GameObject> s_roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> s_colliders = new List<Collider>();
        internal static readonly List<Renderer> s_renderers = new List<Renderer>();
        internal static readonly List<Camera> s_cameras = new List<Camera>();
        internal static readonly List<Rigidbody> s_bodies = new List<Rigidbody>();

        /// <summary>Exceptions thrown by script messages and invokes (each is also logged with Debug.LogError).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>When true, exceptions from scripts propagate out of Frame() instead of being logged.</summary>
        public static bool ThrowExceptions;

        internal static double s_now, s_fixedNow;
        static bool s_inInvokePhase;
        static int s_invokePhase;
        // A frame's time step comes from the time scale the last frame left, as in Unity, where input
        // that sets the scale is handled inside a frame whose step was already taken.
        static float s_frameScale = 1f;

        // ---- project root ----
        static string s_root;
        public static string Root
        {
            get
            {
                if (s_root == null) s_root = FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory);
                if (s_root == null) throw new DirectoryNotFoundException("No folder holding Resources/ and Scenes/ above " + Directory.GetCurrentDirectory());
                return s_root;
            }
            set { s_root = value; }
        }
        static string FindRoot(string dir)
        {
            for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "Resources")) && Directory.Exists(Path.Combine(d.FullName, "Scenes")))
                    return d.FullName;
            return null;
        }

        // ---- frame loop ----
        public static void Frame()
        {
            // Each frame advances game time by a fixed 0.02 s times the time scale, whereas Unity
            // uses the measured length of the frame.
            float dt = 0.02f * s_frameScale;
            Time.s_frameCount++;
            Time.s_deltaTime = dt;
            s_now += dt;
            Time.s_time = (float)s_now;
            // Real time also advances by a fixed 0.02 s per frame, not by the wall clock as in
            // Unity.
            Time.s_realtime += 0.02f;

            RunStarts();
            bool stepped = false;
            if (Time.timeScale > 0)
            {
                float fdt = Time.fixedDeltaTime;
                int guard = 0;
                while (s_fixedNow + fdt <= s_now + 1e-6 && guard++ < 1000)
                {
                    s_fixedNow += fdt;
                    Time.s_fixedTime = (float)s_fixedNow;
                    Time.s_inFixed = true;
                    try
                    {
                        foreach (MonoBehaviour mb in s_behaviours.ToArray())
                            if (mb.m_started && Runnable(mb) && Info(mb).FixedUpdate != null)
                            {
                                if (mb.m_fixedUpdate == null) mb.m_fixedUpdate = Bind(mb, Info(mb).FixedUpdate);
                                Call(mb, mb.m_fixedUpdate);
                            }
                        Physics.Step(fdt);
                    }
                    finally { Time.s_inFixed = false; }
                    stepped = true;
                }
            }
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (mb.m_started && Runnable(mb) && Info(mb).Update != null)
                {
                    if (mb.m_update == null) mb.m_update = Bind(mb, Info(mb).Update);
                    Call(mb, mb.m_update);
                }
            RunInvokes();
            if (stepped) Physics.SendTriggers();
            Renderer.UpdateVisibility();
            RunDestroys();
            Input.EndFrame();
            Compact();
            s_frameScale = Time.timeScale;
        }

        /// <summary>Runs frames until `seconds` of scaled game time have passed (seconds/0.02 frames while timeScale is 0).</summary>
        public static void Run(float seconds)
        {
            double left = seconds;
            while (left > 1e-6 && !Application.isQuitting)
            {
                Frame();
                left -= Time.s_deltaTime > 0 ? Time.s_deltaTime : 0.02;
            }
        }

        /// <summary>Destroys every object and clears all engine state (time, input, invokes, caches).</summary>
        public static void Reset()
        {
            foreach (GameObject root in s_roots.ToArray()) MarkDestroyed(root);
            s_roots.Clear();
            s_behaviours.Clear(); s_colliders.Clear(); s_renderers.Clear(); s_cameras.Clear(); s_bodies.Clear();
            s_invokes.Clear();
            s_destroys.Clear();
            Errors.Clear();
            s_now = s_fixedNow = 0;
            s_frameScale = 1f;
            Time.ResetState();
            Input.Reset();
            Physics.ResetState();
            Application.isQuitting = false;
            Application.loadedLevelName = "";
            Resources.UnloadUnusedAssets();
            Random.seed = Random.DefaultSeed;
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (mb.m_started || !mb.m_awoken || !Runnable(mb)) continue;
                mb.m_started = true;
                Message(mb, Info(mb).Start);
            }
        }

        internal static bool Runnable(MonoBehaviour mb)
        {
            return !mb.m_destroyed && mb.enabled && mb.m_go != null && mb.m_go.Live;
        }

        static void Compact()
        {
            s_behaviours.RemoveAll(c => c.m_destroyed);
            s_colliders.RemoveAll(c => c.m_destroyed);
            s_renderers.RemoveAll(c => c.m_destroyed);
            s_cameras.RemoveAll(c => c.m_destroyed);
            s_bodies.RemoveAll(c => c.m_destroyed);
            s_invokes.RemoveAll(e => e.done || e.target.m_destroyed);
        }

        // ---- scene membership ----
        internal static List<GameObject> Roots() { return s_roots; }
        internal static void AddRoot(GameObject go) { if (!s_roots.Contains(go)) s_roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { s_roots.Remove(go); }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour) s_behaviours.Add((MonoBehaviour)c);
            else if (c is Collider) s_colliders.Add((Collider)c);
            else if (c is Renderer) s_renderers.Add((Renderer)c);
            else if (c is Camera) s_cameras.Add((Camera)c);
            else if (c is Rigidbody) s_bodies.Add((Rigidbody)c);
        }

        // Puts a built hierarchy (new object, copy or loaded scene root) into the scene, then runs
        // Awake/OnEnable of its active components.
        internal static void AddToScene(GameObject root)
        {
            Enter(root);
            if (root.transform.m_parent == null) AddRoot(root);
            if (root.Live) ActivateTree(root);
        }
        internal static void Enter(GameObject go)
        {
            go.m_asset = false;
            foreach (Component c in go.m_comps) Register(c);
            foreach (Transform t in go.transform.m_kids) Enter(t.m_go);
        }

        internal static void ActivateTree(GameObject go)
        {
            if (go.m_destroyed || !go.m_activeSelf) return;
            foreach (Component c in go.m_comps.ToArray())
            {
                if (!go.Live) return;
                ActivateComponent(c);
            }
            foreach (Transform t in go.transform.m_kids.ToArray())
            {
                if (!go.Live) return;
                ActivateTree(t.m_go);
            }
        }
        internal static void ActivateComponent(Component c)
        {
            if (c.m_destroyed) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
            {
                Behaviour b = c as Behaviour;
                if (b == null || b.enabled) c.OnEngineActivate();
                return;
            }
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Message(mb, Info(mb).Awake);
            }
            if (mb.enabled && !mb.m_live && !mb.m_destroyed && mb.m_go.Live)
            {
                mb.m_live = true;
                Message(mb, Info(mb).OnEnable);
            }
        }
        internal static void DeactivateTree(GameObject go, bool top)
        {
            if (go.m_destroyed || (!top && !go.m_activeSelf)) return;
            foreach (Component c in go.m_comps.ToArray()) DeactivateComponent(c);
            foreach (Transform t in go.transform.m_kids.ToArray()) DeactivateTree(t.m_go, false);
        }
        static void DeactivateComponent(Component c)
        {
            if (c.m_destroyed) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) { c.OnEngineDeactivate(); return; }
            if (mb.m_live)
            {
                mb.m_live = false;
                Message(mb, Info(mb).OnDisable);
            }
        }

        internal static void CollectActive(GameObject go, Type type, List<Object> found)
        {
            if (!go.m_activeSelf || go.m_destroyed) return;
            if (type == typeof(GameObject)) found.Add(go);
            else foreach (Component c in go.m_comps) if (type.IsInstanceOfType(c) && !c.m_destroyed) found.Add(c);
            foreach (Transform t in go.transform.m_kids) CollectActive(t.m_go, type, found);
        }

        // ---- destroy ----
        struct PendingDestroy { public Object obj; public double due; }
        static readonly List<PendingDestroy> s_destroys = new List<PendingDestroy>();

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_destroys.Add(new PendingDestroy { obj = obj, due = s_now + Math.Max(0f, t) });
        }
        static void RunDestroys()
        {
            if (s_destroys.Count == 0) return;
            PendingDestroy[] list = s_destroys.ToArray();
            s_destroys.Clear();
            foreach (PendingDestroy p in list)
            {
                if (p.due <= s_now + 1e-6) DestroyNow(p.obj, false);
                else if (!p.obj.m_destroyed) s_destroys.Add(p);
            }
        }
        internal static void DestroyNow(Object obj, bool allowAssets)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.m_resource && !allowAssets) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
                if (go.Live) DeactivateTree(go, true);
                if (go.m_destroyed) return;
                Transform t = go.transform;
                if (t.m_parent != null) { t.m_parent.m_kids.Remove(t); t.m_parent = null; }
                else RemoveRoot(go);
                MarkDestroyed(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                if (c.m_go != null && c.m_go.Live && (!(c is Behaviour) || ((Behaviour)c).enabled)) DeactivateComponent(c);
                if (c.m_go != null) c.m_go.m_comps.Remove(c);
                c.m_destroyed = true;
                return;
            }
            obj.m_destroyed = true;
        }
        static void MarkDestroyed(GameObject go)
        {
            go.m_destroyed = true;
            foreach (Component c in go.m_comps) c.m_destroyed = true;
            foreach (Transform t in go.transform.m_kids) MarkDestroyed(t.m_go);
        }

        // ---- level loading ----
        internal static void LoadLevel(string name)
        {
            List<GameObject> old = new List<GameObject>();
            foreach (GameObject r in s_roots) if (!r.m_dontDestroy) old.Add(r);
            foreach (GameObject r in old) if (r.Live) DeactivateTree(r, true);
            foreach (GameObject r in old) { MarkDestroyed(r); s_roots.Remove(r); }
            List<GameObject> roots = SceneLoader.LoadScene(name);
            Application.loadedLevelName = name;
            Time.s_levelLoadTime = Time.s_time;
            foreach (GameObject r in roots) { Enter(r); AddRoot(r); }
            foreach (GameObject r in roots) if (r.Live) ActivateTree(r);
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                MethodInfo m = Info(mb).OnLevelWasLoaded;
                // The level index passed to OnLevelWasLoaded is always 0 here, while Unity passes
                // the build index of the level just loaded.
                if (m != null && Runnable(mb)) Message(mb, m, 0);
            }
        }

        // ---- reflection of script messages ----
        internal sealed class ScriptInfo
        {
            public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, OnDisable, OnLevelWasLoaded;
            public MethodInfo OnTriggerEnter, OnTriggerStay, OnTriggerExit, OnBecameVisible, OnBecameInvisible;
            public readonly Dictionary<string, List<MethodInfo>> byName = new Dictionary<string, List<MethodInfo>>();
        }
        static readonly Dictionary<Type, ScriptInfo> s_info = new Dictionary<Type, ScriptInfo>();

        internal static ScriptInfo Info(MonoBehaviour mb)
        {
            Type type = mb.GetType();
            ScriptInfo si;
            if (s_info.TryGetValue(type, out si)) return si;
            si = new ScriptInfo();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    List<MethodInfo> list;
                    if (!si.byName.TryGetValue(m.Name, out list)) si.byName[m.Name] = list = new List<MethodInfo>();
                    list.Add(m);
                }
            si.Awake = Find0(si, "Awake"); si.OnEnable = Find0(si, "OnEnable"); si.Start = Find0(si, "Start");
            si.FixedUpdate = Find0(si, "FixedUpdate"); si.Update = Find0(si, "Update"); si.OnDisable = Find0(si, "OnDisable");
            si.OnBecameVisible = Find0(si, "OnBecameVisible"); si.OnBecameInvisible = Find0(si, "OnBecameInvisible");
            si.OnTriggerEnter = Find1(si, "OnTriggerEnter", typeof(Collider)); si.OnTriggerStay = Find1(si, "OnTriggerStay", typeof(Collider));
            si.OnTriggerExit = Find1(si, "OnTriggerExit", typeof(Collider)); si.OnLevelWasLoaded = Find1(si, "OnLevelWasLoaded", typeof(int));
            s_info[type] = si;
            return si;
        }
        static MethodInfo Find0(ScriptInfo si, string name)
        {
            List<MethodInfo> list;
            if (!si.byName.TryGetValue(name, out list)) return null;
            foreach (MethodInfo m in list) if (m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition) return m;
            return null;
        }
        static MethodInfo Find1(ScriptInfo si, string name, Type arg)
        {
            List<MethodInfo> list;
            if (!si.byName.TryGetValue(name, out list)) return null;
            foreach (MethodInfo m in list)
            {
                ParameterInfo[] p = m.GetParameters();
                if (p.Length == 1 && p[0].ParameterType.IsAssignableFrom(arg)) return m;
            }
            return Find0(si, name);
        }

        static Action Bind(MonoBehaviour mb, MethodInfo m)
        {
            if (m.ReturnType == typeof(void))
            {
                try { return (Action)Delegate.CreateDelegate(typeof(Action), mb, m); } catch (ArgumentException) { }
            }
            return () => m.Invoke(mb, null);
        }

        static void Call(MonoBehaviour mb, Action a)
        {
            if (ThrowExceptions) { a(); return; }
            try { a(); }
            catch (Exception e) { Report(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
        }

        // Calls a message (0 or 1 parameter) on a script, logging any exception as Unity does.
        internal static void Message(MonoBehaviour mb, MethodInfo m, object arg = null)
        {
            if (m == null) return;
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
            // A message that returns an IEnumerator, such as a coroutine Start, is only created
            // here and its body never runs, while Unity starts it as a coroutine.
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e)
            {
                if (ThrowExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                Report(e.InnerException);
            }
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            string at = "";
            if (e.StackTrace != null)
            {
                string first = e.StackTrace.Split('\n')[0].Trim();
                if (first.StartsWith("at ")) at = " (" + first + ")";
            }
            Console.Error.WriteLine(e.ToString());
            Debug.LogError(e.GetType().Name + ": " + e.Message + at);
        }

        // SendMessage: true when the script had a method of that name.
        internal static bool SendTo(MonoBehaviour mb, string name, object value)
        {
            List<MethodInfo> list;
            if (!Info(mb).byName.TryGetValue(name, out list)) return false;
            MethodInfo zero = null, one = null;
            foreach (MethodInfo m in list)
            {
                ParameterInfo[] p = m.GetParameters();
                if (p.Length == 0 && zero == null) zero = m;
                else if (p.Length == 1 && one == null)
                {
                    Type pt = p[0].ParameterType;
                    if (value == null ? true : pt.IsInstanceOfType(value)) one = m;
                }
            }
            if (value != null && one != null) { Message(mb, one, value); return true; }
            if (zero != null) { Message(mb, zero); return true; }
            if (one != null)
            {
                Type pt = one.GetParameters()[0].ParameterType;
                object arg = pt.IsAssignableFrom(typeof(GameObject)) ? mb.gameObject : (pt.IsValueType ? Activator.CreateInstance(pt) : null);
                Message(mb, one, arg);
                return true;
            }
            return false;
        }

        // ---- Invoke ----
        sealed class InvokeEntry
        {
            public MonoBehaviour target; public MethodInfo method; public string name;
            public double due, rate; public bool repeat, done; public int phase; public long seq;
        }
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static long s_seq;

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            MethodInfo m = Find0(Info(mb), name);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            s_invokes.Add(new InvokeEntry
            {
                target = mb, method = m, name = name, due = s_now + Math.Max(0f, time), rate = rate,
                repeat = rate >= 0, phase = s_inInvokePhase ? s_invokePhase : 0, seq = ++s_seq
            });
        }
        internal static void CancelInvokes(MonoBehaviour mb, string name)
        {
            foreach (InvokeEntry e in s_invokes)
                if (e.target == (object)mb && (name == null || e.name == name)) e.done = true;
        }
        internal static bool IsInvoking(MonoBehaviour mb, string name)
        {
            foreach (InvokeEntry e in s_invokes)
                if (!e.done && e.target == (object)mb && (name == null || e.name == name)) return true;
            return false;
        }
        static void RunInvokes()
        {
            s_invokePhase++;
            s_inInvokePhase = true;
            try
            {
                List<InvokeEntry> due = new List<InvokeEntry>();
                for (int pass = 0; pass < 1000; pass++)
                {
                    due.Clear();
                    foreach (InvokeEntry e in s_invokes)
                        if (!e.done && e.phase != s_invokePhase && e.due <= s_now + 1e-6) due.Add(e);
                    if (due.Count == 0) break;
                    due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
                    foreach (InvokeEntry e in due)
                    {
                        if (e.done) continue;   // cancelled by an earlier call
                        if (e.target.m_destroyed) { e.done = true; continue; }
                        if (!e.repeat) e.done = true;
                        else if (e.rate <= 0) { e.due = s_now; e.phase = s_invokePhase; }
                        else e.due += e.rate;
                        Message(e.target, e.method);
                    }
                }
            }
            finally { s_inInvokePhase = false; }
            s_invokes.RemoveAll(e => e.done);
        }
    }
}
