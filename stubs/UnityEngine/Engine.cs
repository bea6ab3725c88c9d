// Stand-in for Unity's player loop: the Engine plumbing class (frame loop, scenes, typed commands, screen
// listing), coroutines, Invoke timers, end-of-frame Destroy, trigger contacts, and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        const float FixedStep = 0.02f;
        public static event Action FrameUpdate;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Collider> colliders = new List<Collider>();
        static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly List<GameObject> deferred = new List<GameObject>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static string pendingScene;
        // Between the typed pause and resume the app is in the background, where no frames run.
        static bool background;
        static double fixedTime;
        static int frame, deferDepth;
        internal static int Frame => frame;
        internal static bool buildingTemplate;

        // What the game's code threw in messages, clicks, coroutines and frame calls: logged and carried on
        // past, as Unity does, and kept here until the next Reset.
        public static readonly List<Exception> Errors = new List<Exception>();
        static void Caught(Exception e) { Errors.Add(e); Debug.LogError(e); }

        class Timer { public MonoBehaviour mb; public string name; public double at; public float repeat; }

        static string dataDir, resourcesDir;
        public static string DataDir
        {
            get
            {
                if (dataDir == null)
                {
                    var env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    dataDir = string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "userdata") : env;
                }
                return dataDir;
            }
            set { dataDir = value; PlayerPrefs.Forget(); }
        }
        public static string ResourcesDir
        {
            get => resourcesDir ??= Path.Combine(AppContext.BaseDirectory, "Resources");
            set => resourcesDir = value;
        }

        // ---------- scenes ----------
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parentT == null && !go.keep) DestroyObject(go);
            BeginDefer();
            try { build(); }
            finally { EndDefer(); }
        }

        internal static void QueueScene(string name)
        {
            if (scenes.ContainsKey(name)) pendingScene = name;
            else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
        }

        // ---------- the frame ----------
        public static void Step()
        {
            frame++;
            // Each Step moves game time on by exactly 0.02 s times Time.timeScale, while Unity's
            // Time.deltaTime follows the wall clock between frames. So at timeScale 1 every Step
            // runs one FixedUpdate, at 2 it runs two, and at 0.5 it runs one every other Step
            // (0.01 + 0.01 reaches the 0.02 mark).
            float dt = FixedStep * Time.timeScale;
            Time.now += dt;
            Time.deltaTime = dt;
            StartNew();
            while (fixedTime + FixedStep <= Time.now + 1e-6)
            {
                fixedTime += FixedStep;
                Time.deltaTime = FixedStep;
                Broadcast("FixedUpdate");
                Contacts();
            }
            Time.deltaTime = dt;
            Broadcast("Update");
            RunCoroutines();
            RunTimers();
            if (FrameUpdate != null)
                foreach (Action a in FrameUpdate.GetInvocationList())
                {
                    try { a(); }
                    catch (Exception e) { Caught(e); }
                }
            Broadcast("LateUpdate");
            foreach (var d in destroys.ToArray())
                if (d.at <= Time.now + 1e-6) { destroys.Remove(d); DestroyNow(d.obj); }
            if (pendingScene != null)
            {
                var s = pendingScene;
                pendingScene = null;
                LoadScene(s);
            }
        }

        // Start of the objects enabled since the last frame: before that frame, or before an input that reaches them.
        static void StartNew()
        {
            for (int i = 0; i < toStart.Count; i++)
            {
                var mb = toStart[i];
                if (!mb.started && mb.onEnabled && !mb.destroyed) { mb.started = true; Send(mb, "Start"); }
            }
            toStart.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FixedStep); i > 0; i--) Step();
        }

        public static bool RunUntil(Func<bool> cond, float maxSeconds)
        {
            for (int i = (int)Math.Round(maxSeconds / FixedStep); i > 0; i--)
            {
                if (cond()) return true;
                Step();
            }
            return cond();
        }

        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); colliders.Clear(); toStart.Clear(); coroutines.Clear();
            timers.Clear(); destroys.Clear(); touching.Clear(); deferred.Clear(); Errors.Clear();
            deferDepth = 0; frame = 0; fixedTime = 0; pendingScene = null; background = false; FrameUpdate = null;
            Time.now = 0; Time.deltaTime = 0; Time.timeScale = 1f;
            Resources.Forget();
            PlayerPrefs.Forget();
        }

        // ---------- object bookkeeping ----------
        internal static void Register(GameObject go)
        {
            if (go.template) return;
            objects.Add(go);
            if (deferDepth > 0) deferred.Add(go);
        }

        internal static void Added(Component c)
        {
            var go = c.go;
            if (go.template) return;
            if (c is Collider col) colliders.Add(col);
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (deferDepth > 0) { if (!deferred.Contains(go)) deferred.Add(go); }
                else if (go.activeInHierarchy) Wake(mb);
            }
        }

        internal static void BeginDefer() => deferDepth++;
        internal static void EndDefer()
        {
            if (--deferDepth > 0) return;
            var list = deferred.ToArray();
            deferred.Clear();
            foreach (var go in list)
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && go.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Prefabs.FillSerialized(mb);
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnabled && !mb.destroyed && mb.go.activeInHierarchy)
            {
                mb.onEnabled = true;
                Send(mb, "OnEnable");
                if (!mb.started) toStart.Add(mb);
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now || go.template || deferDepth > 0) return;
            if (now) WakeTree(go);
            else DisableTree(go);
        }

        static void WakeTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && go.activeInHierarchy) Wake(mb);
            foreach (var child in go.transform.children.ToArray())
                if (child.go.activeFlag && go.activeInHierarchy) WakeTree(child.go);
        }

        static void DisableTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb) Disable(mb);
            foreach (var child in go.transform.children.ToArray())
                if (child.go.activeFlag) DisableTree(child.go);
        }

        static void Disable(MonoBehaviour mb)
        {
            coroutines.ForEach(co => { if (co.owner == mb) co.done = true; });
            if (!mb.onEnabled) return;
            mb.onEnabled = false;
            Send(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.awoken || mb.destroyed || !mb.go.activeInHierarchy) return;
            if (mb.enabled) Wake(mb);
            else if (mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
        }

        internal static bool IsEngineType(Type t) =>
            typeof(Component).IsAssignableFrom(t) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour)
            && (t.Assembly == typeof(Engine).Assembly || t.Assembly.GetName().Name == "TMPro");

        internal static Type Concrete(Type t)
        {
            if (!t.IsAbstract) return t;
            foreach (var s in t.Assembly.GetTypes())
                if (!s.IsAbstract && t.IsAssignableFrom(s)) return s;
            return t;
        }

        // ---------- messages ----------
        static MethodInfo Method(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == argc) { m = mi; break; }
            return methods[(type, name, argc)] = m;
        }

        static bool Send(MonoBehaviour mb, string name, params object[] args)
        {
            var m = Method(mb.GetType(), name, args.Length);
            if (m == null) return false;
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Caught(e.InnerException); }
            return true;
        }

        static void Broadcast(string name, params object[] args)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.started && mb.onEnabled && !mb.destroyed) Send(mb, name, args);
        }

        // ---------- contacts ----------
        internal static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (var c in colliders)
                if (Live(c)) list.Add(c);
            return list;
        }

        /// <summary>
        /// Only OnTriggerEnter is sent, once, on the step where a pair starts to overlap. Unity
        /// also sends OnTriggerStay on each physics step while the overlap lasts and OnTriggerExit
        /// when it ends, and nothing here sends either.
        /// </summary>
        static void Contacts()
        {
            var live = LiveColliders();
            // Each collider's world shape once a step, with its bounds for a quick reject.
            var shapes = new (bool ok, Vector3 a, Vector3 b, float r, Vector3 lo, Vector3 hi)[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                bool ok = live[i].Shape(out var a, out var b, out var r);
                var ext = Vector3.one * Math.Max(r, 0);
                shapes[i] = (ok, a, b, r, r < 0 ? a : a - ext, r < 0 ? b : a + ext);
            }
            var now = new HashSet<(Collider, Collider)>();
            var enters = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                var x = shapes[i];
                if (!x.ok) continue;
                for (int j = i + 1; j < live.Count; j++)
                {
                    var y = shapes[j];
                    if (!y.ok || x.lo.x > y.hi.x || y.lo.x > x.hi.x || x.lo.y > y.hi.y || y.lo.y > x.hi.y || x.lo.z > y.hi.z || y.lo.z > x.hi.z) continue;
                    if (live[i].go == live[j].go || !Physics.Meet(x.a, x.b, x.r, y.a, y.b, y.r)) continue;
                    var key = (live[i], live[j]);
                    now.Add(key);
                    if (!touching.Contains(key)) enters.Add(key);
                }
            }
            touching = now;
            foreach (var (a, b) in enters)
            {
                // A collider that an earlier contact of this step took out of the scene gets no more callbacks.
                if (!Live(a) || !Live(b)) { touching.Remove((a, b)); continue; }
                SendTrigger(a.go, b);
                SendTrigger(b.go, a);
            }
        }

        static bool Live(Collider c) => c.enabled && !c.destroyed && c.go.activeInHierarchy;

        static void SendTrigger(GameObject go, Collider other)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnTriggerEnter", other);
        }

        // ---------- coroutines ----------
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (!mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (true)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Caught(e); co.done = true; return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                if (top.Current is IEnumerator inner) { co.stack.Push(inner); continue; }
                co.wait = top.Current;
                co.frame = frame;
                if (co.wait is WaitForSeconds w) co.until = Time.now + w.seconds;
                return;
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                bool ready = co.wait switch
                {
                    WaitForSeconds _ => Time.now + 1e-6 >= co.until,
                    AsyncOperation op => op.isDone,
                    Coroutine other => other.done,
                    _ => frame > co.frame,
                };
                if (ready) Advance(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        // ---------- Invoke ----------
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
        {
            timers.Add(new Timer { mb = mb, name = name, at = Time.now + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name) =>
            timers.RemoveAll(t => ReferenceEquals(t.mb, mb) && (name == null || t.name == name));
        internal static bool IsInvoking(MonoBehaviour mb, string name) =>
            timers.Exists(t => ReferenceEquals(t.mb, mb) && t.name == name);

        static void RunTimers()
        {
            foreach (var t in timers.ToArray())
            {
                if (!timers.Contains(t) || Time.now + 1e-6 < t.at) continue;
                if (t.mb.destroyed) { timers.Remove(t); continue; }
                if (t.repeat > 0) t.at += t.repeat;
                else timers.Remove(t);
                if (!Send(t.mb, t.name))
                    Debug.LogError("Trying to Invoke method: " + t.mb.GetType().Name + "." + t.name + " couldn't be called.");
            }
        }

        // ---------- Destroy ----------
        internal static void DestroyLater(Object obj, float t)
        {
            if (obj) destroys.Add((obj, Time.now + Math.Max(t, 0f)));
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go) DestroyObject(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                Forget(c);
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyObject(GameObject go)
        {
            if (go.activeInHierarchy) DisableTree(go);
            Kill(go);
            go.transform.Attach(null);
        }

        static void Kill(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
            foreach (var child in go.transform.children.ToArray()) Kill(child.go);
            foreach (var c in go.components) Forget(c);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) behaviours.Remove(mb);
            if (c is Collider col) colliders.Remove(col);
        }

        // ---------- input and screen ----------
        public static GameObject Find(string path)
        {
            var parts = path.Trim('/').Split('/');
            foreach (var go in objects.ToArray())
                if (go.transform.parentT == null && go.activeInHierarchy && go.name == parts[0])
                {
                    var found = Descend(go, parts, 1);
                    if (found != null) return found;
                }
            return null;
        }

        static GameObject Descend(GameObject go, string[] parts, int i)
        {
            if (i == parts.Length) return go;
            foreach (var child in go.transform.children.ToArray())
                if (child.go.activeInHierarchy && child.go.name == parts[i])
                {
                    var found = Descend(child.go, parts, i + 1);
                    if (found != null) return found;
                }
            return null;
        }

        public static bool Click(string path)
        {
            StartNew();
            var button = Find(path)?.Find(typeof(Button)) as Button;
            if (button == null || !button.enabled) return false;
            try { button.onClick.Invoke(); }
            catch (Exception e) { Caught(e); }
            return true;
        }

        // A finger drag by (dx, dy) screen pixels on the active object that takes drags: one drag event a frame.
        public static bool Drag(float dx, float dy)
        {
            StartNew();
            var target = behaviours.Find(mb => mb.onEnabled && mb is IDragHandler);
            if (target == null) return false;
            var start = new Vector2(Screen.width / 2f, Screen.height / 2f);
            var ev = new PointerEventData { position = start };
            Guard(() => (target as IBeginDragHandler)?.OnBeginDrag(ev));
            Step();
            for (int i = 1; i <= 15; i++)
            {
                float t = Math.Min(1f, i / 10f);
                ev.position = start + new Vector2(dx * t, dy * t);
                if (target.onEnabled) Guard(() => ((IDragHandler)target).OnDrag(ev));
                Step();
            }
            if (target.onEnabled) Guard(() => (target as IEndDragHandler)?.OnEndDrag(ev));
            return true;
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Caught(e); }
        }

        public static string ScreenText()
        {
            var sb = new StringBuilder();
            foreach (var go in objects.ToArray())
                if (go.transform.parentT == null && go.activeInHierarchy) Write(sb, go, 0);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, GameObject go, int depth)
        {
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (var c in go.components)
            {
                var label = c.Label;
                if (!string.IsNullOrEmpty(label)) sb.Append(" \"").Append(label.Replace("\n", "\\n")).Append('"');
                if (c is Button) sb.Append(" [button]");
                if (c is Image image && image.sprite != null) sb.Append(" [sprite ").Append(image.sprite.name).Append(']');
                if (c is RawImage raw && raw.texture != null) sb.Append(" [texture ").Append(raw.texture.name).Append(']');
                if (c is AudioSource audio && audio.isPlaying) sb.Append(" [playing]");
            }
            sb.Append('\n');
            foreach (var child in go.transform.children)
                if (child.go.activeFlag) Write(sb, child.go, depth + 1);
        }

        public static void RunCommands(TextReader input, TextWriter output)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                int sp = line.IndexOf(' ');
                string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
                var nums = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                try { Command(cmd, arg, nums, output); }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { output.WriteLine("bad command: " + line); }
                if (cmd == "quit") { output.Flush(); return; }
                output.Flush();
            }
        }

        static void Command(string cmd, string arg, string[] nums, TextWriter output)
        {
            switch (cmd)
            {
                case "":
                case "#":
                    break;
                case "wait":
                    if (!background) Run(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "click":
                    if (!Click(arg)) output.WriteLine("no active button at " + arg);
                    break;
                case "drag":
                    if (!Drag(float.Parse(nums[0], CultureInfo.InvariantCulture), float.Parse(nums[1], CultureInfo.InvariantCulture)))
                        output.WriteLine("nothing takes drags");
                    break;
                case "screen":
                    output.Write(ScreenText());
                    break;
                // The app going to the background and back, as the phone tells it.
                case "pause":
                case "resume":
                    background = cmd == "pause";
                    Broadcast("OnApplicationPause", background);
                    break;
                case "quit":
                    break;
                default:
                    if (!cmd.StartsWith("#")) output.WriteLine("unknown command: " + cmd + " " + arg);
                    break;
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.QueueScene(sceneName);
    }
}
