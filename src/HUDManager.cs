using UnityEngine;

// The match's on-screen controls: the shot's charge, the booster buttons and their counts.
public class HUDManager : MonoBehaviour {
  public GameObject OnScreenGUI;                  // Root of the on-screen GUI
  public UISprite ShootButton;                    // Fills with the shot's charge
  public GameObject PowerButtons;                 // Root of the booster buttons
  public GameObject SuperShotButton;
  public GameObject SpeedButton;
  public GameObject SizeButton;
  public GameObject TimeButton;
  
  // A charge of 3 fills the button
  public void UpdateShootButtonProgress(float progress) {
    ShootButton.fillAmount = Mathf.Clamp(progress / 3.0f, 0.0f, 1.0f);
  }
  
  public void HideGUI() {
    OnScreenGUI.SetActive(false);
  }
  
  public void ShowGUI() {
    OnScreenGUI.SetActive(true);
  }
  
  public void HidePowerButtons() {
    PowerButtons.SetActive(false);
  }
  
  // Shows the booster buttons, each with the user's count on its label
  public void ShowPowerButton(UserData userData) {
    PowerButtons.SetActive(true);
    ShowCount(SuperShotButton, userData.user.SuperShotBoosters);
    ShowCount(SpeedButton, userData.user.SpeedBoosters);
    ShowCount(SizeButton, userData.user.SizeBoosters);
    ShowCount(TimeButton, userData.user.TimeBoosters);
  }
  
  private void ShowCount(GameObject button, int count) {
    button.transform.FindChild("Label").GetComponent<UILabel>().text = count.ToString();
  }
}
