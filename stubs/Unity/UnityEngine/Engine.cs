// Stand-in for the Unity engine (UnityEngine): the engine's inner loop - scenes, the lifecycle messages,
// destruction, coroutines and Invoke. Driven frame by frame by UnityEngine.Player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        public readonly string name;
        public readonly List<GameObject> roots = new List<GameObject>();
        public SceneData(string name) { this.name = name; }
    }

    internal static class Engine
    {
        internal sealed class Invocation
        {
            public readonly MonoBehaviour owner;
            public readonly string method;
            public float time;
            public readonly float rate;
            public Invocation(MonoBehaviour owner, string method, float time, float rate)
            {
                this.owner = owner; this.method = method; this.time = time; this.rate = rate;
            }
        }

        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static SceneData active, dontDestroy = new SceneData("DontDestroyOnLoad");
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string), MethodInfo[]> messages = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly Dictionary<string, Type> behaviourTypes = new Dictionary<string, Type>();
        static bool referencesLoaded;
        // Timed waits that fired during the current idle run, per coroutine or (behaviour, method): a timer that keeps
        // coming back (a clock, a poll) is periodic and does not keep the player busy.
        internal static readonly Dictionary<object, int> timerFires = new Dictionary<object, int>();

        internal static IEnumerable<SceneData> Scenes => scenes.Concat(new[] { dontDestroy });

        internal static SceneData ActiveScene
        {
            get
            {
                if (active == null)
                {
                    active = new SceneData("Untitled");
                    scenes.Add(active);
                }
                return active;
            }
        }

        internal static void Reset()
        {
            scenes.Clear();
            active = null;
            dontDestroy = new SceneData("DontDestroyOnLoad");
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            operations.Clear();
            timerFires.Clear();
        }

        // ---- messages, found by name at any access level, cached per type ----

        static MethodInfo[] Lookup(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo[] found)) return found;
            MethodInfo none = null, one = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && none == null) none = m;
                    if (n == 1 && one == null) one = m;
                }
            }
            return messages[(type, name)] = new[] { none, one };
        }

        // Calls the message; false when the target has no method of that name. Exceptions are logged, as Unity does.
        internal static bool Call(object target, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo[] m = Lookup(target.GetType(), name);
            MethodInfo method = hasArg && m[1] != null && (arg != null || m[0] == null) ? m[1] : m[0];
            if (method == null) return false;
            try
            {
                object r = method.Invoke(target, method.GetParameters().Length == 1 ? new[] { arg } : null);
                // Here any message that returns an IEnumerator is started as a coroutine on its
                // behaviour, Update and Awake included. Unity does this for Start and some
                // callbacks, but logs an error for an Update or Awake written as a coroutine.
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        internal static Type FindBehaviourType(string name)
        {
            if (behaviourTypes.TryGetValue(name, out Type found)) return found;
            if (!referencesLoaded)
            {
                referencesLoaded = true;
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().ToArray())
                {
                    foreach (AssemblyName r in a.GetReferencedAssemblies())
                    {
                        if (r.Name.StartsWith("System") || r.Name.StartsWith("Microsoft") || r.Name.StartsWith("xunit")) continue;
                        try { Assembly.Load(r); } catch (Exception) { }
                    }
                }
            }
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a == typeof(Object).Assembly))
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                found = types.FirstOrDefault(t => t != null && t.Name == name && !t.IsAbstract && !t.IsGenericTypeDefinition && t.IsSubclassOf(typeof(MonoBehaviour)));
                if (found != null) break;
            }
            return behaviourTypes[name] = found;
        }

        // ---- activation ----

        static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++) list.AddRange(list[i].m_transform.m_children.Select(c => c.gameObject));
            return list;
        }

        // Applies a change to go's place or activity, then raises Awake/OnEnable/OnDisable where liveness changed.
        internal static void Change(GameObject go, Action change)
        {
            var before = new HashSet<GameObject>(Subtree(go).Where(g => g.Live));
            change();
            foreach (GameObject g in Subtree(go))
            {
                bool now = g.Live;
                if (now && !before.Contains(g)) foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) Activate(mb);
                else if (!now && before.Contains(g)) Deactivate(g);
            }
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.m_go.Live) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                behaviours.Add(mb);
                Call(mb, "Awake");
            }
            if (mb.m_enabled && !mb.enabledCalled && !mb.destroyed && mb.m_go.Live)
            {
                mb.enabledCalled = true;
                Call(mb, "OnEnable");
            }
        }

        static void Deactivate(GameObject g)
        {
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
            {
                StopCoroutines(c => c.owner == mb);
                Disable(mb);
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enabledCalled) return;
            mb.enabledCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void SetEnabled(MonoBehaviour mb, bool value)
        {
            if (value) Activate(mb);
            else Disable(mb);
        }

        // Puts a new (cloned) hierarchy under parent, or at the root of the active scene, then wakes it.
        internal static void Place(GameObject root, Transform parent, Action position)
        {
            Change(root, () =>
            {
                if (parent != null)
                {
                    root.m_transform.m_parent = parent;
                    parent.m_children.Add(root.m_transform);
                }
                else
                {
                    root.m_scene = ActiveScene;
                    root.m_scene.roots.Add(root);
                }
                position();
            });
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            // When the object is not a root, this stub quietly moves the root it sits under. Unity
            // logs a warning that DontDestroyOnLoad works only for root objects.
            GameObject go = (target as GameObject ?? (target as Component)?.gameObject)?.transform.root.gameObject;
            if (go == null || go.m_scene == null || go.m_scene == dontDestroy) return;
            go.m_scene.roots.Remove(go);
            go.m_scene = dontDestroy;
            dontDestroy.roots.Add(go);
        }

        // ---- destruction ----

        internal static void Destroy(Object obj, float t)
        {
            if (obj != null) pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void ProcessDestroys()
        {
            foreach (var p in pendingDestroy.Where(p => p.Value <= Time.time).ToList())
            {
                pendingDestroy.Remove(p);
                DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                List<GameObject> all = Subtree(go);
                foreach (GameObject g in all) if (g.Live) Deactivate(g);
                foreach (GameObject g in all)
                {
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) if (mb.awoken) Call(mb, "OnDestroy");
                }
                if (go.m_transform.m_parent != null) go.m_transform.m_parent.m_children.Remove(go.m_transform);
                else go.m_scene?.roots.Remove(go);
                foreach (GameObject g in all)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) Forget(c);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.m_go.components.Remove(c);
                Forget(c);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                StopCoroutines(co => co.owner == mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.destroyed || !owner.m_go.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines.Where(c => which(c)).ToList()) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0)
                {
                    Finish(co);
                    return;
                }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object y = top.Current;
                co.frame = Time.frameCount;
                if (y is IEnumerator ie && !(y is CustomYieldInstruction))
                {
                    co.stack.Push(ie);
                    continue;
                }
                co.wait = y;
                if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || co.frame >= Time.frameCount) return false;
            switch (w)
            {
                case WaitForSeconds _: return Time.time >= co.until;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case Coroutine c: return c.done;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }

        internal static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.m_go.Live)
                {
                    Finish(co);
                    continue;
                }
                bool ready;
                try { ready = Ready(co, endOfFrame); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    continue;
                }
                if (ready)
                {
                    if (co.wait is WaitForSeconds) Fired(co);
                    co.wait = null;
                    Advance(co);
                }
            }
        }

        internal static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.time > Time.time || !invokes.Contains(inv)) continue;
                if (inv.rate > 0) inv.time += Math.Max(inv.rate, 0.001f);
                else invokes.Remove(inv);
                Fired((inv.owner, inv.method));
                if (!inv.owner.destroyed) Call(inv.owner, inv.method);
            }
        }

        static void Fired(object key) => timerFires[key] = timerFires.TryGetValue(key, out int n) ? n + 1 : 1;
        static bool Periodic(object key) => timerFires.TryGetValue(key, out int n) && n >= 3;

        // True while a one-off coroutine wait or Invoke is due within `horizon` seconds of game time, or a behaviour
        // made this frame has yet to Start.
        internal static bool TimersPending(float horizon) =>
            behaviours.Any(b => !b.started && b.enabledCalled && !b.destroyed && b.m_go.Live)
            || invokes.Any(i => i.rate <= 0 && i.time - Time.time < horizon && !Periodic((i.owner, i.method)))
            || coroutines.Any(c => c.wait is WaitForSeconds && c.until - Time.time < horizon && !Periodic(c))
            || pendingDestroy.Any(p => p.Value - Time.time < horizon) || operations.Any(o => o.allowSceneActivation);

        // ---- the per-frame phases ----

        internal static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                var pending = behaviours.Where(b => !b.started && b.enabledCalled && !b.destroyed && b.m_go.Live).ToList();
                if (pending.Count == 0) return;
                foreach (MonoBehaviour b in pending)
                {
                    if (b.started || !b.enabledCalled || b.destroyed) continue;
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        internal static void RunMessage(string name)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && b.enabledCalled && !b.destroyed) Call(b, name);
            }
        }

        // ---- scenes ----

        internal static void RunOperations()
        {
            foreach (AsyncOperation op in operations.ToArray())
            {
                if (!op.allowSceneActivation)
                {
                    op.progress = 0.9f;
                    continue;
                }
                operations.Remove(op);
                op.action?.Invoke();
                op.progress = 1;
                op.isDone = true;
                try { op.Complete(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        /// <summary>
        /// This stub loads the scene at once. With single, the roots of every scene except
        /// DontDestroyOnLoad are destroyed straight away, and the new scene's only root is a
        /// placeholder object built from the MonoBehaviour named like the scene. Unity's LoadScene
        /// instead reads the scene's saved contents and finishes the load in the next frame.
        /// </summary>
        internal static void LoadScene(string name, bool single)
        {
            if (single)
            {
                foreach (SceneData s in scenes.ToArray()) foreach (GameObject root in s.roots.ToArray()) DestroyNow(root);
                scenes.Clear();
                active = null;
            }
            var scene = new SceneData(name);
            scenes.Add(scene);
            if (active == null) active = scene;
            // A scene name with no such behaviour only logs a warning, and the scene still gets
            // one blank root. Unity logs an error for a scene it cannot find and loads nothing.
            if (FindBehaviourType(name) == null) Debug.LogWarning("Scene " + name + ": no MonoBehaviour named " + name);
            // Built like a placeholder prefab (its serialized fields filled with blank objects), then woken in the scene.
            GameObject go = Placeholder.Build(name);
            Change(go, () =>
            {
                go.m_scene = scene;
                scene.roots.Add(go);
            });
        }

        internal static void UnloadScene(string name)
        {
            SceneData scene = scenes.FirstOrDefault(s => s.name == name);
            if (scene == null) return;
            foreach (GameObject root in scene.roots.ToArray()) DestroyNow(root);
            scenes.Remove(scene);
            if (active == scene) active = scenes.FirstOrDefault();
        }
    }
}
