// Stand-in for Unity's player loop: the one small host class that the start and the tests drive.
// It keeps the scene, runs frames, loads levels through the builders it is given, presses keys,
// clicks GUI buttons by their text, quits and pauses, and clears everything between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
  public static class Host {
    const float FrameTime = 1 / 60f;
    // The builder of each level, as Unity loads a scene by its index.
    public static readonly Dictionary<int, Action> Levels = new Dictionary<int, Action>();
    public static bool HasQuit { get; private set; }

    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Object> doomed = new List<Object>();
    internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();
    internal static string guiClick;
    // What a platform answers later: the real time it is due at, and the answer
    internal static readonly List<KeyValuePair<float, Action>> answers = new List<KeyValuePair<float, Action>>();
    internal static int pendingLevel = -1, frameCount;
    internal static bool quiet;   // while a level or a clone is built, Awake waits
    static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

    internal class Routine {
      internal IEnumerator body;
      float wake;
      int frame;

      internal bool Due { get { return frameCount > frame && Time.time >= wake; } }

      internal bool Step() {
        if (!body.MoveNext()) return false;
        WaitForSeconds wait = body.Current as WaitForSeconds;
        wake = Time.time + (wait != null ? wait.seconds : 0);
        frame = frameCount;
        return true;
      }
    }

    public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }
    public static string PrefsFile { set { PlayerPrefs.Load(value); } }
    public static void Press(KeyCode key) { held.Add(key); }
    public static void Release(KeyCode key) { held.Remove(key); }
    // The next frame's OnGUI reports a click on the button with this text (line breaks as spaces).
    public static void ClickGUI(string text) { guiClick = text; }

    public static void Frames(int count) {
      for (int i = 0; i < count && !HasQuit; i++) Frame();
    }

    /// <summary>
    /// Game time always advances by a fixed sixtieth of a second times Time.timeScale, and real
    /// time by a fixed sixtieth, whatever time really passes; in Unity both follow the actual frame
    /// time.
    /// </summary>
    public static void Frame() {
      frameCount++;
      Time.deltaTime = FrameTime * Time.timeScale;
      Time.time += Time.deltaTime;
      Time.realtimeSinceStartup += FrameTime;
      MonoBehaviour[] scripts = Scripts().ToArray();
      foreach (MonoBehaviour s in scripts) {
        // An object destroyed in its Awake or OnEnable never starts.
        if (Running(s) && !s.started && !doomed.Contains(s.gameObject)) {
          s.started = true;
          Call(s, "Start", null);
        }
      }
      Send(scripts, "Update");
      foreach (MonoBehaviour s in scripts) {
        foreach (KeyValuePair<string, float> due in s.invokes.Where(i => i.Value <= Time.time).ToArray()) {
          s.invokes.Remove(due);
          if (Running(s)) Call(s, due.Key, null);
        }
        foreach (Routine r in s.routines.Where(r => r.Due).ToArray()) {
          if (Running(s) && !r.Step()) s.routines.Remove(r);
        }
      }
      foreach (KeyValuePair<float, Action> due in answers.Where(a => a.Key <= Time.realtimeSinceStartup).ToArray()) {
        answers.Remove(due);
        due.Value();
      }
      // Physics2D.Step runs once a frame, after Update, Invoke and coroutines; Unity steps physics
      // in its fixed-time loop before Update, zero or more times a frame.
      Physics2D.Step();
      // OnGUI is sent once a frame; Unity calls it several times a frame, once per GUI event, so
      // here a button click is seen in a single call.
      Send(scripts, "OnGUI");
      guiClick = null;
      foreach (Object o in doomed.ToArray()) Kill(o);
      doomed.Clear();
      heldBefore.Clear();
      heldBefore.UnionWith(held);
      if (pendingLevel >= 0) LoadLevel();
    }

    public static void Quit() {
      Send(Scripts().ToArray(), "OnApplicationQuit");
      HasQuit = true;
    }

    public static void Pause(bool paused) { Send(Scripts().ToArray(), "OnApplicationPause", paused); }

    // Takes an object and its children out of the scene, as a prefab that Instantiate copies.
    public static GameObject Prefab(GameObject go) {
      go.live = false;
      objects.Remove(go);
      foreach (Transform child in go.transform) Prefab(child.gameObject);
      return go;
    }

    // Empties the scene and the engine's state, and resets the static fields of the game and its stubs.
    public static void Clear() {
      objects.Clear();
      doomed.Clear();
      answers.Clear();
      held.Clear();
      heldBefore.Clear();
      Levels.Clear();
      Physics2D.contacts.Clear();
      foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().Where(a => a == typeof(Host).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == typeof(Host).Assembly.GetName().Name))) {
        foreach (Type t in a.GetTypes().Where(t => !t.ContainsGenericParameters)) {
          foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsInitOnly && !f.IsLiteral)) {
            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
          }
        }
      }
      HasQuit = false;
      pendingLevel = -1;
      Time.timeScale = 1;
      Screen.width = 1280;
      Screen.height = 720;
      PlayerPrefs.Load(null);
    }

    internal static IEnumerable<MonoBehaviour> Scripts() { return Components().OfType<MonoBehaviour>(); }

    internal static IEnumerable<Component> Components() {
      return objects.ToArray().Where(go => go.activeInHierarchy).SelectMany(go => go.components.ToArray());
    }

    static bool Running(MonoBehaviour s) { return !s.destroyed && s.enabled && s.gameObject.live && s.gameObject.activeInHierarchy; }

    static void Send(MonoBehaviour[] scripts, string message, object value = null) {
      foreach (MonoBehaviour s in scripts) {
        if (Running(s)) Call(s, message, value);
      }
    }

    // Awake (once) and OnEnable for the scripts of an object that has just become active.
    internal static void Wake(GameObject go) {
      if (!go.live || quiet || !go.activeInHierarchy) return;
      foreach (Component c in go.components.ToArray()) Wake(c);
      foreach (Transform child in go.transform) Wake(child.gameObject);
    }

    internal static void Wake(Component c) {
      MonoBehaviour s = c as MonoBehaviour;
      if (s == null) return;
      if (!s.awoken) {
        s.awoken = true;
        Call(s, "Awake", null);
      }
      if (s.enabled) Call(s, "OnEnable", null);
    }

    // Calls a message method, private or inherited, with the value when it takes one.
    internal static bool Call(object target, string name, object value) {
      Tuple<Type, string> key = Tuple.Create(target.GetType(), name);
      MethodInfo m;
      if (!methods.TryGetValue(key, out m)) {
        for (Type t = key.Item1; m == null && t != null; t = t.BaseType) {
          m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
            .FirstOrDefault(i => i.Name == name && i.GetParameters().Length <= 1);
        }
        methods[key] = m;
      }
      if (m == null) return false;
      try {
        m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
      } catch (TargetInvocationException e) {
        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
      }
      return true;
    }

    /// <summary>
    /// Every instance field of each copied component is copied, private and non-serialized ones
    /// included, whereas Unity's Instantiate copies only serialized fields.
    /// </summary>
    internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation) {
      Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
      quiet = true;
      GameObject copy = Copy(original, copies);
      quiet = false;
      foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform))) {
        for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType) {
          foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
            object value = f.GetValue(pair.Key);
            Object reference = value as Object;
            if (reference != null && copies.ContainsKey(reference)) value = copies[reference];
            f.SetValue(pair.Value, value);
          }
        }
      }
      copy.name = original.name + "(Clone)";
      copy.transform.position = position;
      copy.transform.rotation = rotation;
      Wake(copy);
      return copy;
    }

    static GameObject Copy(GameObject original, Dictionary<Object, Object> copies) {
      GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
      copies[original] = copy;
      copy.transform.localPosition = original.transform.localPosition;
      copy.transform.rotation = original.transform.rotation;
      copy.transform.localScale = original.transform.localScale;
      foreach (Component c in original.components.Where(c => !(c is Transform))) {
        Component added = (Component)Activator.CreateInstance(c.GetType());
        added.gameObject = copy;
        copy.components.Add(added);
        copies[c] = added;
      }
      foreach (Transform child in original.transform) {
        Copy(child.gameObject, copies).transform.parent = copy.transform;
      }
      return copy;
    }

    /// <summary>
    /// Destroying a script here calls neither OnDisable nor OnDestroy, both of which Unity calls
    /// when it destroys a script that has woken.
    /// </summary>
    static void Kill(Object o) {
      GameObject go = o as GameObject;
      o.destroyed = true;
      if (ReferenceEquals(go, null)) {
        ((Component)o).gameObject.components.Remove((Component)o);
        return;
      }
      go.live = false;
      objects.Remove(go);
      foreach (Component c in go.components) c.destroyed = true;
      foreach (Transform child in go.transform) Kill(child.gameObject);
    }

    // Destroys all but the kept objects, builds the level, wakes it and tells every script.
    static void LoadLevel() {
      int level = pendingLevel;
      pendingLevel = -1;
      foreach (GameObject go in objects.Where(go => go.transform.parent == null && !go.keep).ToArray()) Kill(go);
      int before = objects.Count;
      quiet = true;
      Levels[level]();
      quiet = false;
      Application.loadedLevel = level;
      foreach (GameObject go in objects.Skip(before).ToArray()) {
        if (go.live && go.activeInHierarchy) {
          foreach (Component c in go.components.ToArray()) Wake(c);
        }
      }
      Send(Scripts().ToArray(), "OnLevelWasLoaded", level);
    }
  }
}
