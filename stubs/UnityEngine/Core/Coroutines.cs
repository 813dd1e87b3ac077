// Stands in for UnityEngine.YieldInstruction, Coroutine and WaitForSeconds, with the scheduler that
// runs coroutines (yield null, WaitForSeconds on scaled time, nested IEnumerators, Coroutine and
// AsyncOperation) and MonoBehaviour.Invoke after Update each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object waitFor;
        internal int yieldFrame;
        internal double resumeAt;

        internal Coroutine() { }
    }

    internal static class Scheduler
    {
        sealed class Pending
        {
            public MonoBehaviour target;
            public string method;
            public double at;
            public bool done;
        }

        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<Pending> invokes = new List<Pending>();

        internal static void Clear()
        {
            running.Clear();
            invokes.Clear();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!Engine.Live(owner.gameObject))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Stops the coroutines of a behaviour whose object turns inactive or is destroyed.</summary>
        internal static void StopAll(Component owner)
        {
            // This scheduler offers no counterpart of Unity's StopCoroutine or StopAllCoroutines,
            // so a routine ends only by finishing, throwing, or its owner dying or going inactive.
            foreach (Coroutine co in running)
                if (ReferenceEquals(co.owner, owner)) co.done = true;
        }

        /// <summary>Runs the routine until it yields something to wait for, or ends.</summary>
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; return; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator inner) { co.stack.Push(inner); continue; }
                co.waitFor = current;
                co.yieldFrame = Time.frameCount;
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null) co.resumeAt = Time.now + wait.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (Time.frameCount <= co.yieldFrame) return false;
            if (co.waitFor is WaitForSeconds) return Time.now + 1e-6 >= co.resumeAt;
            if (co.waitFor is Coroutine) return ((Coroutine)co.waitFor).done;
            if (co.waitFor is AsyncOperation) return ((AsyncOperation)co.waitFor).isDone;
            // Any other yielded value resumes after the next frame's Update, whereas Unity runs
            // WaitForFixedUpdate after a physics step and WaitForEndOfFrame after rendering.
            return true;
        }

        /// <summary>A routine waiting on one that just ended goes on in the same frame.</summary>
        static void ResumeWaiters(Coroutine finished)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done || !ReferenceEquals(co.waitFor, finished) || !Ready(co)) continue;
                Advance(co);
                if (co.done) ResumeWaiters(co);
            }
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay)
        {
            // This scheduler has no counterpart of CancelInvoke or IsInvoking, so a pending call
            // leaves the list only once it is due or when Clear empties it.
            invokes.Add(new Pending { target = target, method = method, at = Time.now + delay });
        }

        /// <summary>After Update: due Invokes, then the coroutines whose wait is over.</summary>
        internal static void Tick()
        {
            int n = invokes.Count;
            for (int i = 0; i < n; i++)
            {
                Pending p = invokes[i];
                if (p.done || Time.now + 1e-6 < p.at) continue;
                p.done = true;
                if (!Object.IsAlive(p.target)) continue;
                MethodInfo m = Engine.FindMethod(p.target.GetType(), p.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + p.target.GetType().Name + "." + p.method + " couldn't be called.");
                else Engine.Call(p.target, m);
            }
            invokes.RemoveAll(p => p.done);

            n = running.Count;
            for (int i = 0; i < n; i++)
            {
                Coroutine co = running[i];
                if (co.done) continue;
                if (!Object.IsAlive(co.owner)) { co.done = true; continue; }
                if (Ready(co)) Advance(co);
                if (co.done) ResumeWaiters(co);
            }
            running.RemoveAll(co => co.done);
        }
    }
}
