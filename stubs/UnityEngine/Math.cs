// Stand-in for Unity's engine (UnityEngine): vectors, rotations and Mathf, with Unity's rules
// (approximate ==, clamped Lerp, critically damped SmoothDamp, Euler angles applied Z, X, then Y).
using System;

namespace UnityEngine {
  [Serializable]
  public struct Vector3 {
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public static Vector3 up { get { return new Vector3(0, 1, 0); } }
    public static Vector3 right { get { return new Vector3(1, 0, 0); } }
    public static Vector3 left { get { return new Vector3(-1, 0, 0); } }

    public float sqrMagnitude { get { return x * x + y * y + z * z; } }
    public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator *(float d, Vector3 a) { return a * d; }
    public static Vector3 operator /(Vector3 a, float d) { return a * (1 / d); }
    public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
    public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
    public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

    public static Vector3 Lerp(Vector3 from, Vector3 to, float t) { return from + (to - from) * Mathf.Clamp(t, 0, 1); }

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
      Vector3 toTarget = target - current;
      float distance = toTarget.magnitude;
      return distance <= maxDistanceDelta || distance == 0 ? target : current + toTarget / distance * maxDistanceDelta;
    }

    // A critically damped spring towards target over this frame's Time.deltaTime.
    public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) {
      smoothTime = Mathf.Max(0.0001f, smoothTime);
      float omega = 2 / smoothTime;
      float x = omega * Time.deltaTime;
      float exp = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
      Vector3 change = current - target;
      Vector3 temp = (currentVelocity + change * omega) * Time.deltaTime;
      currentVelocity = (currentVelocity - temp * omega) * exp;
      Vector3 output = target + (change + temp) * exp;
      Vector3 overshoot = output - target;
      if (Time.deltaTime > 0 && (target - current).x * overshoot.x + (target - current).y * overshoot.y + (target - current).z * overshoot.z > 0) {
        output = target;
        currentVelocity = Vector3.zero;
      }
      return output;
    }

    public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
  }

  [Serializable]
  public struct Vector2 {
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
    public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
  }

  public struct Quaternion {
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

    public static Quaternion Euler(Vector3 euler) {
      Func<float, double> half = degrees => degrees * Math.PI / 360;
      Quaternion qx = new Quaternion((float)Math.Sin(half(euler.x)), 0, 0, (float)Math.Cos(half(euler.x)));
      Quaternion qy = new Quaternion(0, (float)Math.Sin(half(euler.y)), 0, (float)Math.Cos(half(euler.y)));
      Quaternion qz = new Quaternion(0, 0, (float)Math.Sin(half(euler.z)), (float)Math.Cos(half(euler.z)));
      return qy * qx * qz;
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) {
      return new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v) {
      Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
      return new Vector3(r.x, r.y, r.z);
    }
  }

  public static class Mathf {
    public static float Abs(float f) { return Math.Abs(f); }
    public static float Floor(float f) { return (float)Math.Floor(f); }
    public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
    public static int Max(int a, int b) { return Math.Max(a, b); }
    public static float Max(float a, float b) { return Math.Max(a, b); }
    public static int Min(int a, int b) { return Math.Min(a, b); }
    public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
  }
}
