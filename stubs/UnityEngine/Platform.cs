// Stand-in for Unity's platform services the game's scripts call: Application, Screen,
// SystemInfo, PlayerPrefs (kept in a file under Application.persistentDataPath), Resources (blank
// placeholders for the art, which isn't in the project; text read from Resources/ in the build
// output), WWW over local files, Time and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum SystemLanguage { Chinese, English, Japanese, Korean, ChineseSimplified, ChineseTraditional, Unknown }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum RuntimePlatform { Android, IPhonePlayer }

    public static class Application
    {
        private static SystemLanguage? language;
        private static string dataPath;

        /// <summary>From the machine's UI culture; settable for tests.</summary>
        public static SystemLanguage systemLanguage
        {
            get => language ?? FromCulture(CultureInfo.CurrentUICulture);
            set => language = value;
        }

        /// <summary>These machines are offline; settable for tests.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;

        /// <summary>Runs as Android; settable for tests.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>Made when first read or set, as a device's data folder always exists.</summary>
        public static string persistentDataPath
        {
            get => dataPath ??= Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "persistent")).FullName;
            set => dataPath = Directory.CreateDirectory(value).FullName;
        }

        public static void OpenURL(string url) => EngineHost.Say("open " + url);

        private static SystemLanguage FromCulture(CultureInfo culture)
        {
            for (; culture.Name != ""; culture = culture.Parent)
                switch (culture.Name)
                {
                    case "ja": return SystemLanguage.Japanese;
                    case "en": return SystemLanguage.English;
                    case "ko": return SystemLanguage.Korean;
                    case "zh-Hans": return SystemLanguage.ChineseSimplified;
                    case "zh-Hant": return SystemLanguage.ChineseTraditional;
                }
            return SystemLanguage.Unknown;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class SystemInfo
    {
        public static string operatingSystem => RuntimeInformation.OSDescription;
    }

    public static class Time
    {
        public static float time => (float)EngineHost.Now;
        public static float deltaTime => EngineHost.FrameTime;
    }

    public static class Debug
    {
        public static void Log(object message) { }
    }

    /// <summary>Integer settings kept in a file, so they survive a restart as on a phone.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> values;
        private static string loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        private static Dictionary<string, int> Values()
        {
            if (values == null || loadedFrom != FilePath)
            {
                loadedFrom = FilePath;
                values = File.Exists(FilePath)
                    ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                    : new Dictionary<string, int>();
            }
            return values;
        }

        public static int GetInt(string key, int defaultValue = 0) => Values().TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public class Sprite : Object { }

    public class Font : Object { }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>Art and sound are blank placeholders named after the path; text comes from Resources/ in the build output.</summary>
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (loaded.TryGetValue(key, out Object found)) return found;
            Object asset;
            if (type == typeof(TextAsset))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                if (file == null) return null;
                asset = new TextAsset { text = File.ReadAllText(file) };
            }
            else asset = (Object)Activator.CreateInstance(type);
            asset.name = path;
            return loaded[key] = asset;
        }
    }

    /// <summary>Reads a local file; done by the next frame.</summary>
    public class WWW
    {
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            try { bytes = File.ReadAllBytes(path); }
            catch (IOException e) { error = e.Message; bytes = new byte[0]; }
        }

        public byte[] bytes { get; }
        public string error { get; }
    }
}
