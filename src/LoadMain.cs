using UnityEngine;

// Temporary Load main class for loading the main scene when the game starts
public class LoadMain : MonoBehaviour {
	// Use this for initialization
	void Start () {
    // Loading through Invoke waits until Start has returned before the scene changes.
    Invoke ("LoadMainScene", 0.0f);
	}
	
  private void LoadMainScene() {
    Application.LoadLevel (1);
  }
  
	// Update is called once per frame
	void Update () {
		
	}
}
