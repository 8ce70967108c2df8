// Stand-in for Unity's Time, Debug, Application, PlayerPrefs and Resources: the clock, the log on standard
// output, preferences in a file under persistentDataPath, and prefab data files read from Resources/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static bool s_inFixedStep;
        private static float s_deltaTime;

        public static float time { get; private set; }
        public static float deltaTime => s_inFixedStep ? fixedDeltaTime : s_deltaTime;
        public static float fixedDeltaTime { get; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            s_deltaTime = dt * timeScale;
            time += s_deltaTime;
        }

        internal static void Reset()
        {
            time = 0;
            frameCount = 0;
            s_deltaTime = 0;
            timeScale = 1f;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message ?? "Null");
        }

        public static void LogException(Exception exception)
        {
            // Unlike Unity, which logs the exception's full stack trace, only the type, the
            // message and the first line of the trace are printed.
            Log(exception.GetType().Name + ": " + exception.Message + " " + exception.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
        }

        /// <summary>
        /// Empty body: Unity draws this line in the editor's Scene view, but here nothing is drawn
        /// or logged.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }
    }

    public static class Application
    {
        private static string s_path = Path.Combine(Path.GetTempPath(), "unity-standin-data");

        /// <summary>The save folder; the host may point it elsewhere (tests use a temp folder).</summary>
        public static string persistentDataPath
        {
            get => s_path;
            set
            {
                s_path = value;
                PlayerPrefs.Reload();
            }
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in Engine.Behaviours())
                Engine.Send(mb, "OnApplicationQuit");
            // Then the player unloads every object (OnDisable, OnDestroy), where scripts save their settings.
            foreach (GameObject go in Engine.s_objects.Where(go => go.transform.parent == null && !go.m_isAsset).ToList())
                Engine.DestroyNow(go);
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_values;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                        foreach (KeyValuePair<string, JToken> pair in JObject.Parse(File.ReadAllText(FilePath)))
                            s_values[pair.Key] = pair.Value.Type == JTokenType.Integer ? pair.Value.ToObject<int>()
                                : pair.Value.Type == JTokenType.Float ? pair.Value.ToObject<float>() : (object)pair.Value.ToString();
                }
                return s_values;
            }
        }

        internal static void Reload()
        {
            s_values = null;
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> s_loaded = new Dictionary<string, GameObject>();

        /// <summary>The folder holding the prefab data files (Resources/ beside the program).</summary>
        public static string Root { get; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Reads every prefab file (JSON: name, components with their fields, children) under Resources/path.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder))
                return new T[0];
            var found = new List<T>();
            foreach (string file in Directory.GetFiles(folder, "*.json").OrderBy(f => f))
            {
                if (!s_loaded.TryGetValue(file, out GameObject prefab))
                {
                    Engine.BeginLoad();
                    prefab = Engine.MakeAsset(Build(JObject.Parse(File.ReadAllText(file))));
                    Engine.EndLoad();
                    s_loaded[file] = prefab;
                }
                if (typeof(T) == typeof(GameObject))
                    found.Add(prefab as T);
                else if (prefab.GetComponent<T>() is T component)
                    found.Add(component);
            }
            return found.ToArray();
        }

        private static Type FindType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name))
                .FirstOrDefault(t => t != null) ?? throw new TypeLoadException("No component type " + name);
        }

        private static GameObject Build(JObject data)
        {
            var go = new GameObject((string)data["name"]);
            if (data["tag"] != null)
                go.tag = (string)data["tag"];
            if (data["active"] != null)
                go.m_activeSelf = (bool)data["active"];
            if (data["position"] != null)
                go.transform.localPosition = data["position"].ToObject<Vector3>();
            foreach (JObject child in data["children"] ?? new JArray())
                Build(child).transform.SetParent(go.transform, false);
            foreach (JObject entry in data["components"] ?? new JArray())
            {
                Type type = FindType((string)entry["type"]);
                Component component = type == typeof(Transform) ? go.transform : go.AddComponent(type);
                foreach (KeyValuePair<string, JToken> field in (JObject)entry["fields"] ?? new JObject())
                    SetMember(component, field.Key, field.Value);
            }
            return go;
        }

        private static void SetMember(object target, string name, JToken value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo field = t.GetField(name, flags);
                if (field != null && typeof(Object).IsAssignableFrom(field.FieldType))
                {
                    // A reference to an object of the prefab is the path of that child ("Muzzle" or "Arm/Hand").
                    Transform child = ((Component)target).transform.Find((string)value);
                    field.SetValue(target, field.FieldType == typeof(GameObject) ? child.gameObject : (object)child.GetComponent(field.FieldType));
                    return;
                }
                if (field != null)
                {
                    field.SetValue(target, value.ToObject(field.FieldType));
                    return;
                }
                PropertyInfo property = t.GetProperty(name, flags);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(target, value.ToObject(property.PropertyType));
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }
    }
}
