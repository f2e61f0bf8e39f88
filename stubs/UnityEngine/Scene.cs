// Stand-in for the Unity player's loop: the scene's objects, messages, coroutines, cloning,
// destroying, level loading and the frame order of the engine (Engine is what a host drives).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>Where the engine prints logs, urls, errors and scene changes.</summary>
        public static TextWriter Out = Console.Out;
        public static bool QuitRequested;
        public static List<string> Errors = new List<string>();

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Builds prefabs and other assets: objects made in build stay outside the scene.</summary>
        public static T Asset<T>(Func<T> build)
        {
            bool was = Scene.assetMode;
            Scene.assetMode = true;
            try { return build(); }
            finally { Scene.assetMode = was; }
        }

        /// <summary>Clears the scene, the time, the input and the stored settings for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Scene.Live()) Scene.DestroyNow(go, false);
            Scene.objects.Clear();
            Scene.coroutines.Clear();
            Scene.pendingDestroys.Clear();
            Scene.pendingLevel = null;
            Time.Reset();
            Input.Reset();
            GUI.Reset();
            PlayerPrefs.Reset();
            AudioListener.volume = 1;
            QuitRequested = false;
            Errors.Clear();
        }

        public static void LoadLevel(string name) { Scene.pendingLevel = name; Scene.LoadPending(); }

        public static void Frame()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            Scene.StartAll();
            // FixedUpdate runs exactly once a frame here, while Unity runs it zero or more times a
            // frame to keep its fixed step.
            if (Time.timeScale > 0)
            {
                Scene.Broadcast("FixedUpdate");
                Physics.Step();
            }
            Scene.StartAll();
            // No LateUpdate is sent in this loop, unlike Unity, which calls it after every Update.
            Scene.Broadcast("Update");
            Animation.StepAll();
            Scene.RunCoroutines();
            GUI.BeginFrame();
            Scene.Broadcast("OnGUI");
            GUI.EndFrame();
            Scene.RunDestroys();
            Scene.LoadPending();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Print(string line) { Out.WriteLine(line); Out.Flush(); }

        /// <summary>What the last frame showed, one line a thing, in GUI coordinates.</summary>
        public static List<string> ScreenLines()
        {
            List<string> lines = new List<string>(GUI.lastRecords);
            foreach (GameObject go in Scene.Live())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c.destroyed) continue;
                    string line = c is Renderer || c is TextMesh || c is GUIElement ? ((Component)c).Describe() : null;
                    if (line != null) lines.Add(line);
                }
            }
            return lines;
        }
    }

    internal static class Scene
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static bool assetMode, loading;
        internal static string pendingLevel, loadedLevelName = "";
        internal static int frameCount;

        internal static List<GameObject> Live()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in objects) if (!go.destroyed) list.Add(go);
            return list;
        }

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (GameObject go in Live())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed && mb.enabled && mb.awoken && !go.destroyed && go.activeInHierarchy) yield return mb;
                }
            }
        }

        internal static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.enabled && !mb.destroyed) Call(mb, message, null);
        }

        internal static void StartAll()
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started) continue;
                mb.started = true;
                Call(mb, "Start", null);
            }
        }

        internal static void AwakeComponent(Component c)
        {
            Animation anim = c as Animation;
            if (anim != null && anim.playAutomatically) anim.Play();
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake", null);
        }

        internal static void AwakeTree(GameObject root)
        {
            if (!root.inScene || loading) return;
            foreach (GameObject go in root.Tree())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray()) AwakeComponent(c);
        }

        static Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

        static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo[] found;
            if (methodCache.TryGetValue(key, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) list.Add(m);
            methodCache[key] = found = list.ToArray();
            return found;
        }

        /// <summary>Sends a physics message to every behaviour of an object, enabled or not.</summary>
        internal static void Send(GameObject go, string name, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed) Call(c, name, arg);
        }

        /// <summary>Calls a message on a behaviour, with the argument when the method takes one.</summary>
        internal static void Call(Component c, string name, object arg)
        {
            MethodInfo[] methods = Methods(c.GetType(), name);
            if (methods.Length == 0) return;
            MethodInfo best = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { best = m; break; }
                if (ps.Length == 0 && best == null) best = m;
            }
            if (best == null) return;
            try
            {
                object result = best.Invoke(c, best.GetParameters().Length == 1 ? new object[] { arg } : null);
                if (result is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e) { Error(e.InnerException); }
        }

        internal static void Error(Exception e)
        {
            string line = "error: " + e.GetType().Name + ": " + e.Message + " " + FirstFrame(e);
            Engine.Errors.Add(line);
            Engine.Print(line);
        }

        static string FirstFrame(Exception e)
        {
            string trace = e.StackTrace ?? "";
            int end = trace.IndexOf('\n');
            return (end < 0 ? trace : trace.Substring(0, end)).Trim();
        }

        // Coroutines
        internal static void Step(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e) { co.done = true; Error(e); return; }
            object current = co.routine.Current;
            WaitForSeconds wait = current as WaitForSeconds;
            // Any other yielded value, such as WaitForEndOfFrame or WaitForFixedUpdate, is treated
            // like a yield of null, while Unity resumes those at the end of the frame or after the
            // next physics step.
            co.wakeTime = wait != null ? Time.time + wait.seconds : -1;
            co.waitFrame = frameCount;
            co.waitFor = current as Coroutine;
        }

        internal static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.waitFor != null ? !co.waitFor.done : co.wakeTime < 0 ? co.waitFrame == frameCount : Time.time < co.wakeTime) continue;
                Step(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        internal static void StopCoroutines()
        {
            foreach (Coroutine co in coroutines)
                if (co.owner && !co.owner.gameObject.activeInHierarchy) co.done = true;
        }

        // Destroying
        internal static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> p in pendingDestroys.ToArray())
            {
                if (p.Value > Time.time) continue;
                pendingDestroys.Remove(p);
                if (p.Key) DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj) { DestroyNow(obj, true); }

        internal static void DestroyNow(Object obj, bool messages)
        {
            Component comp = obj as Component;
            if (comp != null)
            {
                // Destroying a Transform is silently ignored here, while Unity refuses it too but
                // logs an error.
                if (comp is Transform) return;
                // Unity also calls OnDisable before OnDestroy on a destroyed enabled behaviour,
                // but this stub sends only OnDestroy.
                if (messages && comp is MonoBehaviour && ((MonoBehaviour)comp).awoken) Call(comp, "OnDestroy", null);
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null) { obj.destroyed = true; return; }
            List<GameObject> tree = new List<GameObject>(go.Tree());
            if (messages)
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed) Call(c, "OnDestroy", null);
            tree = new List<GameObject>(go.Tree()); // a child detached in OnDestroy stays
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            go.transform.SetParentRaw(null);
            objects.RemoveAll(g => g.destroyed);
        }

        // Level loading
        internal static void LoadPending()
        {
            if (pendingLevel == null) return;
            string name = pendingLevel;
            pendingLevel = null;
            Action build;
            if (!Engine.scenes.TryGetValue(name, out build))
            {
                Engine.Print("error: no scene named " + name + " is registered");
                return;
            }
            foreach (GameObject go in Live())
                if (go.transform.parent == null && !go.keep && !go.destroyed) DestroyNow(go);
            pendingDestroys.RemoveAll(p => !p.Key);
            loading = true;
            try { build(); }
            finally { loading = false; }
            loadedLevelName = name;
            Engine.Print("scene: " + name);
            foreach (GameObject go in Live())
                if (go.transform.parent == null) AwakeTree(go);
        }

        // Cloning
        internal static GameObject Clone(GameObject original, Vector3? position, Quaternion? rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> sources = new List<GameObject>(original.Tree());
            bool wasLoading = loading;
            loading = true;
            foreach (GameObject src in sources)
            {
                GameObject dst = new GameObject(src == original ? src.name + "(Clone)" : src.name);
                dst.tag = src.tag;
                dst.layer = src.layer;
                dst.activeSelf_ = src.activeSelf_;
                map[src] = dst;
                map[src.transform] = dst.transform;
                foreach (Component c in src.components)
                    if (!(c is Transform) && !c.destroyed) map[c] = dst.AddComponent(c.GetType());
            }
            foreach (GameObject src in sources)
            {
                Transform s = src.transform, d = ((GameObject)map[src]).transform;
                if (src != original) d.SetParentRaw((Transform)map[s.parent]);
                d.localPosition = src == original ? position ?? s.position : s.localPosition;
                d.localRotation = src == original ? rotation ?? s.rotation : s.localRotation;
                d.localScale = s.localScale;
                foreach (Component c in src.components)
                {
                    if (c is Transform || c.destroyed) continue;
                    Component dc = (Component)map[c];
                    CopyFields(c, dc, map);
                    if (c is Behaviour) ((Behaviour)dc).enabled = ((Behaviour)c).enabled;
                    dc.Cloned();
                }
            }
            loading = wasLoading;
            GameObject root = (GameObject)map[original];
            AwakeTree(root);
            return root;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            bool engineType = src.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    // Private fields of script types are never copied, so a field marked
                    // SerializeField keeps the value the new component started with, unlike Unity,
                    // which copies it into the clone.
                    if (!engineType && !f.IsPublic && t.Assembly != typeof(Object).Assembly) continue;
                    f.SetValue(dst, MapValue(f.GetValue(src), map));
                }
            }
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            Object o = value as Object;
            if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Array a = value as Array;
            if (a != null)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(MapValue(a.GetValue(i), map), i);
                return copy;
            }
            Type t = value.GetType();
            // Types from the core library, such as List<T>, are returned unchanged, so the clone
            // shares the original's list, unlike Unity, which gives the clone its own copy of a
            // serialized list.
            if (t.IsClass && t != typeof(string) && t.IsSerializable && !(value is Delegate) && t.Assembly != typeof(object).Assembly)
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
