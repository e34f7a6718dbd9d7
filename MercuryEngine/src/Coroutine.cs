using System.Collections;

namespace MercuryEngine
{
    /// <summary>
    /// Yieldable-enumerator coroutines. A coroutine body is an IEnumerator that
    /// suspends with `yield return` and is resumed on later ticks:
    ///   - `yield return null`            -> resume next tick
    ///   - `yield return new WaitForSeconds(s)` -> resume after ~s seconds
    ///   - `yield return coroutine`       -> resume once the nested coroutine finishes
    ///   - `yield return enumerator`      -> run it as a nested coroutine first
    /// </summary>
    public sealed class WaitForSeconds
    {
        public readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    /// <summary>Opaque handle to a running coroutine.</summary>
    public sealed class Coroutine
    {
        /// <summary>
        /// Shared with the scheduler, so yielding this handle waits on the same instance instead of
        /// starting a copy.
        /// </summary>
        internal CoroutineState State;
        internal Coroutine(CoroutineState state) { State = state; }
    }

    /// <summary>
    /// One coroutine instance: wraps the method's IEnumerator and interprets its
    /// yielded instructions. Advanced once per tick by Step(dt), which
    /// runs the body after any pending wait or nested coroutine has completed.
    /// </summary>
    internal sealed class CoroutineState
    {
        private readonly IEnumerator _routine;
        private float _wait;
        private CoroutineState _nested;  // a waited-on nested coroutine, ticked first
        private CoroutineState _awaited; // a scheduled coroutine whose handle was yielded, waited on only
        public bool Finished;
        public readonly Coroutine Handle;

        public CoroutineState(IEnumerator routine)
        {
            _routine = routine;
            Handle = new Coroutine(this);
        }

        /// <summary>
        /// Advance this coroutine by dt seconds. Returns true while it is still
        /// active and should be ticked again, or false once it is finished or the
        /// body has run to its end.
        /// </summary>
        public bool Step(float dt)
        {
            // Finished is set from outside; once set, Step stops the body.
            if (Finished)
                return false;

            // Timed wait (from `yield return new WaitForSeconds(s)`).
            if (_wait > 0)
            {
                // Leftover time is not carried over: a 0.5s wait on 0.3s ticks resumes after the
                // second tick, and the extra 0.1s is dropped.
                _wait -= dt;
                if (_wait > 0)
                    return true;
                _wait = 0;
            }

            // A yielded handle is ticked by its own scheduler; this one only waits for it to finish.
            if (_awaited != null)
            {
                if (!_awaited.Finished)
                    return true;
                _awaited = null;
            }

            // A nested waited-on coroutine, if any, is ticked before the outer body.
            if (_nested != null)
            {
                if (_nested.Step(dt))
                    return true;
                _nested = null;
            }

            // Reaching the end returns false without setting Finished; the caller is expected to
            // drop this state.
            if (!_routine.MoveNext())
                return false;

            Interpret(_routine.Current);
            return true;
        }

        private void Interpret(object yielded)
        {
            // Clears the previous instruction so an unrecognised yield value acts like null and
            // resumes next tick.
            _wait = 0;
            _nested = null;
            _awaited = null;

            switch (yielded)
            {
                case null:
                    break;
                case WaitForSeconds seconds:
                    // Zero or negative seconds resume on the next tick, because Step only waits
                    // while _wait is above zero.
                    _wait = seconds.Seconds;
                    break;
                case Coroutine awaited:
                    _awaited = awaited.State;
                    break;
                case IEnumerator enumerator:
                    _nested = new CoroutineState(enumerator);
                    break;
            }
        }
    }
}
