using UnityEngine;

// One footballer of a multiplayer match: the local one sends its moves, the other's are buffered.
public class GooglePlayerNetwork {
  public bool isMine;
  public bool IsHost;
  public int mySkin = -1;
  public FootballPlayerController playerController;
  public networkState[] stateBuffer = new networkState[20];
  public int stateCount;
  public double InterpolationBackTime = 0.1;
  
  private bool isReady;
  
  // Setting the local player ready sends it with the selected skin; both ready starts the match
  public bool IsReady {
    get {
      return isReady;
    }
    set {
      isReady = value;
      GoogleNetworkManager manager = GoogleNetworkManager.Instance;
      if (isMine && value) {
        mySkin = GameManager.instance.FindSelectedSkin();
        manager.BrodcastReliableMessage(GoogleNetworkManager.Message(NetworkEventType.PlayerReady, mySkin));
      }
      if (value && manager.localPlayer.isReady && manager.syncedPlayer.isReady) {
        GameManager.instance.StartMultiplayerGame();
      }
    }
  }
  
  public void SetController(FootballPlayerController controller) {
    playerController = controller;
    controller.SetPlayerNetwork(this);
  }
  
  public void BrodcastPosition(Vector3 position) {
    GoogleNetworkManager.Instance.BrodcastReliableMessage(GoogleNetworkManager.Message(NetworkEventType.PlayerPosition, position.x, position.y, position.z));
  }
  
  public void BroadcastAnimState(CharacterAnimation animation) {
    GoogleNetworkManager.Instance.BrodcastReliableMessage(GoogleNetworkManager.Message(NetworkEventType.PlayerAnimation, (float) animation));
  }
}
