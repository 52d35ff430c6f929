// Stand-in for the Unity engine: a plain replacement written from the game's own calls, not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        internal static int frameCount;
    }

    public static class Input
    {
        internal static readonly HashSet<int> pressed = new HashSet<int>(), down = new HashSet<int>();

        public static bool GetMouseButtonDown(int button) { return down.Contains(button); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the life of the process, where Unity's
        /// PlayerPrefs persist between runs.
        /// </summary>
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out int value) ? value : defaultValue; }

        public static void SetInt(string key, int value) { values[key] = value; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // An asset the host registered under the path, else Resources/<path>.txt beside the build as a TextAsset.
        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out Object asset)) return asset as T;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) as T : null;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    public class Sprite : Object { }

    public class RuntimeAnimatorController : Object { }

    public enum HumanBodyBones { Hips, Spine, Chest, Neck, Head, LastBone }

    public class Animator : Component
    {
        // What SetTrigger was given, in order, so that the host can play the matching clip.
        public readonly List<string> triggers = new List<string>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>
        /// Bones are found here as descendants named like the enum value, where Unity maps them
        /// through the humanoid avatar.
        /// </summary>
        public Transform GetBoneTransform(HumanBodyBones bone) { return bone == HumanBodyBones.LastBone ? null : Descendant(transform, bone.ToString()); }

        private static Transform Descendant(Transform parent, string name)
        {
            foreach (Transform child in parent.children)
            {
                Transform found = child.name == name ? child : Descendant(child, name);
                if (found != null) return found;
            }
            return null;
        }

        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Needs no clip and never stops on its own here, unlike Unity's AudioSource.
        /// </summary>
        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }

    public class Collider : Component { }

    public class MeshRenderer : Component
    {
        public bool enabled { get; set; } = true;
    }
}
