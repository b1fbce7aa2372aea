// Stands in for UnityEngine.MonoBehaviour: lifecycle messages, coroutines and invokes, run by the frame loop in EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enableNotified;

        public static void print(object message) { Debug.Log(message); }

        /// <summary>
        /// Unity's Behaviour exposes isActiveAndEnabled publicly, while this stub keeps it
        /// internal.
        /// </summary>
        internal bool isActiveAndEnabled
        {
            get { return !destroyed && enabledState && gameObjectRaw != null && gameObjectRaw.activeInHierarchy; }
        }

        // The object became active in the hierarchy (or this was added to an active one, or enabled).
        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Engine.SendLifecycle(this, "Awake");
            }
            if (enabledState && !enableNotified && isActiveAndEnabled)
            {
                enableNotified = true;
                Engine.SendLifecycle(this, "OnEnable");
            }
        }

        internal void NotifyDisable()
        {
            if (!enableNotified) return;
            enableNotified = false;
            Engine.SendLifecycle(this, "OnDisable");
        }

        // The object left the active hierarchy: OnDisable, and its coroutines stop.
        internal void Deactivate()
        {
            NotifyDisable();
            StopAllCoroutines();
        }

        // The first step runs at once; the rest run in the frame loop.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutineNamed(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value != null);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Engine.LogError("Coroutine '" + methodName + "' couldn't be started! (" + GetType().Name + ")");
                return Coroutine.Finished();
            }
            IEnumerator routine = (IEnumerator)Engine.Call(this, m, value);
            if (routine == null) return Coroutine.Finished();
            return StartCoroutineNamed(routine, methodName);
        }

        Coroutine StartCoroutineNamed(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new ArgumentNullException("routine");
            if (gameObjectRaw == null || !gameObjectRaw.activeInHierarchy || destroyed)
            {
                Engine.LogError("Coroutine couldn't be started because the game object '" + (gameObjectRaw == null ? "" : gameObjectRaw.name) + "' is inactive!");
                return Coroutine.Finished();
            }
            Coroutine c = new Coroutine(this, routine, methodName);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            // Only the string overload exists here; Unity can also stop a coroutine given its
            // IEnumerator or its Coroutine.
            foreach (Coroutine c in Engine.coroutines.ToArray())
                if (ReferenceEquals(c.owner, this) && c.methodName == methodName) c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines.ToArray())
                if (ReferenceEquals(c.owner, this)) c.Stop();
        }

        // Calls the method named methodName after time scaled seconds.
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.InvokeEntry { owner = this, methodName = methodName, at = Time.time + time, repeatRate = -1f });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.InvokeEntry { owner = this, methodName = methodName, at = Time.time + time, repeatRate = repeatRate });
        }

        public void CancelInvoke()
        {
            Engine.invokes.RemoveAll(e => ReferenceEquals(e.owner, this));
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(e => ReferenceEquals(e.owner, this) && e.methodName == methodName);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal bool finished;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        readonly List<Coroutine> waiters = new List<Coroutine>();

        int resumeFrame;            // not before this frame
        float resumeTime;           // not before this scaled time
        bool waitEndOfFrame;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal static Coroutine Finished()
        {
            Coroutine c = new Coroutine(null, null, null);
            c.stack.Clear();
            c.finished = true;
            return c;
        }

        internal bool ReadyInFrame
        {
            get
            {
                if (finished || waitEndOfFrame) return false;
                if ((object)waitFor != null) return waitFor.finished;
                return Time.frameCount >= resumeFrame && Time.time >= resumeTime;
            }
        }

        internal bool ReadyAtEndOfFrame { get { return !finished && waitEndOfFrame; } }

        internal void Step()
        {
            waitEndOfFrame = false;
            waitFor = null;
            while (!finished)
            {
                if (owner == null || !owner.gameObjectRaw.activeInHierarchy) { Stop(); return; }
                if (stack.Count == 0) { Finish(); return; }
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                    Finish();
                    return;
                }
                if (finished) return;
                if (!moved) { stack.Pop(); continue; }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null) { stack.Push(nested); continue; }
                SetWait(y);
                return;
            }
        }

        void SetWait(object y)
        {
            resumeFrame = Time.frameCount + 1;
            resumeTime = float.MinValue;
            WaitForSeconds wfs = y as WaitForSeconds;
            if (wfs != null) resumeTime = Time.time + wfs.seconds;
            else if (y is WaitForEndOfFrame) waitEndOfFrame = true;
            else
            {
                Coroutine other = y as Coroutine;
                if ((object)other != null && !other.finished)
                {
                    waitFor = other;
                    other.waiters.Add(this);
                }
            }
        }

        // Ended by itself: whoever waits for it goes on at once.
        void Finish()
        {
            Stop();
            foreach (Coroutine w in waiters.ToArray())
                if (!w.finished && ReferenceEquals(w.waitFor, this)) w.Step();
            waiters.Clear();
        }

        internal void Stop()
        {
            finished = true;
            stack.Clear();
            Engine.coroutines.Remove(this);
        }
    }
}
