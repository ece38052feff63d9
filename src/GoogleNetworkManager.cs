/*
 * Connects Google Play events to the match. When a room connects, it creates network records for
 * both footballers and the ball, marks the game as multiplayer and loads scene 2. Each incoming
 * message is then dispatched by its first byte to those records, the ball or GameManager.instance.
 * Sending goes through BrodcastReliableMessage and needs room, which is set only in
 * OnRoomConnected. Message and Read share one layout: a type byte followed by 4-byte floats.
 */
using System;
using UnityEngine;

// Made in scene 0 and kept: starts a match when Google Play connects a room, and hands each
// message on by its first byte.
public class GoogleNetworkManager : MonoBehaviour {
  public static GoogleNetworkManager Instance;
  
  public bool isMultiplayerGame;
  public GooglePlayerNetwork localPlayer;
  public GooglePlayerNetwork syncedPlayer;
  public GoogleBallNetwork ball;
  public GoogleRoom room;
  public float sendRate = 10.0f;                  // Ball states a second from the host
  
  void Awake() {
    // A later copy, for example when scene 0 loads again, destroys itself before subscribing, so
    // each handler is added only once.
    if (Instance != null) {
      Destroy(gameObject);
      return;
    }
    Instance = this;
    DontDestroyOnLoad(gameObject);
    GoogleGPGS.Instance().RoomConnected += OnRoomConnected;
    GoogleGPGS.Instance().MessageReceived += OnMessageReceived;
    GoogleGPGS.Instance().ParticipantLeft += OnParticipantLeft;
  }
  
  private void OnRoomConnected(GoogleRoom connectedRoom) {
    room = connectedRoom;
    localPlayer = new GooglePlayerNetwork { isMine = true, IsHost = room.IsHost };
    // The other side's host flag is the opposite of this side's.
    syncedPlayer = new GooglePlayerNetwork { IsHost = !room.IsHost };
    ball = new GoogleBallNetwork();
    isMultiplayerGame = true;
    Persistent.Instance.gameType = Persistent.GameType.Multiplayer;
    Application.LoadLevel(2);
  }
  
  private void OnMessageReceived(string senderId, byte[] message) {
    // An empty message throws here; a type byte with no case below is ignored.
    NetworkEventType type = (NetworkEventType) message[0];
    switch (type) {
    case NetworkEventType.PlayerPosition:
      networkState.Push(syncedPlayer.stateBuffer, ref syncedPlayer.stateCount, new Vector3(Read(message, 0), Read(message, 1), Read(message, 2)));
      break;
    case NetworkEventType.PlayerAnimation:
      // Animations travel as floats, so Shoot (3) arrives as 3.0f and is cast back.
      syncedPlayer.playerController.ChangeAnimationState((CharacterAnimation) Read(message, 0));
      break;
    case NetworkEventType.PlayerReady:
      syncedPlayer.mySkin = (int) Read(message, 0);
      syncedPlayer.IsReady = true;
      break;
    case NetworkEventType.BallPosition:
      ball.RecievePosition(new Vector3(Read(message, 0), Read(message, 1), Read(message, 2)), new Vector2(Read(message, 3), Read(message, 4)));
      break;
    case NetworkEventType.BallForce:
      GameManager.instance.ball.AddRecievedForce(new Vector2(Read(message, 0), Read(message, 1)));
      break;
    case NetworkEventType.BallAngularVelocity:
      GameManager.instance.ball.rigidbody2D.angularVelocity = Read(message, 0);
      break;
    // Both score events reach one handler, which tells them apart by the type passed in.
    case NetworkEventType.ScoreOpponent:
    case NetworkEventType.ScorePlayer:
      GameManager.instance.RecievedNetworkUpdate(type);
      break;
    case NetworkEventType.GameFinished:
      GameManager.instance.RecieveGameFinished();
      break;
    }
  }
  
  private void OnParticipantLeft(string participantId) {
    GameManager.instance.OtherPlayerQuit();
  }
  
  // Leaves the room; the next match is a single player one
  public void GameEnded() {
    GoogleGPGS.Instance().LeaveRoom(room.roomId);
    isMultiplayerGame = false;
  }
  
  public void BrodcastReliableMessage(byte[] message) {
    GoogleGPGS.Instance().BroadcastReliableMessage(room.roomId, message);
  }
  
  // Both players kick off again
  public void StartNewGame() {
    // Setting false goes through the property but neither broadcasts nor starts a match; it only
    // clears both flags for the next kickoff.
    localPlayer.IsReady = false;
    syncedPlayer.IsReady = false;
  }
  
  // A message: its type, then each value in four bytes
  public static byte[] Message(NetworkEventType type, params float[] values) {
    // Two values make 9 bytes: the type at 0, the first float in bytes 1 to 4 and the second in 5
    // to 8. BitConverter uses the machine's byte order on both sides.
    byte[] message = new byte[1 + 4 * values.Length];
    message[0] = (byte) type;
    for (int i = 0; i < values.Length; i++) {
      BitConverter.GetBytes(values[i]).CopyTo(message, 1 + 4 * i);
    }
    return message;
  }
  
  private static float Read(byte[] message, int index) {
    // Index counts values, not bytes, so index 1 reads bytes 5 to 8. A message too short for the
    // index throws.
    return BitConverter.ToSingle(message, 1 + 4 * index);
  }
}
