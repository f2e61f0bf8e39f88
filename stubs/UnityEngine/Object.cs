// Stand-in for the Unity engine's Object, GameObject, Component, Behaviour and MonoBehaviour:
// plain objects with names, a scene they live in, messages sent by reflection and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static Object Instantiate(Object original)
        {
            if (original is Component) return ((GameObject)Instantiate(((Component)original).gameObject)).GetComponent(original.GetType());
            if (original is GameObject) return Scene.Clone((GameObject)original, null, null);
            // Any other kind of object comes back as itself here, where Unity returns a new copy
            // of it.
            return original;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (original is Component) return ((GameObject)Instantiate(((Component)original).gameObject, position, rotation)).GetComponent(original.GetType());
            if (original is GameObject) return Scene.Clone((GameObject)original, position, rotation);
            return original;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { if (obj) Scene.pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
        public static void DestroyImmediate(Object obj) { if (obj) Scene.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (go) go.transform.root.gameObject.keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelf_ = true, inScene, keep;
        Transform _transform;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            inScene = !Scene.assetMode;
            _transform = new Transform();
            _transform.gameObject = this;
            components.Add(_transform);
            if (inScene) Scene.objects.Add(this);
        }

        public Transform transform { get { return _transform; } }

        public bool activeSelf { get { return activeSelf_; } }
        public bool activeInHierarchy
        {
            get { return activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            activeSelf_ = value;
            if (value) Scene.AwakeTree(this);
            else Scene.StopCoroutines();
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (GameObject go in Tree()) go.activeSelf_ = state;
            if (state) Scene.AwakeTree(this);
            else Scene.StopCoroutines();
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject go in child.gameObject.Tree()) yield return go;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (inScene && !Scene.loading && activeInHierarchy) Scene.AwakeComponent(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            foreach (GameObject go in Tree())
                if (go.activeInHierarchy) { T c = go.GetComponent<T>(); if (c) return c; }
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Tree())
                if (includeInactive || go.activeInHierarchy)
                    foreach (Component c in go.components) if (!c.destroyed && c is T) list.Add((T)c);
            return list.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Scene.Call(c, methodName, value);
        }

        public static GameObject Find(string name)
        {
            // Only an exact name matches. Unity also reads a name containing '/' as a path through
            // the hierarchy.
            foreach (GameObject go in Scene.Live())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that was never defined gives an empty result here, both for this method and
            // for FindGameObjectWithTag, which calls it. Unity throws an exception instead.
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Scene.Live())
                if (go.tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }

        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } internal set { _gameObject = value; } }
        public Transform transform { get { return _gameObject.transform; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

        public T GetComponent<T>() where T : Component { return _gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return _gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return _gameObject.GetComponentsInChildren<T>(); }

        public AudioSource audio { get { return _gameObject.audio; } }
        public Collider collider { get { return _gameObject.collider; } }
        public Rigidbody rigidbody { get { return _gameObject.rigidbody; } }
        public Camera camera { get { return _gameObject.camera; } }
        public Renderer renderer { get { return _gameObject.renderer; } }
        public Animation animation { get { return _gameObject.animation; } }

        // Called on the clone after its fields were copied, for parts that keep their own state.
        internal virtual void Cloned() { }

        // The line the host's screen prints for this part, or null.
        internal virtual string Describe() { return null; }
    }

    public class Behaviour : Component
    {
        [NonSerialized] bool _enabled = true;
        /// <summary>
        /// Setting enabled only stores the flag. Unity also calls OnEnable or OnDisable on an
        /// active object when the value changes.
        /// </summary>
        public bool enabled { get { return _enabled; } set { _enabled = value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = this, routine = routine };
            Scene.coroutines.Add(co);
            Scene.Step(co);
            return co;
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wakeTime;
        internal int waitFrame;
        internal Coroutine waitFor;
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored, so AddComponent adds nothing extra. Unity adds the
        /// required component along with the requested one.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }
}
