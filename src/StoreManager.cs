using UnityEngine;

// The store's manager; the leaderboard posts its user's wins.
public class StoreManager : MonoBehaviour {
  public UserData userData;
}
