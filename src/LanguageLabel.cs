using UnityEngine;
using System;
using System.Linq;
using ArabicSupport;

/// <summary>
/// Fills a UILabel and/or UITexture on this object from the language data for TextID, and refills
/// it when the language changes.
/// </summary>
public class LanguageLabel : MonoBehaviour {
  private MenuManager menuManager;      // Reference for the main menu manager script

  public int TextID;                    // Text id for the text to get from the game languages data

	// Use this for initialization
	void Start () {    
    // Needs an object named MenuManager in the scene, so this only works in the menu scene.
    menuManager = GameObject.Find ("MenuManager").GetComponent<MenuManager>();    
    // Unsubscribed in OnDestroy, so the manager never calls a destroyed label.
    menuManager.LanguageChanged += new EventHandler (menuManager_LanguageChanged);
    
		string text = menuManager.languageData.GetTextForID (TextID, menuManager.userData.user.LanguageSelected);
    UILabel label = gameObject.GetComponent <UILabel>();
    // A label and a texture on the same object are both filled from the same TextID.
    if (label != null) {
      // If it's arabic language showed change label font and manipurate the text (for different letter view)
      if (menuManager.userData.user.LanguageSelected == User.Languages.Arabic) {
        label.font = menuManager.ArabicFont.GetComponent<UIFont>();                
        // ArabicFixer reshapes the letters so NGUI shows them joined and right to left.
        text = ArabicSupport.ArabicFixer.Fix(text);
      } else {
        label.font = menuManager.EnglishFont.GetComponent<UIFont>();
      }
      label.text = text;
    }
    
    UITexture texture = gameObject.GetComponent<UITexture>();
    if (texture != null) {
      texture.mainTexture = menuManager.languageData.GetTextureForID (TextID, menuManager.userData.user.LanguageSelected);
    }
	}
  
  // When language is changed from the Settings screen
  void menuManager_LanguageChanged (object sender, System.EventArgs e) {
    // Repeats the Start logic so labels already shown switch font and text right away.
    string text = menuManager.languageData.GetTextForID (TextID, menuManager.userData.user.LanguageSelected);
    UILabel label = gameObject.GetComponent <UILabel>();
    if (label != null) {
      if (menuManager.userData.user.LanguageSelected == User.Languages.Arabic) {
        label.font = menuManager.ArabicFont.GetComponent<UIFont>();                
        text = ArabicSupport.ArabicFixer.Fix(text);
      } else {
        label.font = menuManager.EnglishFont.GetComponent<UIFont>();
      }
      label.text = text;
    }
    
    UITexture texture = gameObject.GetComponent<UITexture>();
    if (texture != null) {
      texture.mainTexture = menuManager.languageData.GetTextureForID (TextID, menuManager.userData.user.LanguageSelected);
    }
  }

	void Update () {
		
	}

  void OnDestroy () {
    if (menuManager != null) {
      menuManager.LanguageChanged -= menuManager_LanguageChanged;
    }
  }
}
