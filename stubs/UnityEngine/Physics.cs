// Stand-in for Unity's 2D physics (UnityEngine), plain: bodies move by their velocity and fall,
// rest on the top of colliders that have no body, and a new overlap sends OnTriggerEnter2D or
// OnCollisionEnter2D to both objects. Circles and boxes are axis-aligned and not scaled.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  public class Collider : Behaviour { }

  public class Collider2D : Behaviour {
    public bool isTrigger;
    internal virtual Vector2 half { get { return new Vector2(0, 0); } }
    internal virtual float radius2D { get { return 0; } }
  }

  public class CircleCollider2D : Collider2D {
    public float radius = 0.5f;
    internal override float radius2D { get { return radius; } }
  }

  public class BoxCollider2D : Collider2D {
    public Vector2 size = new Vector2(1, 1);
    internal override Vector2 half { get { return size * 0.5f; } }
  }

  /// <summary>
  /// Carries only the other object in this stub, whereas Unity's Collision2D also gives the
  /// contacts, colliders and relative velocity.
  /// </summary>
  public class Collision2D {
    public GameObject gameObject;
  }

  public class Rigidbody2D : Component {
    public Vector2 velocity;
    public float angularVelocity;
    public bool isKinematic;
    public Vector2 position { get { return transform.position; } set { transform.position = value; } }
    // A force acts over one physics step of 0.02 s on a body of mass 1.
    public void AddForce(Vector2 force) {
      if (!isKinematic) velocity = velocity + force * 0.02f;
    }
  }

  public static class Physics2D {
    const float Gravity = -9.81f, Touching = 0.01f;
    internal static readonly HashSet<Tuple<Collider2D, Collider2D>> contacts = new HashSet<Tuple<Collider2D, Collider2D>>();

    public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) {
      return Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Gap(c, point, new Vector2(0, 0), radius) <= 0).ToArray();
    }

    static Collider2D[] Colliders() { return Host.Components().OfType<Collider2D>().Where(c => c.enabled).ToArray(); }

    // The distance between a collider and a rounded box (centre, half size, radius); 0 or less overlaps.
    static float Gap(Collider2D c, Vector2 centre, Vector2 half, float radius) {
      Vector3 d = c.transform.position - (Vector3)centre;
      float dx = Math.Max(Math.Abs(d.x) - c.half.x - half.x, 0), dy = Math.Max(Math.Abs(d.y) - c.half.y - half.y, 0);
      return (float)Math.Sqrt(dx * dx + dy * dy) - c.radius2D - radius;
    }

    static float Gap(Collider2D a, Collider2D b) { return Gap(a, b.transform.position, b.half, b.radius2D); }

    /// <summary>
    /// Bodies move by this frame's Time.deltaTime in this stub, unlike Unity, which steps physics
    /// on a fixed time step.
    /// </summary>
    internal static void Step() {
      Collider2D[] colliders = Colliders();
      foreach (Rigidbody2D body in Host.Components().OfType<Rigidbody2D>().Where(b => !b.isKinematic)) {
        body.velocity = new Vector2(body.velocity.x, body.velocity.y + Gravity * Time.deltaTime);
        body.position = (Vector3)body.position + (Vector3)body.velocity * Time.deltaTime;
        foreach (Collider2D own in body.gameObject.components.OfType<Collider2D>().Where(c => !c.isTrigger)) {
          foreach (Collider2D ground in colliders.Where(c => !c.isTrigger && c.gameObject.rigidbody2D == null)) {
            float top = ground.transform.position.y + ground.half.y;
            if (Gap(own, ground) < 0 && body.transform.position.y > top) {
              body.position = new Vector2(body.position.x, top + own.half.y + own.radius2D);
              body.velocity = new Vector2(body.velocity.x, Math.Max(body.velocity.y, 0));
            }
          }
        }
      }
      HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>>();
      for (int i = 0; i < colliders.Length; i++) {
        for (int j = i + 1; j < colliders.Length; j++) {
          Collider2D a = colliders[i], b = colliders[j];
          if ((a.gameObject.rigidbody2D == null && b.gameObject.rigidbody2D == null) || Gap(a, b) > Touching) continue;
          Tuple<Collider2D, Collider2D> pair = Tuple.Create(a, b);
          now.Add(pair);
          // Only the first frame of a contact sends a message here, whereas Unity also sends the
          // Stay and Exit messages.
          if (contacts.Contains(pair)) continue;
          if (a.isTrigger || b.isTrigger) {
            a.gameObject.SendMessage("OnTriggerEnter2D", b, SendMessageOptions.DontRequireReceiver);
            b.gameObject.SendMessage("OnTriggerEnter2D", a, SendMessageOptions.DontRequireReceiver);
          } else {
            a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject }, SendMessageOptions.DontRequireReceiver);
            b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject }, SendMessageOptions.DontRequireReceiver);
          }
        }
      }
      contacts.Clear();
      contacts.UnionWith(now);
    }
  }
}
