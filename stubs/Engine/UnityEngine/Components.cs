// Stand-in for UnityEngine's built-in components: colliders and Physics, Animation, ParticleSystem, AudioSource, Camera, Light, Renderer (not the real engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal virtual Vector3 LocalSize => Vector3.one;
        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal void WorldBox(out Vector3 min, out Vector3 max)
        {
            var c = transform.TransformPoint(LocalCenter);
            var s = transform.lossyScale;
            // The box stays axis-aligned in world space: rotation moves the center through
            // TransformPoint but never turns the box, and scale signs are dropped. Unity's
            // colliders turn with the transform.
            var half = Vector3.Scale(LocalSize, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))) / 2;
            min = c - half; max = c + half;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalSize => size;
        internal override Vector3 LocalCenter => center;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize
        {
            get
            {
                float d = 2 * radius, h = Math.Max(height, d);
                // A capsule is treated as its bounding box. For example, radius 0.5, height 2 and
                // direction 1 give a 1×2×1 box, while Unity collides against the rounded shape.
                return direction == 0 ? new Vector3(h, d, d) : direction == 2 ? new Vector3(d, d, h) : new Vector3(d, h, d);
            }
        }
    }

    public struct Ray
    {
        Vector3 dir;
        public Vector3 origin;
        public Vector3 direction { get => dir; set => dir = value.normalized; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + dir * distance;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        static HashSet<long> overlapping = new HashSet<long>();
        internal static void Reset() => overlapping.Clear();

        static List<(Collider c, Vector3 min, Vector3 max)> Boxes()
        {
            var list = new List<(Collider, Vector3, Vector3)>();
            foreach (var g in Player.ActiveObjects())
                foreach (var comp in g.components)
                    if (comp is Collider col && col.enabled && !col.destroyed)
                    {
                        col.WorldBox(out var min, out var max);
                        list.Add((col, min, max));
                    }
            return list;
        }
        static bool Overlap(Vector3 a0, Vector3 a1, Vector3 b0, Vector3 b1)
            => a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y && a0.z <= b1.z && b0.z <= a1.z;
        static bool Receives(GameObject g)
        {
            foreach (var c in g.components) if (c is MonoBehaviour && Messages.Find(c.GetType(), "OnTriggerEnter", 1).Length > 0) return true;
            return false;
        }

        // Colliders whose world boxes start to overlap this frame get OnTriggerEnter(other) on both objects.
        internal static void StepTriggers()
        {
            var boxes = Boxes();
            var receives = boxes.ConvertAll(b => Receives(b.c.gameObject));
            var now = new HashSet<long>();
            var enter = new List<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    // A pair fires whenever either object has a MonoBehaviour with a one-argument
                    // OnTriggerEnter. isTrigger and Rigidbody are never checked, unlike Unity,
                    // which needs a trigger collider and a Rigidbody. No OnTriggerStay or
                    // OnTriggerExit is ever sent.
                    if (!receives[i] && !receives[j]) continue;
                    var (a, a0, a1) = boxes[i];
                    var (b, b0, b1) = boxes[j];
                    if (a.gameObject == b.gameObject || !Overlap(a0, a1, b0, b1)) continue;
                    if (a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform)) continue;
                    int x = a.GetInstanceID(), y = b.GetInstanceID();
                    long key = ((long)Math.Min(x, y) << 32) | (uint)Math.Max(x, y);
                    now.Add(key);
                    if (!overlapping.Contains(key)) enter.Add((a, b));
                }
            overlapping = now;
            foreach (var (a, b) in enter)
            {
                Send(a.gameObject, b);
                Send(b.gameObject, a);
            }
        }
        static void Send(GameObject g, Collider other)
        {
            if (g.destroyed) return;
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Messages.Call(c, "OnTriggerEnter", other);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
        {
            hit = default;
            bool found = false;
            float best = maxDistance;
            foreach (var (c, min, max) in Boxes())
                if (Slab(ray.origin, ray.direction, min, max, out float t) && t <= best)
                {
                    best = t; found = true;
                    // normal is the reversed ray direction, not the face normal Unity reports.
                    hit = new RaycastHit { collider = c, distance = t, point = ray.GetPoint(t), normal = -ray.direction };
                }
            return found;
        }

        static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t)
        {
            float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
            t = 0;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z, da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z, hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                if (Math.Abs(da) < 1e-9f) { if (oa < lo || oa > hi) return false; continue; }
                float a = (lo - oa) / da, b = (hi - oa) / da;
                if (a > b) (a, b) = (b, a);
                t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
                if (t0 > t1) return false;
            }
            t = t0;
            return t0 >= 0;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public enum PlayMode { StopSameLayer }
    public enum QueueMode { CompleteOthers, PlayNow }

    public class AnimationState
    {
        public string name { get; internal set; }
        public float length { get; internal set; }
        public float time { get; set; }
        public bool enabled { get; set; }
    }

    // Clips are name -> seconds (from the view: clips=Name:0.5 Other:1); 0 seconds means it loops until stopped.
    public class Animation : Behaviour
    {
        internal Dictionary<string, float> clips = new Dictionary<string, float>();
        public string clip;
        public bool playAutomatically = true;
        string current;
        double start, end;
        List<string> queue = new List<string>();

        internal override void EngineAwake() { if (playAutomatically && clip != null) Play(clip); }

        void Begin(string name, double at)
        {
            current = name; start = at;
            float len = clips[name];
            end = len > 0 ? at + len : double.PositiveInfinity;
        }
        void Advance()
        {
            while (current != null && Time.timeAsDouble + 1e-6 >= end)
            {
                if (queue.Count > 0) { var next = queue[0]; queue.RemoveAt(0); Begin(next, end); }
                else current = null;
            }
        }

        public bool Play(string name)
        {
            if (name == null || !clips.ContainsKey(name)) return false;
            queue.Clear();
            Begin(name, Time.timeAsDouble);
            return true;
        }
        public AnimationState PlayQueued(string name) => PlayQueued(name, QueueMode.CompleteOthers);
        public AnimationState PlayQueued(string name, QueueMode mode, PlayMode playMode = PlayMode.StopSameLayer)
        {
            if (!clips.ContainsKey(name)) return null;
            Advance();
            if (current == null || mode == QueueMode.PlayNow) Begin(name, Time.timeAsDouble);
            else queue.Add(name);
            return this[name];
        }
        public bool IsPlaying(string name) { Advance(); return current == name; }
        public bool isPlaying { get { Advance(); return current != null; } }
        public void Stop() { current = null; queue.Clear(); }
        public AnimationState this[string name]
        {
            get
            {
                if (name == null || !clips.TryGetValue(name, out var len)) return null;
                Advance();
                bool on = current == name;
                // Each lookup builds a new AnimationState, so setting time or enabled on it
                // changes nothing here. In Unity those setters seek or stop the clip.
                return new AnimationState { name = name, length = len, enabled = on, time = on ? (float)(Time.timeAsDouble - start) : 0 };
            }
        }
    }

    // Plays for `duration` seconds (scaled time), or until stopped when `loop` is set.
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool loop;
        public bool playOnAwake = true;
        bool playing;
        double end;

        internal override void EngineAwake() { if (playOnAwake) Play(false); }
        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            playing = true; end = Time.timeAsDouble + duration;
            if (withChildren) foreach (var p in Children()) p.Play(false);
        }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren)
        {
            playing = false;
            if (withChildren) foreach (var p in Children()) p.Stop(false);
        }
        public bool isPlaying => playing && (loop || Time.timeAsDouble + 1e-6 < end);
        public bool IsAlive(bool withChildren)
        {
            if (isPlaying) return true;
            if (withChildren) foreach (var p in Children()) if (p.isPlaying) return true;
            return false;
        }
        List<ParticleSystem> Children()
        {
            var list = new List<ParticleSystem>();
            if (go != null) foreach (var p in go.GetComponentsInChildren<ParticleSystem>(true)) if (p != this) list.Add(p);
            return list;
        }
    }

    // Keeps the playing state only (on unscaled time); nothing is heard.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, playOnAwake = true;
        bool playing, paused;
        double start, pausedAt;

        internal override void EngineAwake() { if (playOnAwake && clip != null) Play(); }
        public void Play() { playing = clip != null; paused = false; start = Time.unscaledTime; }
        public void Stop() { playing = paused = false; }
        public void Pause() { if (playing && !paused) { paused = true; pausedAt = Time.unscaledTime; } }
        public void UnPause() { if (paused) { paused = false; start += Time.unscaledTime - pausedAt; } }
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { }
        public bool isPlaying => playing && !paused && clip != null && (loop || Time.unscaledTime - start < clip.length);
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public RenderTexture targetTexture { get; set; }

        /// The first enabled Camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var g in Player.ActiveObjects())
                    if (g.tag == "MainCamera")
                        foreach (var c in g.components) if (c is Camera cam && cam.enabled && !cam.destroyed) return cam;
                return null;
            }
        }
        /// <summary>
        /// Render draws nothing, so a targetTexture keeps whatever it held. Unity renders the
        /// camera's view into it.
        /// </summary>
        public void Render() { }
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
            var dir = new Vector3((pos.x / Screen.width * 2 - 1) * tan * aspect, (pos.y / Screen.height * 2 - 1) * tan, 1);
            // The ray starts at the camera position, not on the near clip plane as in Unity. For
            // example, the screen center gives direction (0,0,1) turned by the camera's rotation.
            return new Ray(transform.position, transform.rotation * dir);
        }
    }

    public class Light : Behaviour
    {
        public float shadowStrength = 1f;
    }
}

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) : this(time, value, 0, 0) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    // Evaluated piecewise-linearly between keys (tangents are kept but not used).
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    var a = keys[i - 1]; var b = keys[i];
                    return b.time > a.time ? a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time) : b.value;
                }
            return keys[keys.Length - 1].value;
        }
    }
}

namespace UnityEngine.UI
{
    // Only here so that `using UnityEngine.UI;` compiles.
    public class Text : Behaviour { }
}
