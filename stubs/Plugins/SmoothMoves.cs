// Stand-in for the SmoothMoves bone-animation plug-in: clips with user triggers, bone-collider triggers, mesh colour.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace SmoothMoves
{
    public delegate void UserTriggerDelegate(UserTriggerEvent triggerEvent);
    public delegate void ColliderTriggerDelegate(ColliderTriggerEvent triggerEvent);

    public class UserTriggerEvent
    {
        public string animationName;
        public string tag;
        public int frame;
    }

    public class ColliderTriggerEvent
    {
        public enum TRIGGER_TYPE { kTRIGGER_ENTER, kTRIGGER_STAY, kTRIGGER_EXIT }
        public string boneName;
        public TRIGGER_TYPE triggerType;
        public Collider otherCollider;
    }

    // One clip plays at a time (the game only plays through BoneAnimationUtility.ForceStopAndPlay, which stops
    // everything first). Its AnimationStates (speed, wrapMode, layer) sit on the Animation component of the same
    // object, so `boneAnimation.animation["run"].speed` works as in Unity.
    public class BoneAnimation : MonoBehaviour
    {
        public Material[] mMaterials;
        public Color mMeshColor = Color.white;

        public void SetMeshColor(Color color) { mMeshColor = color; }

        /// Stand-in only: frame rate that turns a trigger time into UserTriggerEvent.frame (frame = round(time * 30)).
        public const float FramesPerSecond = 30f;

        sealed class Clip
        {
            public string name;
            public float length;
            public WrapMode wrap;
            public (string tag, float time)[] triggers;
        }

        // Clip definitions: never mutated in place (copy on write), so clones of a prefab may share the list.
        List<Clip> clips = new List<Clip>();

        /// Stand-in only (the host's prefab setup; in Unity the clips come from the SmoothMoves editor):
        /// adds a clip of `length` seconds whose user triggers fire `tag` when the clip time reaches `time`
        /// (a trigger at `length` fires on the last frame). `wrap` is the clip's own wrap mode (Once, Loop or
        /// ClampForever), used while its AnimationState.wrapMode is Default.
        public void AddClip(string name, float length, WrapMode wrap, params (string tag, float time)[] triggers)
        {
            var c = new Clip { name = name, length = length, wrap = wrap, triggers = ((string, float)[])triggers.Clone() };
            Array.Sort(c.triggers, (a, b) => a.time.CompareTo(b.time));
            var list = new List<Clip>(clips);
            list.RemoveAll(x => x.name == name);
            list.Add(c);
            clips = list;
            Animation anim = GetComponent<Animation>();
            if (anim == null) anim = gameObject.AddComponent<Animation>();
            anim.AddClip(new AnimationClip { name = name, length = length, wrapMode = wrap }, name);
        }

        // Per-instance play state, kept outside the fields so that a clone never shares it with its original.
        sealed class Runtime
        {
            public readonly List<UserTriggerDelegate> user = new List<UserTriggerDelegate>();
            public readonly List<ColliderTriggerDelegate> coll = new List<ColliderTriggerDelegate>();
            public readonly Dictionary<BoxCollider, HashSet<Collider>> contacts = new Dictionary<BoxCollider, HashSet<Collider>>();
            public Clip current;
            public bool playing;
            public float time, fired;
            public int serial;
        }
        static readonly ConditionalWeakTable<BoneAnimation, Runtime> runtimes = new ConditionalWeakTable<BoneAnimation, Runtime>();
        Runtime R { get { return runtimes.GetValue(this, _ => new Runtime()); } }

        Clip Find(string name) { return name == null ? null : clips.Find(c => c.name == name); }

        public bool Play(string name)
        {
            Clip c = Find(name);
            if (c == null) { Debug.Log("BoneAnimation " + gameObject.name + ": no clip \"" + name + "\""); return false; }
            Runtime r = R;
            if (r.playing && r.current == c) return true;   // as Unity: playing it again does not rewind
            r.current = c; r.playing = true; r.time = 0f; r.fired = -1f; r.serial++;
            r.contacts.Clear();
            return true;
        }

        public bool CrossFade(string name) { return Play(name); }

        public void Stop()
        {
            Runtime r = R;
            r.playing = false; r.current = null; r.serial++;
            r.contacts.Clear();
        }

        public void Stop(string name) { if (IsPlaying(name)) Stop(); }

        public bool IsPlaying(string name)
        {
            Runtime r = R;
            return name != null && r.playing && r.current.name == name;
        }

        // Registering the same delegate twice keeps one, as the plug-in does.
        public void RegisterUserTriggerDelegate(UserTriggerDelegate del) { if (!R.user.Contains(del)) R.user.Add(del); }
        public void RegisterColliderTriggerDelegate(ColliderTriggerDelegate del) { if (!R.coll.Contains(del)) R.coll.Add(del); }

        void Update()
        {
            Runtime r = R;
            if (!r.playing) return;
            int serial = r.serial;
            if (Advance(r, serial) && r.playing) CheckColliders(r, serial);
        }

        // Moves the clip time by deltaTime * speed and fires the user triggers passed on the way.
        // Returns false when a listener played or stopped a clip (then the new clip starts next frame) or deactivated the object.
        bool Advance(Runtime r, int serial)
        {
            Clip c = r.current;
            Animation anim = GetComponent<Animation>();
            AnimationState st = anim != null ? anim[c.name] : null;
            WrapMode wrap = st != null && st.wrapMode != WrapMode.Default ? st.wrapMode : c.wrap;
            float t = r.time + Time.deltaTime * (st != null ? st.speed : 1f);
            while (true)
            {
                float end = Math.Min(t, c.length);
                float lo = r.fired;
                r.fired = Math.Max(r.fired, end);
                if (!Fire(r, c, lo, end, serial)) return false;
                if (t < c.length) break;
                if ((wrap == WrapMode.Loop || wrap == WrapMode.PingPong) && c.length > 0f)
                {
                    t -= c.length; r.fired = -1f; r.contacts.Clear();
                    continue;
                }
                if (wrap == WrapMode.ClampForever) { t = c.length; break; }
                r.playing = false; r.contacts.Clear();   // Once / Default: the clip ends
                break;
            }
            r.time = t;
            return true;
        }

        bool Fire(Runtime r, Clip c, float lo, float hi, int serial)
        {
            foreach (var tr in c.triggers)
            {
                if (tr.time <= lo || tr.time > hi) continue;
                var ev = new UserTriggerEvent { animationName = c.name, tag = tr.tag, frame = (int)Math.Round(tr.time * FramesPerSecond) };
                foreach (UserTriggerDelegate d in r.user.ToArray()) d(ev);
                if (r.serial != serial) return false;
                if (!gameObject.activeInHierarchy) { r.playing = false; r.contacts.Clear(); return false; }   // as Unity: a deactivated object's clip is over
            }
            return true;
        }

        // Bone colliders: BoxColliders on descendants named "collider". While the clip plays, each is tested against
        // the BoxColliders of active scene objects on layer "Role" (standing in for the project's layer collision
        // matrix; a role that cannot be attacked sits on "AiDetector"), except colliders of this body: the nearest
        // ancestor with a Rigidbody (or this object) and everything under it, as Unity's compound colliders.
        void CheckColliders(Runtime r, int serial)
        {
            var bones = new List<BoxCollider>();
            FindBones(transform, bones);
            if (bones.Count == 0) return;
            Transform body = transform;
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody>() != null) { body = t; break; }
            int roleLayer = LayerMask.NameToLayer("Role");
            var others = new List<BoxCollider>();
            foreach (GameObject go in Host.SceneObjects)
            {
                if (go.layer != roleLayer || !go.activeInHierarchy) continue;
                BoxCollider bc = go.GetComponent<BoxCollider>();
                if (bc != null && bc.enabled && !IsUnder(go.transform, body)) others.Add(bc);
            }
            foreach (BoxCollider bone in bones)
            {
                HashSet<Collider> before;
                if (!r.contacts.TryGetValue(bone, out before)) before = new HashSet<Collider>();
                var now = new HashSet<Collider>();
                if (bone.enabled && bone.gameObject.activeInHierarchy)
                    foreach (BoxCollider o in others)
                        if (Physics.Overlaps(bone, o)) now.Add(o);
                r.contacts[bone] = now;
                foreach (Collider o in now)
                    if (!SendCollider(r, bone, o, before.Contains(o) ? ColliderTriggerEvent.TRIGGER_TYPE.kTRIGGER_STAY : ColliderTriggerEvent.TRIGGER_TYPE.kTRIGGER_ENTER, serial)) return;
                foreach (Collider o in before)
                    if (!now.Contains(o) && !SendCollider(r, bone, o, ColliderTriggerEvent.TRIGGER_TYPE.kTRIGGER_EXIT, serial)) return;
            }
        }

        bool SendCollider(Runtime r, BoxCollider bone, Collider other, ColliderTriggerEvent.TRIGGER_TYPE type, int serial)
        {
            var ev = new ColliderTriggerEvent { boneName = bone.gameObject.name, triggerType = type, otherCollider = other };
            foreach (ColliderTriggerDelegate d in r.coll.ToArray()) d(ev);
            return r.serial == serial;
        }

        static void FindBones(Transform t, List<BoxCollider> bones)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                BoxCollider bc = child.gameObject.name == "collider" ? child.GetComponent<BoxCollider>() : null;
                if (bc != null) bones.Add(bc);
                FindBones(child, bones);
            }
        }

        static bool IsUnder(Transform t, Transform root)
        {
            for (; t != null; t = t.parent) if (t == root) return true;
            return false;
        }
    }
}
