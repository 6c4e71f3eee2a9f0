// Stand-in for Unity's services and device components (Time, Debug, Input, Application,
// PlayerPrefs, AudioSource, Animator, ParticleSystem, Canvas, Handheld, Sprite, AudioClip): only the
// members the game's scripts call. Devices are not rebuilt: a sound or a vibration is one short line
// to Engine.Report; animators and particles do nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        internal static int frameCount;
        public static float deltaTime => 1f / 60f;
        public static float time => (float)now;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.log.WriteLine(message);
    }

    public static class Input
    {
        internal static bool pending, down;

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
    }

    public enum SystemLanguage { English, Japanese, Russian, Ukrainian, Unknown }

    public static class Application
    {
        public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
        {
            "en" => SystemLanguage.English,
            "ja" => SystemLanguage.Japanese,
            "ru" => SystemLanguage.Russian,
            "uk" => SystemLanguage.Ukrainian,
            _ => SystemLanguage.Unknown,
        };
    }

    /// <summary>Saved values, kept in Engine.prefsFile between runs; a missing key reads 0, 0f or "".</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static Dictionary<string, string> Values()
        {
            if (values == null || loadedFrom != Engine.prefsFile)
            {
                loadedFrom = Engine.prefsFile;
                values = loadedFrom != null && File.Exists(loadedFrom)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loadedFrom))
                    : new Dictionary<string, string>();
            }
            return values;
        }

        static void Set(string key, string value)
        {
            Values()[key] = value;
            Save();
        }

        static void Save()
        {
            if (Engine.prefsFile == null)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Engine.prefsFile)));
            File.WriteAllText(Engine.prefsFile, JsonSerializer.Serialize(Values()));
        }

        // Each value is kept with its kind, so an int key does not read as a float.
        static string Get(string key, string kind) => Values().TryGetValue(key, out var v) && v.StartsWith(kind) ? v.Substring(2) : null;

        public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
        public static int GetInt(string key) => int.Parse(Get(key, "i:") ?? "0", CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture));
        public static float GetFloat(string key) => float.Parse(Get(key, "f:") ?? "0", CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => Set(key, "s:" + value);
        public static string GetString(string key) => Get(key, "s:") ?? "";
        public static bool HasKey(string key) => Values().ContainsKey(key);

        public static void DeleteAll()
        {
            Values().Clear();
            Save();
        }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public AudioClip clip { get; set; }

        // A source plays only while it is enabled on an active object, as in Unity.
        bool Audible => enabled && gameObject.activeInHierarchy;

        public void Play()
        {
            if (Audible)
                Engine.Tell("music: " + clip.name);
        }

        public void Stop() { }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (Audible)
                Engine.Tell("sound: " + clip.name);
        }
    }

    public class Animator : Behaviour
    {
        public void StartPlayback() { }
        public void Play(string stateName, int layer, float normalizedTime) { }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public static class Handheld
    {
        public static void Vibrate() => Engine.Tell("vibration");
    }
}
