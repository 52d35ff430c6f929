// Stand-in for the Unity engine: a plain replacement written from the game's own calls, not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> componentList = new List<Component>();
        internal bool template;
        internal bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            componentList.Add(transform);
            Host.objects.Add(this);
            foreach (Type type in components)
                if (type != typeof(RectTransform)) AddComponent(type);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return active; } }

        internal bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        // In the scene (not a prefab template), not destroyed, and active with all its parents.
        internal bool Live { get { return !destroyed && !transform.root.gameObject.template && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            bool wasLive = Live;
            active = value;
            if (Live && !wasLive) Host.Wake(this);
            if (wasLive && !Live) Host.Sleep(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            componentList.Add(component);
            if (Live) Host.Wake(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in componentList)
                if (component is T found) return found;
            return default(T);
        }

        /// <summary>
        /// Only exact names match here; Unity's Find also takes a slash-separated path.
        /// </summary>
        public static GameObject Find(string name) { return Host.objects.Find(o => o.Live && o.name == name); }

        /// <summary>
        /// An undefined tag gives null here; Unity throws for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Host.objects.Find(o => o.Live && o.tag == tag); }

        public void SendMessage(string methodName, object value = null)
        {
            // This is silent when nothing receives the message; Unity logs an error by default.
            foreach (Component component in componentList.ToArray()) Host.Call(component, methodName, value);
        }
    }
}
