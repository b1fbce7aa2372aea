// Stands in for the Unity player loop: the host's calls (frames, reset, scene hook, billing answer, input) and the engine's bookkeeping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Called with the scene name whenever a scene is loaded, after the old scene's objects are destroyed.
        public static Action<string> SceneHook;

        // Set by Application.Quit and by the activity's exitGame.
        public static bool QuitRequested;

        // Calls made on the China Mobile activity stand-in, e.g. "viewMoreGames", "exitGame", "doBilling:<code>:<sku>".
        public static readonly List<string> ActivityCalls = new List<string>();

        internal static string billingAnswer = "CANCEL";

        // What the billing activity answers: "SUCCESS", "FAILED", "CANCEL"... Only tests call it.
        public static void SetBillingAnswer(string result) { billingAnswer = result; }

        // Destroys every object and puts time, input, billing, the scene and PlayerPrefs (reloaded from its file) back to the start.
        public static void Reset()
        {
            for (int pass = 0; pass < 10 && Engine.objects.Count > 0; pass++)
            {
                foreach (GameObject go in Engine.objects.ToArray())
                    if ((object)go.transform.parentRaw == null) Engine.DestroyNow(go);
            }
            Engine.objects.Clear();
            Engine.behaviours.Clear();
            Engine.coroutines.Clear();
            Engine.invokes.Clear();
            Engine.pendingDestroys.Clear();
            Engine.queuedMessages.Clear();
            Engine.loggedErrors.Clear();
            Engine.inFrame = false;
            Resources.ClearCache();
            Application.ResetState();
            Time.Reset();
            Input.Reset();
            Random.seed = 0;
            SceneHook = null;
            QuitRequested = false;
            ActivityCalls.Clear();
            billingAnswer = "CANCEL";
            PlayerPrefs.Reload();
        }

        // One frame: messages from the Android side, Start (first time), FixedUpdate steps, Update, coroutines and invokes, LateUpdate, end of frame.
        public static void Frame()
        {
            Engine.inFrame = true;
            try
            {
                Time.Advance();
                Input.BeginFrame();

                Action[] messages = Engine.queuedMessages.ToArray();
                Engine.queuedMessages.Clear();
                foreach (Action message in messages) message();

                Engine.RunStarts();
                if (Time.frameCount == 1)
                    foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
                        if (mb.isActiveAndEnabled) Engine.SendLifecycle(mb, "OnApplicationFocus", true);

                while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
                {
                    Time.fixedTime += Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    try { Engine.RunUpdate("FixedUpdate"); }
                    finally { Time.inFixedStep = false; }
                }

                Engine.RunUpdate("Update");

                foreach (Coroutine c in Engine.coroutines.ToArray())
                    if (c.ReadyInFrame) c.Step();
                Engine.RunInvokes();

                Engine.RunUpdate("LateUpdate");

                foreach (Coroutine c in Engine.coroutines.ToArray())
                    if (c.ReadyAtEndOfFrame) c.Step();

                Engine.RunPendingDestroys();
                Application.RunPendingLoad();
            }
            finally
            {
                Engine.inFrame = false;
            }
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        // Frames until that much scaled time has passed; bounded by 10x as much unscaled time (plus 1 s) when the game is slowed or paused.
        public static void RunSeconds(float seconds)
        {
            float endScaled = Time.time + seconds;
            float endUnscaled = Time.unscaledTime + seconds * 10f + 1f;
            while (Time.time < endScaled - 1e-4f && Time.unscaledTime < endUnscaled) Frame();
        }

        // Frames until done() is true or maxSeconds of unscaled time have passed; returns done().
        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!done())
            {
                if (Time.unscaledTime >= end - 1e-4f) return false;
                Frame();
            }
            return true;
        }

        // The key counts as pressed (GetKeyDown) during the next frame and released (GetKeyUp) during the one after.
        public static void PressKey(KeyCode key) { Input.QueueKey(key); }

        // The touches Input reports during the next frame only.
        public static void SetTouches(params Touch[] touches) { Input.QueueTouches(touches); }
    }

    // The engine's own state, shared by the stand-in's classes.
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Action> queuedMessages = new List<Action>();
        internal static readonly HashSet<string> loggedErrors = new HashSet<string>();
        internal static bool inFrame;

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal class InvokeEntry
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal float at;
            internal float repeatRate;
        }

        // The most derived instance method of that name (public or private) below MonoBehaviour, with 1 parameter when a
        // value is passed and none otherwise (else the other of the two).
        internal static MethodInfo FindMethod(Type type, string name, bool withValue = false)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methodCache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                methodCache[type] = byName;
            }
            string key = withValue ? name + "/1" : name;
            MethodInfo found;
            if (byName.TryGetValue(key, out found)) return found;
            MethodInfo other = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == (withValue ? 1 : 0)) { found = m; break; }
                    if (n <= 1 && other == null) other = m;
                }
            }
            if (found == null) found = other;
            byName[key] = found;
            return found;
        }

        // Calls the method with the value when it takes a parameter; an exception is logged, as Unity does, and the loop goes on.
        internal static object Call(MonoBehaviour target, MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args;
            if (ps.Length == 0) args = null;
            else
            {
                Type pt = ps[0].ParameterType;
                args = new object[] { value == null && pt.IsValueType ? Activator.CreateInstance(pt) : value };
            }
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                LogException(e);
            }
            return null;
        }

        internal static void SendLifecycle(MonoBehaviour mb, string name) { SendLifecycle(mb, name, null); }

        internal static void SendLifecycle(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, value != null);
            if (m != null) Call(mb, m, value);
        }

        internal static void LogException(Exception e)
        {
            List<string> frames = new List<string>();
            foreach (string line in (e.StackTrace ?? "").Split('\n'))
                if (!line.TrimStart().StartsWith("at System.Reflection.")) frames.Add(line.TrimEnd());
            LogError(e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", frames));
        }

        // Errors go to stderr, each distinct one once.
        internal static void LogError(string text)
        {
            if (loggedErrors.Add(text)) Console.Error.WriteLine("[engine] " + text);
        }

        // Start before the first Update, for every behaviour that is active and enabled (again for those that its Start created).
        internal static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.started || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    any = true;
                    MethodInfo m = FindMethod(mb.GetType(), "Start");
                    if (m == null) continue;
                    object r = Call(mb, m, null);
                    IEnumerator routine = r as IEnumerator;
                    if (routine != null && mb.isActiveAndEnabled) mb.StartCoroutine(routine);
                }
                if (!any) break;
            }
        }

        internal static void RunUpdate(string name)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started || !mb.isActiveAndEnabled) continue;
                SendLifecycle(mb, name);
            }
        }

        internal static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (!invokes.Contains(e) || Time.time < e.at) continue;
                if (e.owner == null) { invokes.Remove(e); continue; }
                if (e.repeatRate > 0f) e.at += e.repeatRate;
                else invokes.Remove(e);
                if (!e.owner.gameObjectRaw.activeInHierarchy) continue;
                MethodInfo m = FindMethod(e.owner.GetType(), e.methodName);
                if (m == null) LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.methodName + " couldn't be called.");
                else Call(e.owner, m, null);
            }
        }

        internal static void RunPendingDestroys()
        {
            foreach (KeyValuePair<Object, float> p in pendingDestroys.ToArray())
            {
                if (p.Value > Time.time) continue;
                pendingDestroys.RemoveAll(q => ReferenceEquals(q.Key, p.Key) && q.Value == p.Value);
                DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            GameObject go = obj as GameObject;
            if ((object)go != null) { DestroyGameObject(go); return; }
            Component c = obj as Component;
            if ((object)c == null) { obj.destroyed = true; return; }
            if (c is Transform) { LogError("Destroying the transform component is not allowed."); return; }
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null)
            {
                mb.Deactivate();
                if (mb.awoken) SendLifecycle(mb, "OnDestroy");
                RemoveRef(behaviours, mb);
                invokes.RemoveAll(e => ReferenceEquals(e.owner, mb));
            }
            c.destroyed = true;
            if (c.gameObjectRaw != null) RemoveRef(c.gameObjectRaw.components, c);
        }

        // OnDisable for the whole tree, then OnDestroy; the objects then compare equal to null.
        static void DestroyGameObject(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(root, tree);
            if (root.activeInHierarchy) root.PropagateActive(false);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb == null) continue;
                    mb.StopAllCoroutines();
                    if (mb.awoken && !mb.destroyed) SendLifecycle(mb, "OnDestroy");
                }
            }
            root.transform.AttachTo(null);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null)
                    {
                        RemoveRef(behaviours, mb);
                        invokes.RemoveAll(e => ReferenceEquals(e.owner, mb));
                    }
                }
                go.destroyed = true;
                RemoveRef(objects, go);
            }
        }

        // List.Remove would use Object.Equals, under which every destroyed object equals every other.
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, into);
        }
    }
}
