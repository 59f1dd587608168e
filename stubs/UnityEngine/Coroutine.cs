// Stand-in for the Unity engine (UnityEngine): coroutines and what they wait on. `yield return`
// null or a number waits a frame, WaitForSeconds waits game time, WaitForEndOfFrame waits for the
// frame's end, a Coroutine for its end, a WWW or AsyncOperation until it is done.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // Something a coroutine can wait on until it is done (WWW, AsyncOperation).
    internal interface IEngineWait
    {
        bool IsDone { get; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly IEnumerator routine;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished;

        // What the coroutine waits on.
        internal int resumeFrame;
        internal float resumeTime = float.NegativeInfinity;
        internal bool atEndOfFrame;
        internal Coroutine waitCoroutine;
        internal IEngineWait waitOperation;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal void Stop() { finished = true; stack.Clear(); }

        internal bool ReadyInUpdatePhase()
        {
            if (finished || atEndOfFrame) return false;
            if (World.FrameCount < resumeFrame || Time.time < resumeTime) return false;
            if (waitCoroutine != null && !waitCoroutine.finished) return false;
            if (waitOperation != null && !waitOperation.IsDone) return false;
            return true;
        }

        internal bool ReadyAtEndOfFrame() { return !finished && atEndOfFrame && World.FrameCount >= resumeFrame; }

        // Runs the routine to its next yield and notes what that yield waits on.
        internal void Advance()
        {
            while (!finished)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    World.ReportException(e);
                    Stop();
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) finished = true;
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                Wait(yielded);
                return;
            }
        }

        void Wait(object yielded)
        {
            resumeFrame = World.FrameCount + 1;
            resumeTime = float.NegativeInfinity;
            atEndOfFrame = false;
            waitCoroutine = null;
            waitOperation = null;
            if (yielded is WaitForSeconds seconds)
            {
                resumeTime = Time.time + seconds.seconds;
            }
            else if (yielded is WaitForEndOfFrame)
            {
                atEndOfFrame = true;
                // Within a frame, before its end, the wait ends at this frame's end.
                resumeFrame = World.InFrame && !World.AtEndOfFrame ? World.FrameCount : World.FrameCount + 1;
            }
            else if (yielded is Coroutine other)
            {
                waitCoroutine = other;
            }
            else if (yielded is IEngineWait operation)
            {
                waitOperation = operation;
            }
        }
    }
}
