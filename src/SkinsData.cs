using UnityEngine;

/// <summary>
/// Asset holding the list of skins.
/// </summary>
public class SkinsData : ScriptableObject {
  public Skins[] skins;
}
