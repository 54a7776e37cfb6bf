// Stand-in for the Unity player loop: frames, Awake/Start/Update, messages, Instantiate and Destroy (not the real engine).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly MainThreadContext context = new MainThreadContext();
        internal class Timer { public MonoBehaviour owner; public string method; public double next; public float rate; }

        /// Runs one frame: time, Start, Update, invokes, coroutines, awaited continuations, triggers, destroys, then clears one-frame input.
        public static void Frame()
        {
            SynchronizationContext.SetSynchronizationContext(context);
            Input.BeginFrame();
            Time.Advance();
            var behaviours = ActiveBehaviours();
            foreach (var b in behaviours)
                if (Live(b) && !b.started)
                {
                    if (!b.awoken) AwakeOne(b);
                    b.started = true;
                    Messages.Call(b, "Start", null);
                }
            // Only Start and Update are sent from this loop; Unity also calls FixedUpdate and
            // LateUpdate every frame, and this stub does not.
            foreach (var b in behaviours)
                if (Live(b) && b.started) Messages.Call(b, "Update", null);
            RunInvokes();
            RunCoroutines();
            context.Run();
            // Trigger callbacks run here, after Update, invokes and coroutines, whereas Unity
            // sends them during its physics step before Update.
            Physics.StepTriggers();
            FlushDestroys();
            Input.EndFrame();
        }

        /// Destroys every scene object and clears timers, coroutines, time, input and phone requests.
        public static void Reset()
        {
            foreach (var g in roots.ToArray()) DestroyNow(g);
            roots.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); context.Clear();
            Physics.Reset(); Time.Reset(); Input.Reset(); Application.Reset();
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.go != null && !b.go.destroyed && b.go.activeInHierarchy;
        static bool Gone(MonoBehaviour b) => b.destroyed || (b.go != null && b.go.destroyed);

        internal static List<MonoBehaviour> ActiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var g in ActiveObjects())
                foreach (var c in g.components) if (c is MonoBehaviour mb && !c.destroyed) list.Add(mb);
            return list;
        }
        internal static List<GameObject> ActiveObjects()
        {
            var list = new List<GameObject>();
            foreach (var g in roots.ToArray()) Walk(g, list);
            return list;
        }
        static void Walk(GameObject g, List<GameObject> list)
        {
            if (!g.activeSelf || g.destroyed) return;
            list.Add(g);
            foreach (var c in g.transform.children.ToArray()) Walk(c.go, list);
        }

        internal static object Create(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        internal static void AwakeOne(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            try { c.EngineAwake(); } catch (Exception e) { Debug.LogError(e.ToString()); }
            if (c is MonoBehaviour) Messages.Call(c, "Awake", null);
        }
        internal static void AwakeTree(GameObject g)
        {
            if (g.isAsset || g.destroyed || g.destroyQueued || !g.activeSelf) return;
            foreach (var c in g.components.ToArray()) AwakeOne(c);
            foreach (var child in g.transform.children.ToArray()) AwakeTree(child.go);
        }
        /// <summary>
        /// Deactivation here only ends the coroutines of objects under g; Unity also sends
        /// OnDisable to their enabled behaviours.
        /// </summary>
        internal static void OnDeactivated(GameObject g)
        {
            foreach (var c in coroutines)
                if (c.owner.go != null && c.owner.go.transform.IsChildOf(g.transform)) c.done = true;
        }

        static void RunInvokes()
        {
            foreach (var t in invokes.ToArray())
            {
                if (!invokes.Contains(t)) continue;
                if (Gone(t.owner)) { invokes.Remove(t); continue; }
                if (t.owner.go != null && !t.owner.go.activeInHierarchy) continue;
                if (Time.timeAsDouble + 1e-5 < t.next) continue;
                if (t.rate > 0) t.next += t.rate; else invokes.Remove(t);
                Messages.Call(t.owner, t.method, null);
            }
        }
        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (Gone(c.owner) || (c.owner.go != null && !c.owner.go.activeInHierarchy)) { c.done = true; continue; }
                if (c.Ready()) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void QueueDestroy(Object o)
        {
            if ((object)o == null || o.destroyed || o.destroyQueued) return;
            if (o is Transform) { Debug.LogError("Can't destroy Transform component of '" + o.name + "'."); return; }
            o.destroyQueued = true;
            destroyQueue.Add(o);
        }
        static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
        }
        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            if (o is GameObject g)
            {
                var p = g.transform.parent;
                if (p != null) p.children.Remove(g.transform); else roots.Remove(g);
                MarkDestroyed(g);
            }
            else if (o is Component c && !(o is Transform))
            {
                c.go?.components.Remove(c);
                Kill(c);
            }
            else o.destroyed = true;
        }
        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components.ToArray()) Kill(c);
            foreach (var child in g.transform.children.ToArray()) MarkDestroyed(child.go);
        }
        static void Kill(Component c)
        {
            if (c.destroyed) return;
            bool wasAwake = c.awoken;
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                foreach (var co in coroutines) if (co.owner == mb) co.done = true;
                invokes.RemoveAll(t => ReferenceEquals(t.owner, mb));
                // Unity sends OnDisable to an enabled, active behaviour before OnDestroy; this
                // stub sends only OnDestroy, and only when Awake had run.
                if (wasAwake) Messages.Call(mb, "OnDestroy", null);
            }
        }
    }

    // The player thread's SynchronizationContext, as Unity's: what an await posts to it runs in a later frame, on that thread.
    sealed class MainThreadContext : SynchronizationContext
    {
        readonly ConcurrentQueue<(SendOrPostCallback call, object state)> posted = new ConcurrentQueue<(SendOrPostCallback, object)>();
        public override void Post(SendOrPostCallback d, object state) => posted.Enqueue((d, state));
        internal void Run()
        {
            for (int n = posted.Count; n > 0 && posted.TryDequeue(out var p); n--)
                try { p.call(p.state); } catch (Exception e) { Debug.LogError(e.ToString()); }
        }
        internal void Clear() { while (posted.TryDequeue(out _)) { } }
    }

    // Finds and calls message methods by name (private ones too), caching per type.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo[]> cache = new Dictionary<(Type, string, int), MethodInfo[]>();

        internal static MethodInfo[] Find(Type type, string name, int argc)
        {
            lock (cache)
            {
                if (cache.TryGetValue((type, name, argc), out var found)) return found;
                var list = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length == argc && !m.ContainsGenericParameters
                            && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
                return cache[(type, name, argc)] = list.ToArray();
            }
        }

        // Calls target.name(arg) (or target.name() when arg is null or no 1-argument method takes it); false when none exists. Exceptions are logged.
        internal static bool Call(object target, string name, object arg)
        {
            var type = target.GetType();
            var zero = Find(type, name, 0);
            MethodInfo method = arg == null && zero.Length > 0 ? zero[0] : null;
            object[] args = null;
            if (method == null && arg != null)
                foreach (var m in Find(type, name, 1))
                {
                    var pt = m.GetParameters()[0].ParameterType;
                    if (pt.IsInstanceOfType(arg)) { method = m; args = new[] { arg }; break; }
                }
            if (method == null && zero.Length > 0) method = zero[0];
            if (method == null) return false;
            try
            {
                var result = method.Invoke(target, args);
                if (result is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
            return true;
        }
    }

    // Instantiate: deep copy of a GameObject hierarchy with references inside it remapped to the copies.
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Action<Transform> place)
        {
            if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                var copy = original.CloneRaw();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<Component>();
            var root = CopyGo(srcRoot, null, map, pairs);
            root.name = srcRoot.name + "(Clone)";
            foreach (var c in pairs)
                foreach (var f in Fields(c.GetType()))
                {
                    var v = f.GetValue(c);
                    var nv = Remap(v, map);
                    if (!ReferenceEquals(v, nv)) f.SetValue(c, nv);
                }
            place?.Invoke(root.transform);
            if (root.activeInHierarchy) Player.AwakeTree(root);
            return (Object)map[original];
        }

        static GameObject CopyGo(GameObject s, Transform parent, Dictionary<object, object> map, List<Component> pairs)
        {
            var d = new GameObject(s.name) { tag = s.tag, layer = s.layer };
            d.SetActiveRaw(s.activeSelf);
            map[s] = d; map[s.transform] = d.transform;
            d.transform.localPosition = s.transform.localPosition;
            d.transform.localRotation = s.transform.localRotation;
            d.transform.localScale = s.transform.localScale;
            if (parent != null) d.transform.AttachRaw(parent);
            foreach (var comp in s.components)
            {
                if (comp is Transform || comp.destroyed) continue;
                var c = (Component)comp.CloneRaw();
                c.go = d; c.awoken = false;
                if (c is MonoBehaviour mb) mb.started = false;
                d.components.Add(c);
                map[comp] = c;
                pairs.Add(c);
            }
            foreach (var child in s.transform.children.ToArray())
                if (!child.go.destroyed) CopyGo(child.go, d.transform, map, pairs);
            return d;
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object) return map.TryGetValue(v, out var m) ? m : v;
            if (v is Array arr)
            {
                var copy = (Array)arr.Clone();
                if (!arr.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            var t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) list.Add(item is Object ? Remap(item, map) : item);
                return list;
            }
            return v;
        }

        /// <summary>
        /// References to the copied hierarchy are redirected in every non-primitive, non-string
        /// instance field declared below Component, private ones included, while Unity's
        /// Instantiate only rewires fields it serializes.
        /// </summary>
        static FieldInfo[] Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var fs)) return fs;
                var list = new List<FieldInfo>();
                for (var t = type; t != typeof(Component) && t != null; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.FieldType.IsPrimitive && f.FieldType != typeof(string)) list.Add(f);
                return fieldCache[type] = list.ToArray();
            }
        }
    }
}
