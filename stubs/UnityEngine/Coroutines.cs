// Stand-in for Unity's coroutine scheduler and its yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// StartCoroutine on an object that is not running returns null after logging its message
    /// through Debug.Log, where Unity reports it as an error.
    /// </summary>
    public class YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object waitFor;
        int waitFrame;
        float resumeAt;

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        internal bool AtEndOfFrame => waitFor is WaitForEndOfFrame;

        internal bool Ready()
        {
            if (waitFor is WaitForEndOfFrame) return true;
            if (Time.frameCount <= waitFrame) return false;
            return waitFor switch
            {
                WaitForSeconds => Time.time >= resumeAt,
                WaitForSecondsRealtime => Time.unscaledTime >= resumeAt,
                CustomYieldInstruction c => !c.keepWaiting,
                Coroutine c => c.done,
                _ => true,
            };
        }

        internal void Step()
        {
            while (!done)
            {
                bool more;
                try { more = stack.Peek().MoveNext(); }
                catch (Exception e)
                {
                    Engine.LogException(e);
                    Stop();
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) Stop();
                    continue;
                }
                var current = stack.Peek().Current;
                if (current is IEnumerator nested && current is not CustomYieldInstruction)
                {
                    stack.Push(nested);
                    continue;
                }
                waitFor = current;
                waitFrame = Time.frameCount;
                if (current is WaitForSeconds s) resumeAt = Time.time + s.seconds;
                if (current is WaitForSecondsRealtime r) resumeAt = Time.unscaledTime + r.seconds;
                return;
            }
        }
    }

    internal static class Coroutines
    {
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!Engine.IsRunning(owner))
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, methodName = methodName, root = routine };
            c.stack.Push(routine);
            owner.coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void Run(bool endOfFrame)
        {
            var all = Engine.LiveComponents<MonoBehaviour>().SelectMany(m => m.coroutines).ToList();
            foreach (var c in all)
                if (!c.done && c.AtEndOfFrame == endOfFrame && c.Ready()) c.Step();
        }
    }
}
