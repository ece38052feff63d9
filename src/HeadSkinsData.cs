/*
 * ScriptableObject asset that holds an array of head skins.
 */
using UnityEngine;

public class HeadSkinsData : ScriptableObject {
  public HeadSkins[] skins;
}
