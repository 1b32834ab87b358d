// Stand-in for the engine's MonoBehaviour: script messages, coroutines and delayed invokes.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enableCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Begin(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartNamed(methodName, false, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return StartNamed(methodName, true, value);
        }

        Coroutine StartNamed(string methodName, bool hasArg, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, hasArg ? 1 : 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return new Coroutine { done = true };
            }
            return Begin((IEnumerator)m.Invoke(this, hasArg ? new[] { value } : null), methodName);
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine, method = methodName };
            if (!gameObject.live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                c.done = true;
                return c;
            }
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            Engine.Advance(c);
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.coroutines)
                if (ReferenceEquals(c.owner, this) && c.method == methodName)
                    c.done = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.coroutines)
                if (ReferenceEquals(c.owner, this) && c.routine == routine)
                    c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines)
                if (ReferenceEquals(c.owner, this))
                    c.done = true;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time, frame = Time.frameCount });
        }

        public void CancelInvoke()
        {
            Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal bool done;
        internal object wait;
        internal int waitFrame;
        internal bool waitAtEnd;
        internal float waitUntil;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// isDone is fixed to true in this stub, so yielding on an operation never waits, unlike
        /// Unity, where it stays false until the operation finishes.
        /// </summary>
        public bool isDone { get { return true; } }
    }
}
