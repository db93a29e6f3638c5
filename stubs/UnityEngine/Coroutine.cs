// Stand-in for Unity's coroutines (Unity engine): Coroutine, YieldInstruction, WaitForSeconds,
// WaitForEndOfFrame, AsyncOperation, and the scheduler the PlayerLoop runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }


    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }

        /// <summary>
        /// Progress stays at 0 until Complete sets it to 1, whereas Unity's operations report
        /// intermediate values while they load.
        /// </summary>
        public float progress { get; private set; }

        /// <summary>
        /// A handler added after Complete has run is never called in this stub, unlike Unity, which
        /// calls such a late handler at once.
        /// </summary>
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            isDone = true;
            progress = 1f;
            completed?.Invoke(this);
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _routine;
        internal readonly bool _isInvoke;
        internal bool _done;
        internal bool _atEndOfFrame;
        internal int _resumeFrame;
        internal double _resumeTime;
        internal Coroutine _waitingOn;
        internal Coroutine _waiter;
        internal AsyncOperation _waitingOp;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, bool isInvoke)
        {
            _owner = owner;
            _routine = routine;
            _isInvoke = isInvoke;
        }
    }

    /// <summary>The coroutine scheduler: a coroutine runs to its first yield at once, then the PlayerLoop
    /// resumes it (null: next frame; WaitForSeconds: when Time.time reaches it; WaitForEndOfFrame: at the
    /// frame's end; Coroutine / nested IEnumerator: when that one finishes; AsyncOperation: when done).</summary>
    internal static class Coroutines
    {
        private static readonly List<Coroutine> _all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, bool isInvoke)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            var go = owner._gameObject;
            if (!isInvoke && (go == null || !go._live || !go.activeInHierarchy))
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(owner, routine, isInvoke);
            _all.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine co)
        {
            while (true)
            {
                bool more;
                try
                {
                    more = co._routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, co._owner);
                    more = false;
                }
                if (co._done)
                    return;
                if (!more)
                {
                    Finish(co);
                    return;
                }
                co._resumeFrame = Time.frameCount + 1;
                co._resumeTime = 0;
                switch (co._routine.Current)
                {
                    case WaitForSeconds wait:
                        co._resumeTime = Time.timeAsDouble + wait._seconds;
                        return;
                    case WaitForEndOfFrame _:
                        co._atEndOfFrame = true;
                        return;
                    case Coroutine other:
                        if (other._done)
                            continue;
                        other._waiter = co;
                        co._waitingOn = other;
                        return;
                    case IEnumerator nested:
                        var child = new Coroutine(co._owner, nested, co._isInvoke);
                        _all.Add(child);
                        Step(child);
                        if (child._done)
                            continue;
                        child._waiter = co;
                        co._waitingOn = child;
                        return;
                    case AsyncOperation operation:
                        co._waitingOp = operation;
                        return;
                    default:
                        return;
                }
            }
        }

        private static void Finish(Coroutine co)
        {
            co._done = true;
            var waiter = co._waiter;
            if (waiter != null && !waiter._done && waiter._waitingOn == co)
            {
                waiter._waitingOn = null;
                Step(waiter);
            }
        }

        internal static void RunScheduled()
        {
            foreach (var co in _all.ToArray())
            {
                if (co._done || co._waitingOn != null || co._atEndOfFrame)
                    continue;
                if (co._owner._destroyed)
                {
                    co._done = true;
                    continue;
                }
                if (co._waitingOp != null)
                {
                    if (!co._waitingOp.isDone)
                        continue;
                    co._waitingOp = null;
                }
                else if (Time.frameCount < co._resumeFrame || Time.timeAsDouble + 1e-6 < co._resumeTime)
                    continue;
                Step(co);
            }
            _all.RemoveAll(c => c._done);
        }

        internal static void RunEndOfFrame()
        {
            foreach (var co in _all.Where(c => c._atEndOfFrame && !c._done).ToArray())
            {
                co._atEndOfFrame = false;
                if (!co._owner._destroyed)
                    Step(co);
            }
            _all.RemoveAll(c => c._done);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine coroutine, IEnumerator routine)
        {
            foreach (var co in _all)
                if (ReferenceEquals(co._owner, owner) && (co == coroutine || (routine != null && co._routine == routine)))
                    co._done = true;
        }

        /// <summary>Stops the owner's coroutines (invokes: false), invokes (true) or both (null).</summary>
        internal static void StopAll(MonoBehaviour owner, bool? invokes)
        {
            foreach (var co in _all)
                if (ReferenceEquals(co._owner, owner) && (invokes == null || co._isInvoke == invokes.Value))
                    co._done = true;
        }

        internal static void Clear() => _all.Clear();
    }
}
