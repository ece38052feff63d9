using System;
using UnityEngine;

// The menu scene's manager: its buttons call these by message.
public class MenuManager : MonoBehaviour {
  public event EventHandler LanguageChanged;      // Labels refill their texts on it
  
  public LanguageData languageData;
  public UserData userData;
  public GameObject ArabicFont;
  public GameObject EnglishFont;
  
  void SelectEnglish() {
    SelectLanguage(User.Languages.English);
  }
  
  void SelectArabic() {
    SelectLanguage(User.Languages.Arabic);
  }
  
  private void SelectLanguage(User.Languages language) {
    userData.user.LanguageSelected = language;
    userData.user.SaveOnQuit();
    if (LanguageChanged != null) {
      LanguageChanged(this, EventArgs.Empty);
    }
  }
  
  void PlayFree() {
    Play(Persistent.GameType.Free);
  }
  
  void PlayPaid() {
    Play(Persistent.GameType.Paid);
  }
  
  private void Play(Persistent.GameType gameType) {
    Persistent.Instance.gameType = gameType;
    Application.LoadLevel(2);
  }
  
  // The connected room starts the match (GoogleNetworkManager)
  void PlayMultiplayer() {
    GoogleGPGS.Instance().StartQuickGame(1, 1, 0);
  }
  
  // A match ends back in the menu, so the menu saves too, as GameManager does
  void OnApplicationQuit() {
    userData.user.SaveOnQuit();
  }
  
  void OnApplicationPause() {
    userData.user.SaveOnQuit();
  }
}
