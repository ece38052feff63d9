// Replacement for the EncryptedPlayerPrefs library: values are kept in PlayerPrefs as text with a
// SHA-256 check, so a value changed by hand in the prefs file reads as 0, 0f or "".
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class EncryptedPlayerPrefs {
  public static string[] keys;

  public static void SetInt(string key, int value) {
    Store(key, value.ToString(CultureInfo.InvariantCulture));
  }

  public static int GetInt(string key) {
    int value;
    return int.TryParse(Load(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
  }

  public static void SetFloat(string key, float value) {
    Store(key, value.ToString(CultureInfo.InvariantCulture));
  }

  public static float GetFloat(string key) {
    float value;
    return float.TryParse(Load(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
  }

  public static void SetString(string key, string value) {
    Store(key, value);
  }

  public static string GetString(string key) {
    return Load(key);
  }

  // Stored text: the value, a space, then the check.
  static void Store(string key, string value) {
    PlayerPrefs.SetString(key, value + " " + Check(key, value));
  }

  // The stored value, or "" when missing or when its check does not match.
  static string Load(string key) {
    string stored = PlayerPrefs.GetString(key, "");
    int space = stored.LastIndexOf(' ');
    if (space < 0) return "";
    string value = stored.Substring(0, space);
    return stored.Substring(space + 1) == Check(key, value) ? value : "";
  }

  // SHA-256 hex over key, value and one of keys picked from the key's length.
  static string Check(string key, string value) {
    string secret = keys[key.Length % keys.Length];
    return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key + value + secret)));
  }
}
