// Stands in for Unity's runtime services and assets: Debug, Application, Screen, Camera, Input, PlayerPrefs,
// Resources, Physics2D, renderers, audio, textures, curves, scenes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // To standard error, so the host's screen output stays apart.
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>
        /// Always Android here, whatever machine runs the code, unlike Unity, which reports the
        /// platform it runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static void Quit() { Engine.QuitRequested = true; }
        public static void OpenURL(string url) { Engine.Device("open url " + url); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280, a portrait screen, unlike Unity, which reports the real display
        /// size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    // Screen and world coincide.
    public class Camera
    {
        public static Camera main { get; } = new Camera();
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }

    public enum KeyCode { Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // What the host sets lasts one frame: Engine.Frame clears it at its end.
    public static class Input
    {
        static List<Touch> fingers = new List<Touch>();
        static List<KeyCode> keysUp = new List<KeyCode>();
        // The host plays fingers only: the mouse stays up.
        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches { get { return fingers.ToArray(); } }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static void SetTouch(Vector2 screenPosition, TouchPhase phase) { fingers.Add(new Touch { position = screenPosition, phase = phase }); }
        public static void SetKeyUp(KeyCode key) { keysUp.Add(key); }

        internal static void Clear()
        {
            fingers.Clear();
            keysUp.Clear();
        }
    }

    // Kept in the file that PLAYERPREFS_FILE names: one key a line, "type<TAB>key<TAB>value", escaped.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();

        static string Path()
        {
            return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? System.IO.Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
        }

        static T Get<T>(string key, T fallback) { return prefs.TryGetValue(key, out object v) && v is T t ? t : fallback; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { prefs.Remove(key); }
        public static void DeleteAll() { prefs.Clear(); }

        public static void Save()
        {
            File.WriteAllLines(Path(), prefs.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t"
                + Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }

        internal static void Load()
        {
            prefs.Clear();
            if (File.Exists(Path()))
                foreach (string[] a in File.ReadAllLines(Path()).Select(l => l.Split('\t')).Where(a => a.Length == 3)) {
                    string v = Uri.UnescapeDataString(a[2]);
                    prefs[Uri.UnescapeDataString(a[1])] = a[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                        : a[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                }
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        // Reads Resources/<path>.* beside the game's dll; null when there is none.
        public static Object Load(string path)
        {
            string dir = System.IO.Path.GetDirectoryName(Engine.Game()?.Location ?? AppContext.BaseDirectory);
            string full = System.IO.Path.Combine(dir, "Resources", path);
            string d = System.IO.Path.GetDirectoryName(full);
            string f = Directory.Exists(d) ? Directory.GetFiles(d, System.IO.Path.GetFileName(full) + ".*").FirstOrDefault(x => !x.EndsWith(".meta")) : null;
            return f == null ? null : new TextAsset(File.ReadAllText(f)) { name = System.IO.Path.GetFileName(path) };
        }
    }

    // No colliders here: a line cast never hits.
    public struct RaycastHit2D
    {
        public static implicit operator bool(RaycastHit2D hit) { return false; }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end) { return default; }
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// No sound is made, and isPlaying stays true until Pause, even with no clip, unlike Unity,
        /// where it turns false when playback ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        /// <summary>
        /// Does nothing here, where Unity plays the clip once over the source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Animator : Behaviour
    {
        public string state { get; private set; }
        /// <summary>
        /// Only the state name is kept: the layer and normalized time are ignored and nothing
        /// advances, and the state property belongs to this stub, not to Unity's Animator.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
    }

    public class ParticleSystem : Component { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public enum TextureFormat { RGB24 }

    // No pixels: keeps its size only.
    public class Texture2D : Object
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }
        public int height { get; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    // No script gives a curve keys; a curve without keys evaluates to 0, as in Unity.
    public class AnimationCurve
    {
        public float Evaluate(float time) { return 0; }
    }

    public class AsyncOperation
    {
        internal int scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.SceneManagement
{
    // A load asked for during a frame happens at its end; one asked for between frames, at once.
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.Load(sceneBuildIndex, false); }
        public static void LoadScene(string sceneName) { LoadScene(Engine.SceneIndex(sceneName)); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.Load(Engine.SceneIndex(sceneName), true); }
    }
}
