// Stand-in for Unity's platform services: Time, Application, Screen, SystemInfo, Input, PlayerPrefs, GUIUtility, Ping, Debug, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string productName => "Bitcoin Gatcha";
        public static NetworkReachability internetReachability => EngineHost.Reachability;
        public static void OpenURL(string url) => EngineHost.Print("[url]", url);
        // Like Unity, quitting writes the PlayerPrefs that were set since the last Save.
        public static void Quit() { PlayerPrefs.Save(); EngineHost.QuitRequested = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed portrait size regardless of any window or display, unlike Unity, which reports the
        /// current screen.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        const string Product = "/sys/devices/virtual/dmi/id/product_name", MachineId = "/etc/machine-id";
        static string id;
        public static string deviceModel => File.Exists(Product) ? File.ReadAllText(Product).Trim() : "PC";
        public static string deviceName => Environment.MachineName;
        /// <summary>
        /// Always Desktop here, whatever machine runs it.
        /// </summary>
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string operatingSystem => RuntimeInformation.OSDescription;
        public static string deviceUniqueIdentifier => id ??= Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(
            File.Exists(MachineId) ? File.ReadAllText(MachineId).Trim() : Environment.MachineName))).ToLowerInvariant();
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => EngineHost.keysDown.Contains(key);
    }

    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        /// <summary>
        /// Prefs live in a JSON file, named by PLAYERPREFS_FILE or else playerprefs.json in the
        /// working directory, rather than in the platform store Unity uses.
        /// </summary>
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string f && f.Length > 0 ? f : "playerprefs.json";

        static Store S
        {
            get
            {
                if (store == null)
                {
                    try { if (File.Exists(FilePath)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)); }
                    catch (Exception e) { Debug.LogError("PlayerPrefs: " + e.Message); }
                    store ??= new Store();
                }
                return store;
            }
        }

        internal static void Drop() => store = null;

        static void Put<T>(Func<Store, Dictionary<string, T>> table, string key, T value)
        {
            Remove(key);
            table(S)[key] = value;
        }

        static void Remove(string key)
        {
            S.ints.Remove(key);
            S.floats.Remove(key);
            S.strings.Remove(key);
        }

        public static void SetInt(string key, int value) => Put(s => s.ints, key, value);
        public static void SetFloat(string key, float value) => Put(s => s.floats, key, value);
        public static void SetString(string key, string value) => Put(s => s.strings, key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => S.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
        public static void DeleteKey(string key) => Remove(key);
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(S, new JsonSerializerOptions { WriteIndented = true }));
    }

    public class GUIUtility
    {
        static string buffer = "";
        public static string systemCopyBuffer
        {
            get => buffer;
            // The copy buffer is kept in memory and echoed to the output; the system clipboard is
            // never read or written, unlike Unity.
            set { buffer = value; EngineHost.Print("[clipboard]", value); }
        }
    }

    public sealed class Ping
    {
        readonly System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
        volatile bool done;
        volatile int ms = -1;

        public Ping(string address)
        {
            // The address argument is ignored: the ping goes to PING_ADDRESS when set, else to the
            // loopback address, so isDone and time describe that host.
            var target = Environment.GetEnvironmentVariable("PING_ADDRESS");
            try
            {
                ping.SendPingAsync(string.IsNullOrEmpty(target) ? "127.0.0.1" : target, 2000).ContinueWith(t =>
                {
                    if (t.IsCompletedSuccessfully && t.Result.Status == IPStatus.Success) { ms = (int)t.Result.RoundtripTime; done = true; }
                });
            }
            catch (Exception) { }
        }

        public bool isDone => done;
        public int time => ms;
        public void DestroyPing() => ping.Dispose();
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Print("[log]", message);
        public static void LogWarning(object message) => EngineHost.Print("[warning]", message);
        public static void LogError(object message) => EngineHost.Print("[error]", message);
        public static void LogException(Exception exception) =>
            EngineHost.Print("[error]", exception.GetType().Name + ": " + exception.Message + " " + exception.StackTrace?.Split('\n')[0].Trim());
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) => this.header = header;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
    }
}
