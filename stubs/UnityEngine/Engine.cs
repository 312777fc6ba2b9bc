// Stand-in for the engine's player loop, driven by the host: simulated frames of 1/60 s,
// scripts' messages found by name, coroutines and their waits, destroys, level loads
// through the scene builders the host registers, and the quit message.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1 / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pendingLevel;
        static double fixedTime;

        /// <summary>Where prints, logs and sounds go.</summary>
        public static TextWriter Out = Console.Out;
        /// <summary>How many exceptions the scripts threw; each is logged as the engine does.</summary>
        public static int Errors;

        public static void RegisterScene(string name, Action builder) => scenes[name] = builder;

        /// <summary>A clean start: no objects, time at zero, preferences read again from their file.</summary>
        public static void Restart()
        {
            objects.Clear(); pendingDestroy.Clear(); coroutines.Clear();
            pendingLevel = null; fixedTime = 0; Errors = 0;
            Time.Reset(); Input.Reset(); Physics.Reset();
            PreviewLabs.PlayerPrefs.Forget();
        }

        /// <summary>Keeps an object out of the scene: a template its clones come from.</summary>
        public static GameObject Template(GameObject go)
        {
            foreach (GameObject o in go.Tree()) o.template = true;
            return go;
        }

        public static IEnumerable<GameObject> SceneObjects => objects.Where(o => o.InScene).ToList();

        internal static void LoadLevel(string name)
        {
            Out.WriteLine("== scene " + name + " ==");
            pendingLevel = name;
        }

        public static void LoadNow(string name)
        {
            LoadLevel(name);
            DoLoad();
        }

        static void DoLoad()
        {
            string name = pendingLevel;
            pendingLevel = null;
            foreach (GameObject o in objects.Where(o => !o.transform.root.gameObject.keep).ToList()) Remove(o);
            scenes[name]();
        }

        static void Remove(GameObject o)
        {
            o.destroyed = true;
            foreach (Component c in o.components) c.destroyed = true;
            objects.Remove(o);
        }

        static List<MonoBehaviour> Scripts() =>
            objects.Where(o => o.InScene).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => !b.destroyed).ToList();

        static void SendAll(string message)
        {
            foreach (MonoBehaviour b in Scripts().Where(b => b.started && b.enabled)) Send(b, message);
        }

        /// <summary>One frame, in the engine's order.</summary>
        public static void Frame()
        {
            Time.BeginFrame();
            for (int pass = 0; pass < 10; pass++)
            {
                var fresh = Scripts().Where(b => !b.started && b.enabled).ToList();
                if (fresh.Count == 0) break;
                foreach (MonoBehaviour b in fresh)
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
                }
            }
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.inFixed = true;
                SendAll("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixed = false;
            }
            SendAll("Update");
            foreach (Coroutine co in coroutines.ToList())
                if (!(co.waitFor is WaitForEndOfFrame) && Ready(co)) Advance(co);
            SendAll("LateUpdate");
            foreach (Coroutine co in coroutines.ToList())
                if (co.waitFor is WaitForEndOfFrame) Advance(co);
            foreach (Object o in pendingDestroy.ToList())
            {
                if (o is GameObject go)
                {
                    go.transform.parent?.children.Remove(go.transform);
                    foreach (GameObject t in go.Tree().ToList()) Remove(t);
                }
                else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
            }
            pendingDestroy.Clear();
            coroutines.RemoveAll(co => !co.owner || !co.owner.gameObject);
            if (pendingLevel != null) DoLoad();
            Input.EndFrame();
        }

        public static void Quit()
        {
            foreach (MonoBehaviour b in Scripts()) Send(b, "OnApplicationQuit");
        }

        /// <summary>
        /// Any yielded value that is not WaitForSeconds resumes on the next frame,
        /// WaitForFixedUpdate and a nested coroutine included, where Unity waits for the physics
        /// step or for that coroutine to finish.
        /// </summary>
        static bool Ready(Coroutine co) => co.waitFor is WaitForSeconds ? Time.time >= co.until : co.frame < Time.frameCount;

        internal static void Advance(Coroutine co)
        {
            coroutines.Remove(co);
            if (!co.owner || !co.owner.gameObject) return;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(co.owner, "coroutine", e); return; }
            if (!more) return;
            co.waitFor = co.routine.Current;
            co.frame = Time.frameCount;
            if (co.waitFor is WaitForSeconds w) co.until = Time.time + w.seconds;
            coroutines.Add(co);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a script's message by name, whatever its access; exceptions are logged.</summary>
        internal static object Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = b.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e) { Report(b, message, e.InnerException); return null; }
        }

        static void Report(MonoBehaviour b, string where, Exception e)
        {
            Errors++;
            Out.WriteLine($"{e.GetType().Name}: {e.Message} ({b.GetType().Name}.{where} on {b.name})");
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        internal static bool inFixed;
        static float frameDelta;
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            // Both clocks advance by exactly one sixtieth of a second per frame, and the real
            // clock ignores timeScale, so frame times never vary here as Unity's measured ones do;
            // at timeScale 0.5, time gains about 0.0083 a frame while realtimeSinceStartup gains
            // about 0.0167.
            realtimeSinceStartup += Engine.FrameTime;
            frameDelta = Engine.FrameTime * timeScale;
            time += frameDelta;
        }
        internal static void Reset() { timeScale = 1; time = 0; frameDelta = 0; frameCount = 0; }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Out.WriteLine(message);
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, IPhonePlayer, Android }

    public static class Application
    {
        /// <summary>The phone the host plays.</summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        /// <summary>The folder of the saved preferences; the host may point it elsewhere.</summary>
        public static string persistentDataPath =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "touch-football");
        public static void LoadLevel(string name) => Engine.LoadLevel(name);
    }

    public static class Resources
    {
        /// <summary>A folder Resources/ beside the program.</summary>
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>
        /// Only .txt and .png files are looked for on disk, and a texture comes back with a name
        /// but no pixels, where Unity loads any kind of asset from the Resources folders built into
        /// the game.
        /// </summary>
        public static Object Load(string name)
        {
            string path = Path.Combine(Folder, name);
            if (File.Exists(path + ".txt")) return new TextAsset(File.ReadAllText(path + ".txt")) { name = name };
            if (File.Exists(path + ".png")) return new Texture2D { name = name };
            return null;
        }
    }
}
