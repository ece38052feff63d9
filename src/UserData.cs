using UnityEngine;

// Asset holding the user; one asset serves every scene, so coins and boosters carry over.
public class UserData : ScriptableObject {
  public User user;
  
  void OnEnable() {
    user = new User();
  }
}
