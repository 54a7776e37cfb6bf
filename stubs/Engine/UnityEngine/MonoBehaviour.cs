// Stand-in for UnityEngine.MonoBehaviour, coroutines and yield instructions (not the real engine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (go != null && !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Player.coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopAllCoroutines() { foreach (var c in Player.coroutines) if (c.owner == this) c.done = true; }

        public void InvokeRepeating(string method, float time, float repeatRate)
            => Player.invokes.Add(new Player.Timer { owner = this, method = method, next = Time.timeAsDouble + time, rate = repeatRate });
        /// <summary>
        /// Only the named overload exists here. Unity also has a parameterless CancelInvoke that
        /// cancels every pending invoke on the behaviour.
        /// </summary>
        public void CancelInvoke(string method) => Player.invokes.RemoveAll(t => t.owner == this && t.method == method);

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object waitFor;
        int waitFrame;
        double waitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal bool Ready()
        {
            if (waitFor is WWW www) return www.isDone;
            if (waitFor is Coroutine c) return c.done;
            if (waitFor is WaitForSeconds) return Time.timeAsDouble + 1e-5 >= waitUntil;
            return Time.frameCount > waitFrame;
        }

        // Runs the routine up to its next yield; nested IEnumerators run in place as sub-coroutines.
        internal void Step()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (System.Exception e)
                {
                    Debug.LogError(e.ToString());
                    done = true;
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                waitFor = y;
                waitFrame = Time.frameCount;
                if (y is WaitForSeconds w) waitUntil = Time.timeAsDouble + w.seconds;
                return;
            }
        }
    }
}
