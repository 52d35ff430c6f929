// Stand-in for the Unity engine: a plain replacement written from the game's own calls, not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool destroyed;

        /// <summary>
        /// Reading or setting the name of a destroyed Object works here, where Unity throws.
        /// </summary>
        public virtual string name { get { return _name; } set { _name = value; } }

        // A destroyed Object counts as null and as false, as in Unity.
        public static implicit operator bool(Object obj) { return !ReferenceEquals(obj, null) && !obj.destroyed; }
        public static bool operator ==(Object a, Object b) { return a ? ReferenceEquals(a, b) : !b; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object obj ? this == obj : other == null && !this; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj, float t = 0f) { Host.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        public static GameObject Instantiate(GameObject original) { return Host.Instantiate(original, null); }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Host.Instantiate(original, root => { root.position = position; root.rotation = rotation; });
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject gameObject in Host.objects)
            {
                T found = gameObject.Live ? gameObject.GetComponent<T>() : null;
                if (found != null) return found;
            }
            return null;
        }
    }
}
