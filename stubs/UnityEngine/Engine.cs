// Stand-in for Unity's engine (UnityEngine): time, the application, input, prefs, GUI buttons,
// and plain components where Unity would render, animate or play sound.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
  public static class Time {
    public static float time, deltaTime, timeScale = 1, realtimeSinceStartup;
  }

  public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

  public static class Application {
    // This machine's platform: never iPhone or Android.
    public static RuntimePlatform platform {
      get {
        return RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer
          : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
      }
    }
    public static int loadedLevel { get; internal set; }
    public static bool isLoadingLevel { get { return Host.pendingLevel >= 0; } }
    // The level is loaded at the end of the frame.
    public static void LoadLevel(int index) { Host.pendingLevel = index; }
    public static void Quit() { Host.Quit(); }
  }

  public static class Debug {
    public static void Log(object message) { Console.WriteLine(message); }
    public static void LogError(object message) { Console.WriteLine("Error: " + message); }
  }

  // Kept in memory, and in a file when the host names one (a line a key: name, type, value).
  public static class PlayerPrefs {
    static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
    static string file;

    internal static void Load(string path) {
      file = path;
      prefs.Clear();
      if (path == null || !File.Exists(path)) return;
      foreach (string[] line in File.ReadAllLines(path).Select(l => l.Split('\t'))) {
        prefs[line[0]] = line[1] == "int" ? (object)int.Parse(line[2], CultureInfo.InvariantCulture) : line[2];
      }
    }

    static void Set(string key, object value) {
      prefs[key] = value;
      if (file != null) File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "string") + "\t" + p.Value));
    }

    static T Get<T>(string key, T defaultValue) {
      object value;
      return prefs.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
    }

    public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
    public static void SetInt(string key, int value) { Set(key, value); }
    public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
    public static void SetString(string key, string value) { Set(key, value); }
  }

  public static class Screen {
    public static int width = 1280, height = 720, sleepTimeout;
  }

  public static class SleepTimeout {
    public const int NeverSleep = -1;
  }

  public enum KeyCode { Space, Escape, UpArrow, LeftArrow, RightArrow }

  // The keys the host holds down.
  public static class Input {
    public static bool GetKey(KeyCode key) { return Host.held.Contains(key); }
    public static bool GetKeyDown(KeyCode key) { return Host.held.Contains(key) && !Host.heldBefore.Contains(key); }
    public static bool GetKeyUp(KeyCode key) { return !Host.held.Contains(key) && Host.heldBefore.Contains(key); }
  }

  public struct Rect {
    public Rect(float x, float y, float width, float height) { }
  }

  public static class GUI {
    // True once, in the frame after the host clicks the button with this text.
    public static bool Button(Rect position, string text) {
      if (Host.guiClick == null || Host.guiClick != text.Replace('\n', ' ')) return false;
      Host.guiClick = null;
      return true;
    }
  }

  public class Camera : Behaviour {
    public static Camera main { get { return Host.Components().OfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); } }
  }

  public struct AnimatorStateInfo {
    public int nameHash;
  }

  // Keeps the parameters; there are no states to move between, so never in a transition.
  public class Animator : Behaviour {
    Dictionary<string, bool> bools;

    public void SetBool(string name, bool value) {
      if (bools == null) bools = new Dictionary<string, bool>();
      bools[name] = value;
    }

    public bool GetBool(string name) { return bools != null && bools.ContainsKey(name) && bools[name]; }
    public bool IsInTransition(int layerIndex) { return false; }
    public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
    public static int StringToHash(string name) { return name.GetHashCode(); }
  }

  public class AudioClip : Object { }
  public class Texture : Object { }
  public class Material : Object { }

  public class AudioSource : Behaviour {
    public bool isPlaying;
    public void Play() { isPlaying = true; }
    public void Stop() { isPlaying = false; }
  }

  public class Renderer : Behaviour {
    public Material material;
  }

  public class MeshRenderer : Renderer { }

  public class ParticleEmitter : Behaviour {
    public void Emit() { }
  }

  public static class Social {
    public static LocalUser localUser { get { return new LocalUser(); } }
  }
}

namespace UnityEngine.SocialPlatforms {
  // Unity's local social platform: authentication succeeds, answered a second later.
  public class LocalUser {
    public void Authenticate(Action<bool> callback) {
      Host.answers.Add(new KeyValuePair<float, Action>(Time.realtimeSinceStartup + 1, () => callback(true)));
    }
  }
}
