// Stand-in for UnityEngine's audio, camera, animation, material/texture, renderer and GUILayout types (play state only; Unity is not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    // Plays nothing; isPlaying stays true while looping, or for the clip's length (scaled time).
    public class AudioSource : Behaviour
    {
        double stopAt = -1;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        /// <summary>
        /// Stored only: nothing starts playback on awake in this stub, whereas Unity plays the clip
        /// when an enabled source with playOnAwake becomes active.
        /// </summary>
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1f;
        public float dopplerLevel { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool isPlaying { get { return stopAt >= 0 && (loop || Host.time < stopAt); } }
        public void Play() { stopAt = clip == null ? -1 : Host.time + clip.length; }
        public void Stop() { stopAt = -1; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public class Camera : Behaviour
    {
        // The first active object tagged "MainCamera" that has a Camera.
        public static Camera main
        {
            get
            {
                foreach (var g in Host.objects)
                    if (!g.destroyed && g.tag == "MainCamera" && g.activeInHierarchy)
                    {
                        var c = g.GetComponent<Camera>();
                        if (c != null) return c;
                    }
                return null;
            }
        }
        public static Camera mainCamera { get { return main; } }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; set; }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public int layer { get; set; }
        public float time { get; set; }
        public bool enabled { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
    }

    // Named clip states only; it does not play anything itself.
    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip != null ? clip.wrapMode : WrapMode.Default });
        }
        public AnimationClip GetClip(string name) { var s = this[name]; return s != null ? s.clip : null; }
        public AnimationState this[string name]
        {
            get { return states.Find(s => s.name == name); }
        }
        public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

        internal override void OnCloned(Component source, Func<object, object> map)
        {
            states = new List<AnimationState>();
            foreach (var s in ((Animation)source).states)
                states.Add(new AnimationState { name = s.name, clip = s.clip, speed = s.speed, wrapMode = s.wrapMode, layer = s.layer, time = s.time, enabled = s.enabled });
        }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class GUILayoutOption { }
    public class GUILayout
    {
        /// <summary>
        /// Draws nothing, while Unity lays out and draws a box and allows the call only from OnGUI.
        /// </summary>
        public static void Box(string text, params GUILayoutOption[] options) { }
    }
}
