// Stand-in for the engine's player loop: the world's objects, messages by reflection, coroutines, destruction and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float due;
            internal int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static bool inFrame;
        internal static bool loading;
        internal static bool endOfFrame;
        internal static string pendingLevel;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount)
                    {
                        found = m;
                        break;
                    }
            methods[(type, name, argCount)] = found;
            return found;
        }

        internal static void Call(MonoBehaviour mb, string name, bool hasArg = false, object arg = null)
        {
            MethodInfo m = hasArg ? FindMethod(mb.GetType(), name, 1) ?? FindMethod(mb.GetType(), name, 0) : FindMethod(mb.GetType(), name, 0);
            if (m == null)
                return;
            try
            {
                // Any message whose method returns an IEnumerator is started as a coroutine here,
                // Update and FixedUpdate included, while Unity runs Start that way but not Update,
                // LateUpdate or FixedUpdate.
                object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine)
                    mb.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            Console.Error.WriteLine(e);
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.gameObject.live && !mb.destroyed && mb.enabledValue && !mb.enableCalled)
            {
                mb.enableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (mb.enableCalled)
            {
                mb.enableCalled = false;
                Call(mb, "OnDisable");
            }
            foreach (Coroutine c in coroutines)
                if (ReferenceEquals(c.owner, mb))
                    c.done = true;
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.gameObject is null || !mb.gameObject.live || !mb.awoken)
                return;
            if (mb.enabledValue && !mb.enableCalled)
            {
                mb.enableCalled = true;
                Call(mb, "OnEnable");
            }
            else if (!mb.enabledValue && mb.enableCalled)
            {
                mb.enableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void UpdateLive(GameObject go)
        {
            bool now = go.IsLive;
            if (now != go.live)
            {
                go.live = now;
                foreach (Component c in go.components.ToArray())
                {
                    if (go.live != now)
                        break;
                    if (c is MonoBehaviour mb && !mb.destroyed)
                    {
                        if (now)
                            Activate(mb);
                        else
                            Deactivate(mb);
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                UpdateLive(child.gameObject);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                List<GameObject> all = new List<GameObject>();
                Gather(go, all);
                foreach (GameObject g in all)
                {
                    g.live = false;
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb)
                            Deactivate(mb);
                }
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb)
                        {
                            if (mb.awoken)
                                Call(mb, "OnDestroy");
                            behaviours.Remove(mb);
                        }
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.Attach(null);
            }
            else if (obj is Component comp)
            {
                if (comp is Transform)
                    return;
                if (comp is MonoBehaviour mb)
                {
                    Deactivate(mb);
                    if (mb.awoken)
                        Call(mb, "OnDestroy");
                    behaviours.Remove(mb);
                }
                comp.gameObject.components.Remove(comp);
                comp.destroyed = true;
            }
            else
                obj.destroyed = true;
        }

        static void Gather(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.children)
                Gather(child.gameObject, all);
        }

        internal static void Frame(float dt)
        {
            inFrame = true;
            Time.Advance(dt);
            RunStarts();
            // FixedUpdate runs once in every frame whose delta time is above zero, while Unity
            // runs it on a fixed timestep, so zero, one or several times per frame.
            if (Time.deltaTime > 0f)
                Broadcast("FixedUpdate");
            Broadcast("Update");
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.owner.destroyed)
                    invokes.Remove(i);
                else if (Time.frameCount > i.frame && Time.time >= i.due && invokes.Remove(i))
                    Call(i.owner, i.method);
            }
            StepCoroutines();
            Broadcast("LateUpdate");
            // OnGUI is sent once per frame here, while Unity sends it several times per frame,
            // once for each GUI event such as layout and repaint.
            Broadcast("OnGUI");
            GUILayout.pressed.Clear();
            endOfFrame = true;
            StepCoroutines();
            endOfFrame = false;
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list)
                    DestroyNow(o);
            }
            inFrame = false;
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadLevel(level);
            }
            Input.down.Clear();
            Input.up.Clear();
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (!mb.started && mb.awoken && !mb.destroyed && mb.enabledValue && mb.gameObject.live)
                    {
                        mb.started = true;
                        any = true;
                        Call(mb, "Start");
                    }
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.enabledValue && mb.gameObject.live)
                    Call(mb, message);
        }

        static void StepCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                    continue;
                if (c.owner.destroyed || !c.owner.gameObject.live)
                    c.done = true;
                else if (Ready(c))
                    Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static bool Ready(Coroutine c)
        {
            object w = c.wait;
            if (w is WaitForEndOfFrame)
                return endOfFrame && (Time.frameCount > c.waitFrame || !c.waitAtEnd);
            if (endOfFrame)
                return false;
            if (w is Coroutine other)
                return other.done;
            if (w is WWW www)
                return www.isDone;
            if (w is AsyncOperation op)
                return op.isDone;
            return Time.frameCount > c.waitFrame && (!(w is WaitForSeconds) || Time.time >= c.waitUntil);
        }

        internal static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0)
                {
                    c.done = true;
                    return;
                }
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    c.done = true;
                    return;
                }
                if (c.done)
                    return;
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.wait = y;
                c.waitFrame = Time.frameCount;
                c.waitAtEnd = endOfFrame;
                if (y is WaitForSeconds s)
                    c.waitUntil = Time.time + s.seconds;
                return;
            }
        }

        internal static void LoadLevel(string name)
        {
            if (inFrame || loading)
            {
                pendingLevel = name;
                return;
            }
            loading = true;
            try
            {
                foreach (GameObject go in objects.ToArray())
                    if (!go.destroyed && go.transform.parent is null && !go.dontDestroy && !go.asset)
                        DestroyNow(go);
                Application.loadedLevelName = name;
                if (scenes.TryGetValue(name, out Action build))
                    build();
            }
            finally
            {
                loading = false;
            }
            if (pendingLevel != null)
            {
                string next = pendingLevel;
                pendingLevel = null;
                LoadLevel(next);
            }
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent is null)
                    DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            scenes.Clear();
            resources.Clear();
            inFrame = loading = endOfFrame = false;
            pendingLevel = null;
        }
    }
}
