// Not a Unity API: the host's side of the engine stand-in. It runs frames (Start, Update,
// coroutines, LateUpdate, end-of-frame, destroys), sends the engine's messages by reflection,
// plays the physics engine's contact reports, and keeps Log: every request that leaves the game.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<string> Log = new List<string>();
        public static bool Quiet;
        public static event Action Resetting;   // other stand-ins drop their static state here

        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        internal static List<Component> startQueue = new List<Component>();
        internal static List<Coroutine> running = new List<Coroutine>();
        static bool inEof;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static void Record(string line)
        {
            Log.Add(line);
            if (!Quiet) Console.WriteLine("[host] " + line);
        }

        public static void Frame(float dt = 1 / 60f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            // The step is not capped here; Unity limits deltaTime to Time.maximumDeltaTime, so
            // Frame(1f) at timeScale 1 gives a deltaTime of 1 where Unity gives at most that cap.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += dt;
            Input.BeginFrame();
            RunStarts();
            // No FixedUpdate, physics step or OnGUI runs in a frame; contacts come only from
            // Collide.
            ForEachLive("Update");
            RunCoroutines(false);
            ForEachLive("LateUpdate");
            RunCoroutines(true);
            ProcessDestroys();
        }

        public static void Run(float seconds, float dt = 1 / 30f)
        {
            for (double t = 0; t < seconds - 1e-6; t += dt) Frame(dt);
        }

        public static void Click(Vector3 screenPos) { Input.Press(screenPos); }

        /// <summary>
        /// Sends the contact whether or not either object has a Rigidbody, and with a null collider
        /// for an object that has none; Unity reports contacts only between two colliders where at
        /// least one has a Rigidbody.
        /// </summary>
        public static void Collide(GameObject a, GameObject b)
        {
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            if ((ca is not null && ca.isTrigger) || (cb is not null && cb.isTrigger))
            {
                SendTo(a, "OnTriggerEnter", cb);
                SendTo(b, "OnTriggerEnter", ca);
            }
            else
            {
                SendTo(a, "OnCollisionEnter", new Collision(b));
                SendTo(b, "OnCollisionEnter", new Collision(a));
            }
        }
        static void SendTo(GameObject go, string name, object arg)
        {
            if (!go.Live) return;
            foreach (var c in go.components.ToArray()) if (!c.destroyed) Call(c, name, arg);
        }

        public static void Pause(bool paused) { SendMessageToAll("OnApplicationPause", paused); }
        /// <summary>
        /// Sends only OnApplicationQuit; on quitting Unity goes on to disable and destroy every
        /// object, which here stays in the scene.
        /// </summary>
        public static void Quit() { SendMessageToAll("OnApplicationQuit"); }

        public static void SendMessageToAll(string name, params object[] args)
        {
            foreach (var go in scene.ToArray())
                if (go.Live) foreach (var c in go.components.ToArray()) if (!c.destroyed) Call(c, name, args);
        }

        // Empties the scene silently (no OnDestroy), drops cached assets and prefs, time back to 0.
        public static void Reset()
        {
            foreach (var go in scene) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
            scene.Clear();
            destroyQueue.Clear();
            startQueue.Clear();
            running.Clear();
            Resources.Clear();
            Log.Clear();
            Time.Clear();
            Input.Clear();
            PlayerPrefs.Drop();
            Resetting?.Invoke();
        }

        // ---- scene membership and activity ----
        internal static void AddToScene(GameObject root)
        {
            Register(root);
            if (root.Live) ActivateTree(root);
        }
        static void Register(GameObject go)
        {
            go.inScene = true;
            scene.Add(go);
            foreach (var ch in go.transform.children) Register(ch.go);
        }

        internal static void ActivationChanged(GameObject go, bool on)
        {
            if (!go.inScene) return;
            if (on) ActivateTree(go); else DeactivateTree(go);
        }
        static void ActivateTree(GameObject go)
        {
            if (!go.Live) return;
            foreach (var c in go.components.ToArray()) if (!c.destroyed && go.Live) Activate(c);
            foreach (var ch in go.transform.children.ToArray()) ActivateTree(ch.go);
        }
        static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                Disable(c);
                if (c is MonoBehaviour m) StopCoroutines(m);
            }
            foreach (var ch in go.transform.children.ToArray()) DeactivateTree(ch.go);
        }
        internal static void Activate(Component c)
        {
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (c.destroyed || !c.go.Live || (c is Behaviour b && !b.enabled)) return;
            Enable(c);
        }
        internal static void Enable(Component c)
        {
            if (!c.enabledCalled) { c.enabledCalled = true; Call(c, "OnEnable"); }
            if (!c.started && !startQueue.Contains(c)) startQueue.Add(c);
        }
        internal static void Disable(Component c)
        {
            if (c.enabledCalled) { c.enabledCalled = false; Call(c, "OnDisable"); }
        }

        // ---- frame phases ----
        static void RunStarts()
        {
            while (true)
            {
                var batch = startQueue.FindAll(c => !c.destroyed && c.go.Live && !(c is Behaviour b && !b.enabled));
                if (batch.Count == 0) break;
                foreach (var c in batch)
                {
                    startQueue.Remove(c);
                    if (c.destroyed || !c.go.Live) continue;
                    c.started = true;
                    Call(c, "Start");
                }
            }
            startQueue.RemoveAll(c => c.destroyed);
        }

        static void ForEachLive(string name)
        {
            foreach (var go in scene.ToArray())
            {
                if (!go.Live) continue;
                foreach (var c in go.components.ToArray())
                    if (c.started && !c.destroyed && go.Live && !(c is Behaviour b && !b.enabled) && Find(c.GetType(), name, 0) is not null)
                        Call(c, name);
            }
        }

        static void ProcessDestroys()
        {
            while (true)
            {
                var due = destroyQueue.FindAll(d => d.due <= Time.time);
                if (due.Count == 0) break;
                destroyQueue.RemoveAll(d => d.due <= Time.time);
                foreach (var d in due) DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object o)
        {
            // Destroying a Transform is silently ignored here; Unity refuses it with an error in
            // the console.
            if (o is null || o.destroyed || o is Transform) return;
            if (o is GameObject go)
            {
                if (go.Live) DeactivateTree(go);
                SendDestroy(go);
                go.transform.parentT?.children.Remove(go.transform);
                MarkDestroyed(go);
                scene.RemoveAll(g => g.destroyed);
            }
            else if (o is Component c)
            {
                if (c.go.Live) Disable(c);
                if (c is MonoBehaviour m) StopCoroutines(m);
                if (c.awoken) Call(c, "OnDestroy");
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }
        static void SendDestroy(GameObject go)
        {
            foreach (var c in go.components.ToArray()) if (c.awoken && !c.destroyed) Call(c, "OnDestroy");
            foreach (var ch in go.transform.children.ToArray()) SendDestroy(ch.go);
        }
        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            go.inScene = false;
            foreach (var c in go.components) { c.destroyed = true; if (c is MonoBehaviour m) StopCoroutines(m); }
            foreach (var ch in go.transform.children) MarkDestroyed(ch.go);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine is null) return null;
            if (!owner.go.Live)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, method = method };
            co.stack.Push(routine);
            running.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour m)
        {
            foreach (var co in running) if (co.owner == (object)m) co.done = true;
        }

        static void Step(Coroutine co)
        {
            co.stepFrame = Time.frameCount;
            co.stepEof = inEof;
            co.wait = null;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); co.done = true; break; }
                if (co.done) break;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.done = true;
                    // a coroutine waiting on this one goes on at once, as in Unity
                    foreach (var other in running.ToArray()) if (other.wait == co && !other.done) Step(other);
                    return;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, bool eof)
        {
            if (co.wait is WaitForEndOfFrame) return eof && !(co.stepFrame == Time.frameCount && co.stepEof);
            if (eof || co.stepFrame == Time.frameCount) return false;
            if (co.wait is WaitForSeconds) return Time.time >= co.resumeAt;
            if (co.wait is Coroutine c) return c.done;
            // Any other yielded object that is not an IEnumerator resumes on the next frame; Unity
            // instead waits on, say, an AsyncOperation until it is done.
            return true;
        }

        static void RunCoroutines(bool eof)
        {
            inEof = eof;
            foreach (var co in running.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.Live) { co.done = true; continue; }
                if (Ready(co, eof)) Step(co);
            }
            running.RemoveAll(c => c.done);
            inEof = false;
        }

        // ---- messages by reflection (any visibility, the class and its bases) ----
        internal static MethodInfo Find(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out var found)) return found;
            MethodInfo exact = null, none = null;
            for (var t = type; t is not null && exact is null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == argc && exact is null) exact = m;
                    else if (n == 0 && none is null) none = m;
                }
            return methods[key] = exact ?? none;
        }

        internal static object Invoke(Component c, string name, object[] args, bool startRoutine)
        {
            var m = Find(c.GetType(), name, args.Length);
            if (m is null) return null;
            try
            {
                var r = m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
                if (startRoutine && r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, name);
                return r;
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            catch (ArgumentException e) { Report(e); }
            return null;
        }

        internal static void Call(Component c, string name) { Invoke(c, name, Array.Empty<object>(), true); }
        internal static void Call(Component c, string name, object arg) { Invoke(c, name, new[] { arg }, true); }
        internal static void Call(Component c, string name, object[] args) { Invoke(c, name, args, true); }

        // Like Unity's console: an exception in a script is printed and the frame goes on.
        internal static void Report(Exception e) { Console.Error.WriteLine(e); }
    }
}
