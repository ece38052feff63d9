/*
 * Plays a two-sided football match through the menu's Multiplayer button, with the other
 * participant faked by handing encoded messages to GoogleGPGS and checked by reading back what
 * this side sent. Room picks this side's role, Peer injects an incoming message and Sent filters
 * the outgoing queue by event type. The tests cover the kickoff handshake, syncing of moves,
 * animations and ball force, host-only scoring and match end, buffered playback of remote states,
 * leaving the room, and a DataSerializer round trip.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The multiplayer match over the Google Play stand-in, in both roles, and DataSerializer.
public class MultiplayerTests {
  // Connects a room from the menu's button; the other participant hosts unless this side does.
  static GoogleGPGS Room(bool host) {
    Play.Menu();
    GoogleGPGS google = GoogleGPGS.Instance();
    // Setting the other participant's id before the click is what makes this side the client,
    // which then spawns on the right and only mirrors the host's score.
    if (!host) google.otherParticipantId = "p1";
    Levels.Click("Multiplayer");
    Host.Frames(3);
    return google;
  }

  /// <summary>
  /// Peer builds the message with the same encoder this side sends with, so the float values arrive
  /// exactly as a real peer would write them.
  /// </summary>
  static void Peer(NetworkEventType type, params float[] values) {
    GoogleGPGS.Instance().DeliverMessage(GoogleNetworkManager.Message(type, values));
  }

  static byte[][] Sent(NetworkEventType type) {
    return GoogleGPGS.Instance().Sent.Select(m => m.Data).Where(d => d[0] == (byte)type).ToArray();
  }

  /// <summary>
  /// Local and Synced stay null until both sides are ready, so tests call them only after both
  /// kickoffs.
  /// </summary>
  static FootballPlayerController Local() { return GoogleNetworkManager.Instance.localPlayer.playerController; }
  static FootballPlayerController Synced() { return GoogleNetworkManager.Instance.syncedPlayer.playerController; }

  [Fact]
  public void TheHostKicksOffSendsItsMovesAndReplaysThePeers() {
    GoogleGPGS google = Room(true);
    Assert.Equal(Persistent.GameType.Multiplayer, Persistent.Instance.gameType);
    Assert.NotNull(Play.Find("KickoffWindow"));
    Levels.Click("Kickoff");
    // The host's ready message carries 1; the client tests receive 1 from the host, while the host
    // tests receive 0 from the client.
    Assert.Equal(GoogleNetworkManager.Message(NetworkEventType.PlayerReady, 1), Sent(NetworkEventType.PlayerReady).Single());
    // Clicking Kickoff on one side alone spawns nothing; the match starts only once the peer's
    // PlayerReady also arrives.
    Assert.Null(Local());
    Peer(NetworkEventType.PlayerReady, 0);
    Host.Frames(2);
    Assert.Null(Play.Find("KickoffWindow"));
    Assert.Null(Play.Find("PowerButtons"));
    Assert.Equal(-1.5f, Local().transform.position.x);
    Assert.Equal(1.5f, Synced().transform.position.x);
    Assert.Equal("Skin 0", Synced().GetComponentInChildren<Renderer>().material.name);
    Assert.NotEmpty(Sent(NetworkEventType.BallPosition));
    Play.Hold(KeyCode.RightArrow, 10);
    Assert.NotEmpty(Sent(NetworkEventType.PlayerPosition));
    Play.Hold(KeyCode.UpArrow, 1);
    Assert.Equal((float)CharacterAnimation.Jump, System.BitConverter.ToSingle(Sent(NetworkEventType.PlayerAnimation).Single(), 1));
    // Twenty positions stepping 0.05 leftward from 1.5 end at 0.55, so the synced player passes
    // below 1 even though it plays buffered states.
    for (int i = 0; i < 20; i++) {
      Peer(NetworkEventType.PlayerPosition, 1.5f - 0.05f * i, 0.3f, 0);
      Host.Frame();
    }
    Assert.True(Synced().transform.position.x < 1);
    Peer(NetworkEventType.PlayerAnimation, (float)CharacterAnimation.Shoot);
    Assert.True(Synced().GetComponentInChildren<Animator>().GetBool("Shoot"));
    // A force of 100 on x from the peer is applied to this side's ball and gives it a rightward
    // velocity.
    Peer(NetworkEventType.BallForce, 100, 0);
    Assert.True(GameManager.instance.ball.rigidbody2D.velocity.x > 1);
  }

  [Fact]
  public void OnlyTheHostCountsGoalsAndEndsTheMatch() {
    Room(true);
    Levels.Click("Kickoff");
    Peer(NetworkEventType.PlayerReady, 0);
    GameManager manager = GameManager.instance;
    // Placing the ball at 3.1 puts it past the right goal; the host scores it 1:0 and tells the
    // peer once.
    manager.ball.transform.position = new Vector3(3.1f, 0.15f, 0);
    Host.Frame();
    Assert.Equal("1    :    0", Play.Text("Score"));
    Assert.Single(Sent(NetworkEventType.ScorePlayer));
    Host.Frames(61);
    manager.ball.transform.position = new Vector3(-3.1f, 0.15f, 0);
    Host.Frame();
    Assert.Single(Sent(NetworkEventType.ScoreOpponent));
    Assert.Equal("1    :    1", Play.Text("Score"));
    // A timer just above zero runs out within two frames, and only the host then finishes and
    // sends GameFinished.
    manager.Timer.currentTime = 0.01f;
    Host.Frames(2);
    Assert.True(manager.GameFinished);
    Assert.Single(Sent(NetworkEventType.GameFinished));
  }

  [Fact]
  public void TheClientKicksOffOnTheRightAndMirrorsTheHostsScore() {
    Room(false);
    Peer(NetworkEventType.PlayerReady, 1);
    Assert.Null(Local());
    Levels.Click("Kickoff");
    Host.Frames(2);
    Assert.Equal(1.5f, Local().transform.position.x);
    Assert.True(Local().ShootPower.x < 0);
    Assert.True(Local().isOnRight);
    GameManager manager = GameManager.instance;
    // On the client the same ball position neither changes the score nor sends anything, because
    // scores come only from the host's messages.
    manager.ball.transform.position = new Vector3(3.1f, 0.15f, 0);
    Host.Frame();
    Assert.Equal("0    :    0", Play.Text("Score"));
    Assert.Empty(Sent(NetworkEventType.ScorePlayer));
    // The host's ScoreOpponent raises the right-hand number, just as it does on the host's own
    // label, so both sides show the same score.
    Peer(NetworkEventType.ScoreOpponent);
    Assert.Equal("0    :    1", Play.Text("Score"));
    Host.Frames(61);
    Peer(NetworkEventType.ScorePlayer);
    Assert.Equal("1    :    1", Play.Text("Score"));
    Assert.Equal(new[] { 1, 1 }, new[] { manager.MyGoals, manager.HisGoals });
    manager.Timer.currentTime = 0.01f;
    Host.Frames(2);
    // The client's own timer running out does not end the match; the host's GameFinished does, and
    // it also freezes time.
    Assert.False(manager.GameFinished);
    Peer(NetworkEventType.GameFinished);
    Assert.True(manager.GameFinished);
    Assert.Equal(0, Time.timeScale);
  }

  [Fact]
  public void TheClientsBallAndTheHostsPlayerPlayTheTwoBufferedStatesAroundATenthOfASecondAgo() {
    Room(false);
    Peer(NetworkEventType.PlayerReady, 1);
    Levels.Click("Kickoff");
    Transform ball = GameManager.instance.ball.transform;
    // Two states are buffered 15 frames apart, at x 0 and then at x 1. Playing a tenth of a second
    // behind puts both the ball and the synced player about two thirds of the way between them.
    Peer(NetworkEventType.BallPosition, 0, 0.15f, 0, 0, 0);
    Peer(NetworkEventType.PlayerPosition, 0, 0.3f, 0);
    Host.Frames(15);
    Peer(NetworkEventType.BallPosition, 1, 0.15f, 0, 0, 0);
    Peer(NetworkEventType.PlayerPosition, 1, 0.3f, 0);
    Host.Frame();
    Assert.Equal(0.67f, ball.position.x, 2);
    Assert.Equal(0.67f, Synced().transform.position.x, 2);
  }

  [Fact]
  public void GivingUpOrThePeerLeavingLeavesTheRoomAndRestartNeedsANewKickoff() {
    GoogleGPGS google = Room(true);
    Levels.Click("Kickoff");
    Peer(NetworkEventType.PlayerReady, 0);
    // Restart clears this side's readiness, so the kickoff window has to be used again before play
    // resumes.
    Levels.Click("Restart");
    Host.Frames(3);
    Assert.False(GoogleNetworkManager.Instance.localPlayer.IsReady);
    Assert.NotNull(Play.Find("KickoffWindow"));
    // Whether the peer leaves or this side gives up, the game returns to level 1, the room is
    // closed and multiplayer mode is off.
    google.OtherParticipantLeaves();
    Host.Frame();
    Assert.Equal(1, Application.loadedLevel);
    Assert.Null(google.GetCurrentRoom());
    Assert.False(GoogleNetworkManager.Instance.isMultiplayerGame);
    Levels.Click("Multiplayer");
    Host.Frames(3);
    Levels.Click("Giveup");
    Host.Frame();
    Assert.Equal(1, Application.loadedLevel);
    Assert.Null(google.GetCurrentRoom());
  }

  [Fact]
  public void DataSerializerTurnsAnObjectIntoBytesAndBack() {
    CoinsPackage package = new CoinsPackage { name = "Small", SKU_ID = "coins_100", amount = 100 };
    // The round trip has to keep every field, both the strings and the integer amount.
    CoinsPackage copy = DataSerializer.DeserializeObject<CoinsPackage>(DataSerializer.SerializeObject(package));
    Assert.Equal(new object[] { "Small", "coins_100", 100 }, new object[] { copy.name, copy.SKU_ID, copy.amount });
  }
}
