// Stands in for the Unity engine's player: the frame loop and coroutines, resources, logging, the application's
// folders, time and randomness. Host is the stand-in's own: the calls by which the host starts and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
    public static class Host {
        static readonly List<Component> pendingStart = new List<Component>();
        static bool isInitialised;

        // Runs the [RuntimeInitializeOnLoadMethod] methods of the game's scripts, once.
        public static void RunInitMethods() {
            if (isInitialised) {
                return;
            }
            isInitialised = true;
            foreach (Type type in ScriptTypes()) {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
                    if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))) {
                        method.Invoke(null, null);
                    }
                }
            }
        }

        // Runs one frame: Start of the components made live since the last one, then the coroutines.
        // Returns whether any coroutine is still running.
        public static bool NextFrame() {
            Component[] starting = pendingStart.ToArray();
            pendingStart.Clear();
            foreach (Component component in starting) {
                if (!component.started && component.gameObject.isLive && component.gameObject.activeSelf) {
                    component.started = true;
                    Call(component, "Start");
                }
            }
            return Coroutine.RunFrame();
        }

        // The types of the assemblies that use the engine, and of those they use.
        internal static IEnumerable<Type> ScriptTypes() {
            HashSet<Assembly> scripts = new HashSet<Assembly>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(IsScript)) {
                scripts.Add(assembly);
                scripts.UnionWith(assembly.GetReferencedAssemblies().Select(Assembly.Load).Where(IsScript));
            }
            return scripts.SelectMany(assembly => assembly.GetTypes());
        }

        static bool IsScript(Assembly assembly) {
            return assembly.GetReferencedAssemblies().Any(reference => reference.Name == "UnityEngine");
        }

        internal static void Enable(Component component) {
            if (!component.awoken) {
                component.awoken = true;
                Call(component, "Awake");
            }
            Call(component, "OnEnable");
            if (!component.started) {
                pendingStart.Add(component);
            }
        }

        // Calls the named method of the component's class or of its nearest base that has one, whatever its access.
        internal static void Call(Component component, string method) {
            for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType) {
                MethodInfo found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (found != null) {
                    try {
                        found.Invoke(component, null);
                    } catch (TargetInvocationException exception) {
                        Debug.LogException(exception.InnerException);
                    }
                    return;
                }
            }
        }
    }

    // A routine run by frames: a yielded null waits one frame, a Coroutine until it ends, a WWW until it is done.
    public sealed class Coroutine {
        static readonly List<Coroutine> running = new List<Coroutine>();

        readonly IEnumerator routine;
        object waitFor;
        bool isDone;

        internal Coroutine(IEnumerator routine) {
            this.routine = routine;
            running.Add(this);
            Step();
        }

        void Step() {
            try {
                while (routine.MoveNext()) {
                    waitFor = routine.Current;
                    if (!(waitFor is Coroutine coroutine && coroutine.isDone)) {
                        return;
                    }
                }
            } catch (Exception exception) {
                Debug.LogException(exception);
            }
            isDone = true;
            running.Remove(this);
        }

        bool IsWaiting() {
            return (waitFor is Coroutine coroutine && !coroutine.isDone) || (waitFor is WWW www && !www.isDone);
        }

        internal static bool RunFrame() {
            foreach (Coroutine coroutine in running.ToArray()) {
                if (!coroutine.IsWaiting()) {
                    coroutine.Step();
                }
            }
            return running.Count > 0;
        }
    }

    public static class Resources {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // The prefab named by the path's last part: an asset holding the component of that class name,
        // with its field values from <path>.json in the Resources folder beside the program.
        public static Object Load(string path) {
            if (loaded.TryGetValue(path, out Object asset)) {
                return asset;
            }
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Type type = Host.ScriptTypes().FirstOrDefault(found => found.Name == name && found.IsSubclassOf(typeof(Component)));
            if (type == null) {
                return null;
            }
            GameObject prefab = new GameObject(name) { isLive = false };
            Component component = prefab.AddComponent(type);
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (File.Exists(file)) {
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), component);
            }
            loaded[path] = prefab;
            return prefab;
        }
    }

    public static class JsonUtility {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite) {
            using (JsonDocument document = JsonDocument.Parse(json)) {
                foreach (JsonProperty property in document.RootElement.EnumerateObject()) {
                    FieldInfo field = objectToOverwrite.GetType().GetField(property.Name, BindingFlags.Public | BindingFlags.Instance);
                    if (field != null) {
                        field.SetValue(objectToOverwrite, property.Value.Deserialize(field.FieldType, options));
                    }
                }
            }
        }
    }

    public enum LogType {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug {
        // A Debug build of the stand-in plays a development build.
#if DEBUG
        public static bool isDebugBuild => true;
#else
        public static bool isDebugBuild => false;
#endif

        public static void Log(object message) {
            Send(message, LogType.Log);
        }

        public static void LogWarning(object message) {
            Send(message, LogType.Warning);
        }

        public static void LogError(object message) {
            Send(message, LogType.Error);
        }

        public static void LogException(Exception exception) {
            Console.WriteLine(exception);
            Application.Raise(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
        }

        static void Send(object message, LogType type) {
            string condition = message + "";
            Console.WriteLine(condition);
            Application.Raise(condition, new StackTrace(2, true).ToString(), type);
        }
    }

    public static class Application {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceivedThreaded;

        static string persistentData = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        public static bool isEditor => false;
        public static bool isPlaying => true;

        // Folders beside the program, unless the host sets others.
        public static string persistentDataPath {
            get {
                Directory.CreateDirectory(persistentData);
                return persistentData;
            }
            set => persistentData = value;
        }

        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        internal static void Raise(string condition, string stackTrace, LogType type) {
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
        }
    }

    public static class Time {
        static readonly Stopwatch sinceStart = Stopwatch.StartNew();

        public static float time => (float)sinceStart.Elapsed.TotalSeconds;
    }

    public static class Random {
        public static int Range(int minInclusive, int maxExclusive) {
            return System.Random.Shared.Next(minInclusive, maxExclusive);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute {
    }
}
