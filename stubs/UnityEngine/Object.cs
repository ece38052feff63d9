// Stand-in for Unity's engine (UnityEngine), which is not rebuilt: the object model, plain, with
// only what the game's scripts use. A destroyed object compares equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
  public class Object {
    internal bool destroyed;
    string objectName;

    public virtual string name { get { return objectName; } set { objectName = value; } }

    static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
    public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
    public static bool operator !=(Object a, Object b) { return !(a == b); }
    public static implicit operator bool(Object o) { return !Dead(o); }

    public static void Destroy(Object o) { Host.doomed.Add(o); }

    public static void DontDestroyOnLoad(Object o) {
      GameObject go = o as GameObject ?? ((Component)o).gameObject;
      go.keep = true;
    }

    /// <summary>
    /// A Component passed as original fails the GameObject cast in this stub, unlike Unity, which
    /// clones the component's whole object and returns the copy's component.
    /// </summary>
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
      return Host.Clone((GameObject)original, position, rotation);
    }

    public static Object FindObjectOfType(Type type) {
      foreach (Component c in Host.Components()) {
        if (type.IsInstanceOfType(c)) return c;
      }
      return null;
    }
  }

  public sealed class GameObject : Object {
    internal readonly List<Component> components = new List<Component>();
    internal bool active = true, keep, live;
    public string tag = "Untagged";
    public int layer;
    public Transform transform { get; private set; }

    public GameObject(string name) {
      this.name = name;
      transform = new Transform();
      transform.gameObject = this;
      components.Add(transform);
      Host.objects.Add(this);
      live = true;
    }

    public bool activeSelf { get { return active; } }
    public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

    public void SetActive(bool value) {
      bool was = activeInHierarchy;
      active = value;
      if (!was && activeInHierarchy) Host.Wake(this);
    }

    public T GetComponent<T>() where T : Component {
      foreach (Component c in components) {
        if (c is T) return (T)c;
      }
      return null;
    }

    public T GetComponentInChildren<T>() where T : Component {
      if (!activeInHierarchy) return null;
      T found = GetComponent<T>();
      foreach (Transform child in transform) {
        if ((object)found != null) break;
        found = child.gameObject.GetComponentInChildren<T>();
      }
      return found;
    }

    public T AddComponent<T>() where T : Component {
      T c = (T)Activator.CreateInstance(typeof(T));
      c.gameObject = this;
      components.Add(c);
      if (live && !Host.quiet && activeInHierarchy) Host.Wake(c);
      return c;
    }

    // Calls the named method, private ones too, on every script of this object.
    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
      bool received = false;
      foreach (Component c in components.ToArray()) {
        received |= Host.Call(c, methodName, value);
      }
      if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
    }

    public static GameObject Find(string name) {
      foreach (GameObject go in Host.objects) {
        if (go.name == name && go.activeInHierarchy) return go;
      }
      return null;
    }

    public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
    public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
  }

  public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
    public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
    public AudioSource audio { get { return GetComponent<AudioSource>(); } }
    public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
    public Collider collider { get { return GetComponent<Collider>(); } }
  }

  public class Behaviour : Component {
    /// <summary>
    /// A plain field here, so setting it calls no OnEnable or OnDisable, unlike Unity's enabled
    /// property.
    /// </summary>
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour {
    internal bool awoken, started;
    internal readonly List<KeyValuePair<string, float>> invokes = new List<KeyValuePair<string, float>>();
    internal readonly List<Host.Routine> routines = new List<Host.Routine>();

    public void Invoke(string methodName, float time) {
      invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time));
    }

    // Runs the routine up to its first yield now, as Unity does; the host resumes it.
    public void StartCoroutine(IEnumerator routine) {
      Host.Routine r = new Host.Routine { body = routine };
      if (r.Step()) routines.Add(r);
    }

    public static void print(object message) { Debug.Log(message); }
  }

  public class Transform : Component, IEnumerable {
    Transform parentTransform;
    readonly List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    /// <summary>
    /// A world rotation kept apart from any parent in this stub, so a parent's rotation never
    /// carries over to its children, unlike Unity.
    /// </summary>
    public Quaternion rotation = Quaternion.identity;
    public Vector3 localScale = new Vector3(1, 1, 1);

    public Vector3 position {
      // Only the parent's position is added here, whereas Unity also applies the parent's rotation
      // and scale to localPosition.
      get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
      set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
    }

    // Keeps the world position, as setting a parent does in Unity.
    public Transform parent {
      get { return parentTransform; }
      set {
        Vector3 world = position;
        if (parentTransform != null) parentTransform.children.Remove(this);
        parentTransform = value;
        if (value != null) value.children.Add(this);
        position = world;
      }
    }

    public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
    public Vector3 up { get { return rotation * Vector3.up; } }

    /// <summary>
    /// Matches direct children by name only, and unlike Unity a path with slashes is not followed
    /// down the hierarchy.
    /// </summary>
    public Transform FindChild(string name) {
      return children.Find(t => t.name == name);
    }

    public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
  }

  public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

  public class WaitForSeconds {
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
  }

  public class ScriptableObject : Object {
    /// <summary>
    /// Only OnEnable is called here, whereas Unity calls Awake on the new asset before OnEnable.
    /// </summary>
    public static T CreateInstance<T>() where T : ScriptableObject {
      T asset = (T)Activator.CreateInstance(typeof(T));
      Host.Call(asset, "OnEnable", null);
      return asset;
    }
  }
}
