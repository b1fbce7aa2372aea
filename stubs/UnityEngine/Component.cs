// Stands in for UnityEngine.Component and Behaviour: the parts attached to a GameObject, and their enabled switch.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectRaw;

        public GameObject gameObject { get { return gameObjectRaw; } }

        public Transform transform { get { return gameObjectRaw == null ? null : gameObjectRaw.transform; } }

        public override string name
        {
            get { return gameObjectRaw.name; }
            set { gameObjectRaw.name = value; }
        }

        public string tag
        {
            get { return gameObjectRaw.tag; }
            set { gameObjectRaw.tag = value; }
        }

        public T GetComponent<T>() { return gameObjectRaw.GetComponent<T>(); }

        public Component GetComponent(string type) { return gameObjectRaw.GetComponentByName(type); }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            gameObjectRaw.CollectInChildren(includeInactive, found);
            return found.ToArray();
        }

        public void SendMessage(string methodName) { gameObjectRaw.SendMessage(methodName); }

        public void SendMessage(string methodName, object value) { gameObjectRaw.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool enabledState = true;

        // Turning it off calls OnDisable and stops Update etc.; turning it on calls OnEnable (when the object is active).
        public bool enabled
        {
            get { return enabledState; }
            set
            {
                if (enabledState == value) return;
                enabledState = value;
                MonoBehaviour mb = this as MonoBehaviour;
                // On a destroyed behaviour this stub only stores the new value and calls neither
                // OnEnable nor OnDisable, whereas Unity throws a MissingReferenceException.
                if ((object)mb == null || destroyed) return;
                if (value) { if (gameObjectRaw != null && gameObjectRaw.activeInHierarchy) mb.Activate(); }
                else mb.NotifyDisable();
            }
        }
    }
}
