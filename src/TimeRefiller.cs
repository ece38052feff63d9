using UnityEngine;

// Refills a button over time; it can be pressed once full, and each press starts the next refill.
public class TimeRefiller : MonoBehaviour {
  protected GameManager gameManager;
  public bool Filled;
  public UIButton Button;
  public UISprite ForgroundImage;
  public float CurrentTime;
  public float RefillTime = 10.0f;                // Seconds to fill
  
  // Before Start, which ExtraTimeRefiller reads it in
  void Awake() {
    gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
  }
  
  protected virtual void Start() {
    if (!Filled) {
      ResetTimer();
    }
  }
  
  protected virtual void ResetTimer() {
    Button.collider.enabled = false;
    ForgroundImage.fillAmount = 0;
    CurrentTime = 0;
    Filled = false;
  }
  
  void Update() {
    if (Filled) {
      return;
    }
    CurrentTime += Time.deltaTime;
    ForgroundImage.fillAmount = Mathf.Clamp(CurrentTime / RefillTime, 0.0f, 1.0f);
    if (CurrentTime >= RefillTime) {
      Filled = true;
      Button.collider.enabled = true;
    }
  }
  
  // The button's press
  void OnClick() {
    ResetTimer();
  }
}
