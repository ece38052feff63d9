/*
 * Serializable entry pairing an ID with English and Arabic texts and textures.
 */
using UnityEngine;

[System.Serializable]
public class Language {
  public int        ID;
  public string   EnglishText;
  public string   ArabicText;
  
  public Texture    EnglishTexture;
  public Texture    ArabicTexture;
}
