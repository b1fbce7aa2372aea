// Stands in for UnityEngine.GameObject: active state with OnEnable/OnDisable down the hierarchy, components, messages, Find.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        internal bool template;          // root of a prefab loaded by Resources: never active in the scene
        bool _activeSelf;
        Transform _transform;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            _activeSelf = active;
            _transform = new Transform();
            Attach(_transform);
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when the tag is not defined
        /// in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public Transform transform { get { return _transform; } }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || destroyed) return false;
                Transform p = _transform.parentRaw;
                return (object)p == null ? !template : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (activeInHierarchy != was) PropagateActive(!was);
        }

        // Calls Awake (first time) and OnEnable, or OnDisable, on this object and its children that follow its state.
        internal void PropagateActive(bool nowActive)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectFollowing(this, tree);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb == null || mb.destroyed) continue;
                    if (nowActive)
                    {
                        if (!go.activeInHierarchy) break;
                        mb.Activate();
                    }
                    else
                    {
                        mb.Deactivate();
                    }
                }
            }
        }

        static void CollectFollowing(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go._transform.children)
                if (child.gameObject._activeSelf) CollectFollowing(child.gameObject, into);
        }

        internal void Attach(Component c)
        {
            c.gameObjectRaw = this;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null) Engine.behaviours.Add(mb);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Awake, then OnEnable, at once when the object is active in the hierarchy; Start comes before its first Update.
        internal Component AddComponent(Type type)
        {
            // This Type overload is internal in this stub, while Unity's GameObject exposes
            // AddComponent(Type) publicly.
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null && activeInHierarchy) mb.Activate();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        internal Component GetComponentByName(string typeName)
        {
            foreach (Component c in components)
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    if (!c.destroyed && t.Name == typeName) return c;
            return null;
        }

        // Depth first over the active objects, this one included.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in _transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        internal void CollectInChildren<T>(bool includeInactive, List<T> into)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components)
                if (!c.destroyed && c is T) into.Add((T)(object)c);
            foreach (Transform child in _transform.children)
                child.gameObject.CollectInChildren(includeInactive, into);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        // Calls the method (public or private, 0 or 1 parameter) on every MonoBehaviour of this active object that has it.
        internal void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // This three-argument overload is internal in this stub, while Unity's GameObject
            // exposes it publicly.
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb == null || mb.destroyed) continue;
                MethodInfo m = Engine.FindMethod(mb.GetType(), methodName, value != null);
                if (m == null) continue;
                received = true;
                Engine.Call(mb, m, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Engine.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }

        // A name, or a path "a/b/c" (a leading '/' means from a root), over the active objects.
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool fromRoot = parts.Length > 1 && parts[0].Length == 0;
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy) continue;
                if (MatchesPath(go, parts, fromRoot)) return go;
            }
            return null;
        }

        static bool MatchesPath(GameObject go, string[] parts, bool fromRoot)
        {
            Transform t = go._transform;
            int last = fromRoot ? 1 : 0;
            for (int i = parts.Length - 1; i >= last; i--)
            {
                if ((object)t == null || t.gameObject.name != parts[i]) return false;
                t = t.parentRaw;
            }
            return !fromRoot || (object)t == null;
        }
    }
}
