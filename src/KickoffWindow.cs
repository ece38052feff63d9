using UnityEngine;

// Shown before a multiplayer match; its button calls GameManager.KickoffGame.
public class KickoffWindow : MonoBehaviour {
  public void Show() {
    gameObject.SetActive(true);
  }
  
  public void Hide() {
    gameObject.SetActive(false);
  }
}
