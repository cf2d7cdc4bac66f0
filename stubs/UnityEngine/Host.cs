// Stand-in for UnityEngine (the Unity engine): the player loop (Host), time, input, scenes, coroutines, logging.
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
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static int FrameCount { get; private set; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static double clock, realClock;
        static double fixedAccumulator;
        static bool building;
        static GameObject hovered;
        internal static int activeScene;
        internal static int? pendingScene;
        internal static AsyncOperation pendingAsync;

        public static GameObject Prefab(string name) => new GameObject(name) { isPrefab = true };

        public static IEnumerable<T> All<T>() where T : Component
            => objects.ToArray().Where(o => o.InScene).SelectMany(o => o.components.ToArray()).OfType<T>().Where(c => !c.destroyed);

        public static void Broadcast(string method, object value = null)
        {
            foreach (var o in objects.ToArray())
                if (o.InScene) o.SendMessage(method, value);
        }

        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (int i = (int)Math.Ceiling(seconds / dt - 1e-4); i > 0; i--) Frame(dt);
        }

        public static void Frame(float dt = 1f / 60f)
        {
            FrameCount++;
            Time.unscaledDeltaTime = dt;
            // deltaTime is not clamped here, so a large dt runs as many fixed steps as fit,
            // whereas Unity caps a frame's time at Time.maximumDeltaTime.
            Time.deltaTime = dt * Time.timeScale;
            realClock += dt;
            clock += Time.deltaTime;
            Input.HostFrame();
            InControl.InputManager.HostFrame();
            AwakePending();
            fixedAccumulator += Time.deltaTime;
            while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                float frameDelta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                StartPending();
                foreach (var b in Running()) Invoke(b, "FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.deltaTime = frameDelta;
                DestroyDue();
            }
            StartPending();
            MouseOver();
            foreach (var b in Running()) Invoke(b, "Update");
            RunCoroutines(false);
            Animator.HostFrame();
            Camera.HostRender();
            RunCoroutines(true);
            DestroyDue();
            LoadPendingScene();
        }

        public static void Reset()
        {
            foreach (var o in objects.ToArray()) Erase(o);
            coroutines.Clear();
            destroys.Clear();
            Scenes.Clear();
            clock = realClock = fixedAccumulator = 0;
            FrameCount = activeScene = 0;
            pendingScene = null;
            pendingAsync = null;
            hovered = null;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            Time.deltaTime = Time.unscaledDeltaTime = 0;
            Input.HostReset();
            Physics.HostReset();
            InControl.InputManager.HostReset();
            PhotonNetwork.HostReset();
            XInputDotNetPure.Imports.HostReset();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
            => objects.ToArray().Where(o => o.InScene && o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray());

        static IEnumerable<MonoBehaviour> Running()
            => Behaviours().Where(b => b.started).ToArray().Where(b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy);

        static void AwakePending()
        {
            foreach (var o in objects.ToArray()) Activate(o, false);
        }

        static void StartPending()
        {
            foreach (var b in Behaviours().Where(b => b.awoken && b.enabled && !b.started).ToArray())
            {
                if (b.destroyed || b.started) continue;
                b.started = true;
                Invoke(b, "Start");
            }
        }

        internal static void Activate(GameObject go, bool children = true)
        {
            if (building || !go.InScene || !go.activeInHierarchy) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.destroyed) continue;
                if (!b.awoken)
                {
                    b.awoken = true;
                    Invoke(b, "Awake");
                }
                if (b.enabled && !b.onEnabled && go.activeInHierarchy)
                {
                    b.onEnabled = true;
                    Invoke(b, "OnEnable");
                }
            }
            if (children)
                foreach (var child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                StopCoroutines(b);
                if (!b.onEnabled) continue;
                b.onEnabled = false;
                Invoke(b, "OnDisable");
            }
            foreach (var child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void ActivityChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy && go.InScene;
            if (now && !wasActive) Activate(go);
            else if (!now && wasActive) Deactivate(go);
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (!b.awoken || !b.gameObject.activeInHierarchy || !b.gameObject.InScene) return;
            if (b.enabled && !b.onEnabled)
            {
                b.onEnabled = true;
                Invoke(b, "OnEnable");
            }
            else if (!b.enabled && b.onEnabled)
            {
                b.onEnabled = false;
                Invoke(b, "OnDisable");
            }
        }

        internal static bool Invoke(object target, string method, params object[] args)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, method), out var m))
            {
                for (var t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method);
                methods[(type, method)] = m;
            }
            if (m == null) return false;
            int count = m.GetParameters().Length;
            var passed = new object[count];
            for (int i = 0; i < count && args != null && i < args.Length; i++) passed[i] = args[i];
            try
            {
                if (m.Invoke(target, passed) is IEnumerator routine && target is MonoBehaviour owner)
                    owner.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        static void MouseOver()
        {
            var cam = Camera.main;
            GameObject now = null;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
                now = hit.collider.gameObject;
            if (now == hovered) return;
            if (hovered != null) hovered.SendMessage("OnMouseExit");
            hovered = now;
            if (now != null) now.SendMessage("OnMouseEnter");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            Advance(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner)) c.done = true;
        }

        static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                var top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator inner)
                {
                    c.stack.Push(inner);
                    continue;
                }
                c.wait = top.Current;
                c.frame = FrameCount;
                if (c.wait is WaitForSeconds w) c.until = clock + w.seconds;
                if (c.wait is WaitForSecondsRealtime r) c.until = realClock + r.seconds;
                return;
            }
            c.done = true;
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || FrameCount <= c.frame) return false;
            if (c.wait is WaitForSeconds) return clock >= c.until - 1e-6;
            if (c.wait is WaitForSecondsRealtime) return realClock >= c.until - 1e-6;
            if (c.wait is Coroutine other) return other.done;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (Ready(c, endOfFrame)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj != null) destroys.Add((obj, t > 0 ? clock + t : double.NegativeInfinity));
        }

        static void DestroyDue()
        {
            var due = destroys.Where(d => d.due <= clock + 1e-6).ToList();
            destroys.RemoveAll(d => d.due <= clock + 1e-6);
            foreach (var d in due) DestroyNow(d.obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && go.InScene) Deactivate(go);
                go.transform.parent?.children.Remove(go.transform);
                Erase(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b) StopCoroutines(b);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void Erase(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) Erase(child.gameObject);
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            objects.Remove(go);
        }

        static void LoadPendingScene()
        {
            var op = pendingAsync;
            if (op != null)
            {
                // Progress rises by a fixed 0.3 per frame up to 0.9 whatever the scene holds, so
                // with activation allowed an async load finishes on the fourth frame; in Unity
                // progress follows actual loading.
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
                else if (op.allowSceneActivation && pendingScene == null) pendingScene = op.scene;
            }
            if (pendingScene == null) return;
            int index = pendingScene.Value;
            pendingScene = null;
            foreach (var o in objects.Where(o => o.InScene && o.transform.parent == null).ToArray()) DestroyNow(o);
            coroutines.RemoveAll(c => c.owner == null);
            activeScene = index;
            if (op != null && op.scene == index)
            {
                op.progress = 1;
                op.isDone = true;
                pendingAsync = null;
            }
            if (Scenes.TryGetValue(index, out var build))
            {
                building = true;
                try
                {
                    build();
                }
                finally
                {
                    building = false;
                }
            }
            AwakePending();
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal double until;
        internal bool done;
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// This is always the frame clock, also inside FixedUpdate, whereas Unity returns
        /// Time.fixedTime when time is read from FixedUpdate.
        /// </summary>
        public static float time => (float)Host.clock;
        public static float realtimeSinceStartup => (float)Host.realClock;
    }

    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32,
        A = 97, D = 100, E = 101, Q = 113, S = 115, W = 119,
        F12 = 293, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        static readonly HashSet<object> held = new HashSet<object>(), now = new HashSet<object>(), before = new HashSet<object>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        public static void SetKey(KeyCode key, bool down) => Set(key, down);
        public static void SetMouseButton(int button, bool down) => Set(KeyCode.Mouse0 + button, down);
        public static void SetButton(string buttonName, bool down) => Set(buttonName, down);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        static void Set(object input, bool down)
        {
            if (down) held.Add(input);
            else held.Remove(input);
        }

        internal static void HostFrame()
        {
            before.Clear();
            before.UnionWith(now);
            now.Clear();
            now.UnionWith(held);
        }

        internal static void HostReset()
        {
            held.Clear();
            now.Clear();
            before.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }

        static bool Down(object input) => now.Contains(input) && !before.Contains(input);
        static bool Up(object input) => !now.Contains(input) && before.Contains(input);

        public static bool GetKey(KeyCode key) => now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Down(key);
        public static bool GetMouseButton(int button) => now.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => Down(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => Up(KeyCode.Mouse0 + button);
        /// <summary>
        /// An unknown button name just reads as not held here; Unity throws an ArgumentException
        /// for a button not set up in the Input Manager.
        /// </summary>
        public static bool GetButton(string buttonName) => now.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => Down(buttonName);
        /// <summary>
        /// Returns the last value given to SetAxis, with no smoothing or sensitivity, and 0 for an
        /// unknown axis, which Unity rejects with an ArgumentException.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static bool anyKeyDown => now.Any(Down);
    }

    public class AsyncOperation
    {
        internal int scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Warnings go to standard output like ordinary messages, with no separate warning level as
        /// in Unity's console.
        /// </summary>
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                // Unity gives a fixed per-platform folder; here the folder comes from an
                // environment variable or the system temp directory and is created on each read.
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Path.GetTempPath(), "unity-persistent-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Host.activeScene };
        public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
            => Host.pendingAsync = new AsyncOperation { scene = sceneBuildIndex };
    }
}
