// Stand-in for UnityEngine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject): only the members the game's scripts call. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)EngineHost.Instantiate(original);
        }

        /// <summary>
        /// The rotation is ignored here, unlike Unity, which applies it to the copy. Only a
        /// GameObject copy is moved; in Unity, a copied component's object is placed at the
        /// position too.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = (T)EngineHost.Instantiate(original);
            if (copy is GameObject go) go.transform.position = position;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            EngineHost.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Unity's DontDestroyOnLoad works only on root objects and warns about any other
            // object, leaving it in place; this stub detaches a child from its parent first.
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go == null) return;
            go.transform.SetParent(null);
            go.MarkDontDestroyOnLoad();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return EngineHost.FindObjectOfType(typeof(T)) as T;
        }
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal int scene;
        readonly Transform rootTransform;

        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, whereas in Unity a new GameObject
            // has a plain Transform.
            rootTransform = new RectTransform();
            rootTransform.Attach(this);
            components.Add(rootTransform);
            EngineHost.Register(this);
        }

        public Transform transform { get { return rootTransform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) EngineHost.Awaken(this);
        }

        internal void MarkDontDestroyOnLoad()
        {
            foreach (GameObject go in EngineHost.Tree(this)) go.scene = EngineHost.DontDestroyScene;
        }

        public T GetComponent<T>()
        {
            Component found = FindComponent(typeof(T));
            // Unity's GetComponent returns null when nothing matches and never adds a component;
            // here, any type that EngineHost.AddedWhenMissing accepts is created on demand.
            if (found == null && EngineHost.AddedWhenMissing(typeof(T))) found = AddComponent(typeof(T));
            return found is T t ? t : default(T);
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Component found = t.gameObject.FindComponent(typeof(T));
                if (found != null) return found is T c ? c : default(T);
            }
            if (EngineHost.AddedWhenMissing(typeof(T))) return GetComponent<T>();
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return transform;
            Component c = (Component)Activator.CreateInstance(type);
            c.Attach(this);
            components.Add(c);
            EngineHost.ComponentAdded(c);
            return c;
        }
    }

    public class Component : Object
    {
        GameObject owner;

        internal void Attach(GameObject go)
        {
            owner = go;
        }

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return owner.transform; } }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                // Disabling sends no OnDisable in this stub, unlike Unity; SetActive(false) sends
                // none either.
                if (value && this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy) EngineHost.Message(mb, "OnEnable");
            }
        }

        public bool isActiveAndEnabled
        {
            get { return isEnabled && !destroyed && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            EngineHost.StopCoroutine(routine);
        }

        public void StopAllCoroutines()
        {
            EngineHost.StopAllCoroutines(this);
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal double resumeAt;
        internal double startedAt;
        internal bool atEndOfFrame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }
}
