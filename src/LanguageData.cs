using UnityEngine;

// Data provider class for containing all the game languages
// texts and game textures in all languages
public class LanguageData: ScriptableObject {
  public Language[] languages;
  
  // Get text in certain language for the game
  public string GetTextForID(int id, User.Languages language) {
    // Returns the first entry with a matching ID; null if none matches or the language is neither
    // Arabic nor English.
    foreach (Language l in languages) {
      if (l.ID == id) {
        if (language == User.Languages.Arabic) {
          return l.ArabicText;
        } else if (language == User.Languages.English) {
          return l.EnglishText;
        }
      }
    }
    
    return null;
  }
  
  // Get texture in certain language for the game
  public Texture GetTextureForID(int id, User.Languages language) {
    // Same lookup as GetTextForID, returning the texture, or null.
    foreach (Language l in languages) {
      if (l.ID == id) {
        if (language == User.Languages.Arabic) {
          return l.ArabicTexture;
        } else if (language == User.Languages.English) {
          return l.EnglishTexture;
        }
      }
    }
    
    return null;
  }
}
