// Stand-in for the Unity engine: the engine's own side (frames, messages, coroutines, destroys,
// Instantiate), which the game's scripts never call. The host program drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();

        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>One frame: Start what has not started, Update, resume coroutines, then destroy what is due.</summary>
        public static void Frame(float seconds = 0.02f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            // Every frame has a fixed length, 0.02 s unless given, whereas Unity measures
            // deltaTime from the real time between frames.
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.down.Clear();
            Input.down.UnionWith(Input.pressed);
            Input.pressed.Clear();

            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && behaviour && behaviour.enabled && behaviour.gameObject.Live)
                {
                    behaviour.started = true;
                    if (Call(behaviour, "Start") is IEnumerator routine) behaviour.StartCoroutine(routine);
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
                if (behaviour.started && behaviour && behaviour.enabled && behaviour.gameObject.Live) Call(behaviour, "Update");

            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                // A yielded WaitForEndOfFrame, null or any other value resumes in a later frame
                // after Update; Unity resumes WaitForEndOfFrame at the end of the same frame.
                bool ready = coroutine.wait is Coroutine other ? other.done : coroutine.frame < Time.frameCount && Time.time >= coroutine.resumeAt;
                if (!coroutine.done && ready) Advance(coroutine);
            }
            coroutines.RemoveAll(c => c.done);

            for (int i = 0; i < destroys.Count; i++)
            {
                if (destroys[i].Value > Time.time) continue;
                Object obj = destroys[i].Key;
                destroys.RemoveAt(i--);
                DestroyNow(obj);
            }
        }

        public static void Run(float seconds, float step = 0.02f)
        {
            for (float t = step; t < seconds + step / 2f; t += step) Frame(step);
        }

        public static void PressMouse(int button) { Input.pressed.Add(button); }

        public static void RegisterAsset(string path, Object asset) { Resources.assets[path] = asset; }

        /// <summary>Keeps a prefab out of the scene: no messages, not found, only copied by Instantiate.</summary>
        public static GameObject Template(GameObject root)
        {
            root.template = true;
            return root;
        }

        /// <summary>Sets a field, private ones too, as a saved scene would.</summary>
        public static void SetField(object target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, Members);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>Destroys the whole world and puts time, input, assets and saved values back.</summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in objects.ToArray())
                if (gameObject.transform.parent == null) DestroyNow(gameObject);
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
            Resources.assets.Clear();
            PlayerPrefs.values.Clear();
            Input.pressed.Clear();
            Input.down.Clear();
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            // A fixed seed makes every run draw the same numbers, whereas Unity seeds its Random
            // differently at each start.
            Random.generator = new System.Random(0);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in objects.ToArray())
                foreach (Component component in gameObject.componentList)
                    if (component is MonoBehaviour behaviour) behaviours.Add(behaviour);
            return behaviours;
        }

        /// <summary>Calls a script's method by name, private ones too; exceptions go to the caller.</summary>
        internal static object Call(Component target, string method, object value = null)
        {
            for (Type type = target.GetType(); type.IsSubclassOf(typeof(MonoBehaviour)); type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, Members);
                if (info != null)
                {
                    object[] args = info.GetParameters().Length == 0 ? null : new[] { value };
                    // DoNotWrapExceptions lets a script's exception break off the whole frame and
                    // reach the host; Unity logs the exception and goes on with the other scripts.
                    return info.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                }
            }
            return null;
        }

        internal static void Advance(Coroutine coroutine)
        {
            while (!coroutine.done)
            {
                IEnumerator top = coroutine.stack.Peek();
                if (!top.MoveNext())
                {
                    coroutine.stack.Pop();
                    coroutine.done |= coroutine.stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    coroutine.stack.Push(nested);
                    continue;
                }
                coroutine.wait = top.Current;
                coroutine.frame = Time.frameCount;
                coroutine.resumeAt = top.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
                return;
            }
        }

        internal static void Wake(Component component)
        {
            if (!(component is Behaviour behaviour)) return;
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.enabled) Call(behaviour, "OnEnable");
        }

        internal static void Wake(GameObject gameObject)
        {
            foreach (Component component in gameObject.componentList.ToArray()) Wake(component);
            foreach (Transform child in gameObject.transform.children.ToArray())
                if (child.gameObject.activeSelf) Wake(child.gameObject);
        }

        // An object leaving the scene: OnDisable for its enabled scripts, and their coroutines stop.
        internal static void Sleep(GameObject gameObject)
        {
            foreach (Component component in gameObject.componentList.ToArray())
            {
                if (component is Behaviour behaviour && behaviour.enabled && behaviour.awoken) Call(behaviour, "OnDisable");
                StopCoroutines(component);
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
                if (child.gameObject.activeSelf) Sleep(child.gameObject);
        }

        private static void StopCoroutines(Component owner)
        {
            foreach (Coroutine coroutine in coroutines)
                if (coroutine.owner == (object)owner) coroutine.done = true;
        }

        private static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject gameObject)
            {
                if (gameObject.Live) Sleep(gameObject);
                gameObject.transform.parent = null;
                Erase(gameObject);
            }
            else if (obj is Component component)
            {
                if (component is Behaviour behaviour && behaviour.enabled && behaviour.awoken && component.gameObject.Live) Call(behaviour, "OnDisable");
                Erase(component);
                component.gameObject.componentList.Remove(component);
            }
            obj.destroyed = true;
        }

        private static void Erase(GameObject gameObject)
        {
            foreach (Transform child in gameObject.transform.children.ToArray()) Erase(child.gameObject);
            foreach (Component component in gameObject.componentList.ToArray()) Erase(component);
            gameObject.destroyed = true;
            objects.Remove(gameObject);
        }

        private static void Erase(Component component)
        {
            if (component.awoken) Call(component, "OnDestroy");
            StopCoroutines(component);
            component.destroyed = true;
        }

        /// <summary>A working copy of a hierarchy: references inside it point into the copy, events are its own.</summary>
        internal static GameObject Instantiate(GameObject original, Action<Transform> place)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Copy(original, null, copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
                if (pair.Key is Component source && !(source is Transform)) CopyFields(source, (Component)pair.Value, copies);
            copy.template = false;
            if (place != null) place(copy.transform);
            if (copy.Live) Wake(copy);
            return copy;
        }

        private static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            // The copy stays out of the scene until it is whole.
            copy.template = parent == null;
            copy.transform.parent = parent;
            copy.tag = source.tag;
            copy.active = source.active;
            // Only the name, tag, active flag, local position and rotation, and a RectTransform's
            // sizeDelta are carried over, whereas Unity's Instantiate copies the whole Transform,
            // scale included.
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            if (source.transform is RectTransform rect) ((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.componentList)
            {
                if (component is Transform) continue;
                copies[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in source.transform.children) Copy(child.gameObject, copy.transform, copies);
            return copy;
        }

        private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> copies)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(Members))
                {
                    // Every field is copied, private unserialized ones too, and arrays or lists
                    // end up shared with the original; Unity's Instantiate clones serialized data,
                    // so each copy owns its own.
                    object value = field.GetValue(source);
                    if (value is Object obj && copies.TryGetValue(obj, out Object inside)) value = inside;
                    else if (value is Events.UnityEventBase) value = Activator.CreateInstance(value.GetType());
                    field.SetValue(copy, value);
                }
            }
        }
    }
}
