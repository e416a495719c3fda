// The host's part of the engine, which Unity's player would do: the scene's objects, the frame loop, scenes and test isolation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static string pendingLevel;
        static AsyncOperation pendingLoad;
        static List<Component> waking;
        static float fixedTime;
        internal static string loadedLevel = "";

        class Invocation { public MonoBehaviour owner; public string method; public float at; }

        /// <summary>Set by Application.Quit: the host ends its run.</summary>
        public static bool Quitting;

        /// <summary>Seconds of simulated time per frame.</summary>
        public static float FrameTime = 1 / 30f;

        /// <summary>Ends every object at once, sets the clock back to 0 and the random numbers to their first, forgets the billing plug-in's listeners, loaded resources and pressed keys and gives PlayerPrefs a fresh empty data folder.</summary>
        public static void Reset()
        {
            Random.Restart();
            global::AndroidInAppPurchaseManager.Restart();
            foreach (var go in scene.ToArray()) DestroyNow(go);
            scene.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear();
            pendingLevel = null; pendingLoad = null; loadedLevel = ""; fixedTime = 0; waking = null; Quitting = false;
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0;
            Time.frameCount = 0; Time.timeScale = 1f;
            string old = Application.persistentDataPathOverride;
            if (old != null && Directory.Exists(old)) Directory.Delete(old, true);
            string dir = Path.Combine(Path.GetTempPath(), "game-data-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Application.persistentDataPathOverride = dir;
            PlayerPrefs.Forget();
            Resources.Forget();
            Input.Forget();
            GUI.Forget();
        }

        /// <summary>The builder of a scene's root objects; as in a loaded scene, their Awake and OnEnable run once it has built them all.</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>One frame: Start, FixedUpdate steps, Update, coroutines, Invokes, LateUpdate, OnGUI, end of frame, destroys, level load.
        /// While a WWW request is in flight the frame first waits up to 2 s of real time for it, so a
        /// local server's answer comes within a frame however busy the machine is.</summary>
        public static void Frame()
        {
            WWW.WaitForAll(2000);
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            // Grows by FrameTime each frame, not by the wall clock as in Unity.
            Time.realtimeSinceStartup += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;

            var behaviours = Running();
            foreach (var b in behaviours)
                if (!b.started && Runs(b)) { b.started = true; Call(b, "Start"); }
            float frameDelta = Time.deltaTime;
            Time.deltaTime = Time.fixedDeltaTime;
            // Runs every step owed, with no cap; Unity limits a frame's catch-up by
            // Time.maximumDeltaTime.
            for (; fixedTime + Time.fixedDeltaTime <= Time.time; fixedTime += Time.fixedDeltaTime)
            {
                foreach (var b in behaviours) if (Runs(b)) Call(b, "FixedUpdate");
                Physics.Step();
            }
            Time.deltaTime = frameDelta;
            foreach (var b in behaviours) if (Runs(b)) Call(b, "Update");
            StepCoroutines(false);
            foreach (var inv in invokes.ToArray())
            {
                if (inv.at > Time.time || !invokes.Remove(inv)) continue;
                if (inv.owner) Invoke(inv.owner, inv.method, null);
            }
            foreach (var b in behaviours) if (Runs(b)) Call(b, "LateUpdate");
            GUI.Pass(() => { foreach (var b in behaviours) if (Runs(b)) Call(b, "OnGUI"); });
            StepCoroutines(true);
            foreach (var d in doomed.ToArray())
                if (d.Value <= Time.time) { doomed.Remove(d); DestroyNow(d.Key); }
            if (pendingLevel != null) LoadPending();
        }

        /// <summary>Frames until that much simulated time passed (unscaled: a paused game still runs frames).</summary>
        public static void Run(float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds;
            while (Time.realtimeSinceStartup < end - 1e-6f) Frame();
        }

        /// <summary>Frames until done() or maxSeconds of simulated time; returns done().</summary>
        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            float end = Time.realtimeSinceStartup + maxSeconds;
            while (!done() && Time.realtimeSinceStartup < end - 1e-6f) Frame();
            return done();
        }

        // ---- objects

        internal static void Register(GameObject go) { scene.Add(go); }
        internal static void Unregister(GameObject go) { scene.Remove(go); }
        internal static IEnumerable<GameObject> Live() { return scene.Where(go => !go.destroyed).ToArray(); }

        static List<Behaviour> Running()
        {
            var list = new List<Behaviour>();
            foreach (var go in Live())
                if (go.activeInHierarchy) list.AddRange(go.components.OfType<Behaviour>());
            return list;
        }
        static bool Runs(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        // the object came alive or was activated: Awake once, then OnEnable
        internal static void Wake(Component c)
        {
            if (waking != null) { waking.Add(c); return; }
            if (!(c is Behaviour b) || b.destroyed || !b.gameObject.inScene) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Call(b, "OnEnable");
        }
        // the object was deactivated: OnDisable, and its coroutines end
        internal static void Sleep(Component c)
        {
            if (!(c is Behaviour b) || !b.awoken || !b.gameObject.inScene) return;
            if (b.enabled) Call(b, "OnDisable");
            if (b is MonoBehaviour mb) StopCoroutines(mb, r => true);
        }

        internal static void ScheduleDestroy(Object obj, float at) { doomed.Add(new KeyValuePair<Object, float>(obj, at)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                bool wasActive = go.activeInHierarchy;
                foreach (var c in go.components.ToArray())
                {
                    if (wasActive) Sleep(c);
                    End(c);
                }
                go.destroyed = true;
                var parent = go.transform.parentRef;
                if (parent != null) parent.children.Remove(go.transform);
                scene.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                if (c.gameObject.activeInHierarchy) Sleep(c);
                End(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void End(Component c)
        {
            if (c is Behaviour b && b.awoken && !b.destroyed) Call(b, "OnDestroy");
            if (c is MonoBehaviour mb) { StopCoroutines(mb, r => true); invokes.RemoveAll(i => i.owner == mb); }
            c.destroyed = true;
        }

        // ---- scenes

        internal static AsyncOperation LoadLevel(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Level '" + name + "' has no scene builder registered.");
            pendingLevel = name;
            return pendingLoad = new AsyncOperation();
        }
        static void LoadPending()
        {
            string name = pendingLevel; var op = pendingLoad;
            pendingLevel = null; pendingLoad = null;
            foreach (var go in Live()) if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            loadedLevel = name;
            waking = new List<Component>();
            try { scenes[name](); }
            finally
            {
                var built = waking;
                waking = null;
                foreach (var c in built.Distinct()) if (c.gameObject.activeInHierarchy) Wake(c);
            }
            op.isDone = true;
        }

        // ---- messages

        static MethodInfo Find(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[key] = m;
        }

        // calls the named method with no argument or with value; starts it as a coroutine when it returns IEnumerator
        internal static bool Call(Behaviour b, string name, object value = null)
        {
            var m = Find(b.GetType(), name, 0);
            object[] args = null;
            if (m == null)
            {
                m = Find(b.GetType(), name, 1);
                if (m == null) return false;
                args = new[] { value };
            }
            object result;
            try { result = m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
            catch (ArgumentException) { Debug.LogError(b.GetType().Name + "." + name + " has wrong parameters for " + value); return true; }
            if (result is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine, name);
            return true;
        }
        internal static object Invoke(MonoBehaviour b, string name, object value)
        {
            var m = Find(b.GetType(), name, 0) ?? Find(b.GetType(), name, 1);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called."); return null; }
            try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }
        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (var c in go.components.OfType<MonoBehaviour>().ToArray())
                if (!c.destroyed) received |= Call(c, name, value);
            return received;
        }

        // ---- invokes

        internal static void AddInvoke(MonoBehaviour b, string method, float delay)
        {
            invokes.Add(new Invocation { owner = b, method = method, at = Time.time + delay });
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName = null)
        {
            var co = new Coroutine(owner, routine, methodName);
            if (!owner.gameObject.activeInHierarchy)
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
            if (routine == null || !owner.gameObject.activeInHierarchy) { co.done = true; return co; }
            coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines.Where(c => c.owner == owner && which(c)).ToArray()) { co.done = true; coroutines.Remove(co); }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
                if (!co.done && (co.waitFor is WaitForEndOfFrame) == endOfFrame && (endOfFrame || co.frame != Time.frameCount) && Ready(co)) Step(co);
        }
        static bool Ready(Coroutine co)
        {
            switch (co.waitFor)
            {
                case WaitForSeconds _: return Time.time >= co.resumeAt - 1e-5f;
                case Coroutine inner: return inner.done;
                case AsyncOperation op: return op.isDone;
                case WWW www: return www.isDone;
                default: return true;
            }
        }
        // runs the coroutine until its next yield
        static void Step(Coroutine co)
        {
            co.frame = Time.frameCount;
            while (true)
            {
                if (!co.owner || co.stack.Count == 0) { Finish(co); return; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                // a coroutine that throws ends, and whoever waits on it is never resumed
                catch (Exception e) { Debug.LogException(e); coroutines.Remove(co); return; }
                if (co.done) return;
                if (!more) { co.stack.Pop(); co.waitFor = null; continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = y;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }
        static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }
    }
}
