/*
 * Drives single-player matches with key presses and frames, and checks scoring, resets, ball
 * contact, the AI, the clock, pausing, sound, camera fit and animation flags. Most tests start
 * from Match, which turns the AI off; the AI test calls Play.Match itself so the opponent plays.
 * PlaceBall sets a position and zeroes the velocity, so the ball starts from rest where a check
 * needs it. The score label shows the player's goals, then the opponent's, with four spaces on
 * each side of the colon.
 */
using UnityEngine;
using Xunit;

// The single-player match.
public class MatchTests {
  // A free match with the AI standing still.
  static GameManager Match() {
    GameManager manager = Play.Match();
    manager.opponent.enabled = false;
    return manager;
  }

  static void PlaceBall(GameManager manager, float x, float y) {
    manager.ball.transform.position = new Vector3(x, y, 0);
    manager.ball.rigidbody2D.velocity = new Vector2(0, 0);
  }

  [Fact]
  public void TheChargedShotScoresInTheOpponentsGoal() {
    GameManager manager = Match();
    // The player wears the first skin.
    Assert.Equal("Skin 1", manager.player.GetComponentInChildren<Renderer>().material.name);
    Assert.NotNull(manager.opponent);
    Assert.True(Play.Find("PowerButtons").activeSelf);
    Vector3 start = manager.player.transform.position;
    // Holding right for 20 frames carries him more than half a unit.
    Play.Hold(KeyCode.RightArrow, 20);
    Assert.True(manager.player.transform.position.x > start.x + 0.5f);
    Vector3 at = manager.player.transform.position;
    PlaceBall(manager, at.x + 0.3f, 0.15f);
    // Pressing without releasing charges the shot, and 60 frames fill the shoot button past 0.4.
    Host.Press(KeyCode.Space);
    Host.Frames(60);
    Assert.True(manager.hudManager.ShootButton.fillAmount > 0.4f);
    Play.Hold(KeyCode.Space, 0);
    // Ending the charge empties the button and sends the ball off at more than 5 to the right.
    Assert.Equal(0, manager.hudManager.ShootButton.fillAmount);
    Assert.True(manager.ball.rigidbody2D.velocity.x > 5);
    Host.Frames(50);
    // Within 50 frames the ball is in the right goal, which counts for the player: 1 to 0.
    Assert.Equal("1    :    0", Play.Text("Score"));
    Host.Frames(60);
    // 60 more frames reset the kickoff, with the player back at his start and the ball at x 0.
    Assert.Equal(start, manager.player.transform.position);
    Assert.Equal(0, manager.ball.transform.position.x);
  }

  [Fact]
  public void GoalsCountBySideOnceAWindowAndTheResetComesASecondLater() {
    GameManager manager = Match();
    manager.player.transform.position = new Vector3(1, 0.3f, 0);
    // A ball at x -3.1 is in the left goal, which counts for the opponent, so one frame gives 0 to
    // 1.
    PlaceBall(manager, -3.1f, 0.15f);
    Host.Frame();
    Assert.Equal("0    :    1", Play.Text("Score"));
    Host.Frames(30);
    // A goal raised during the reset window is not counted, and the ball has not been moved yet.
    manager.MyGoals++;
    Assert.Equal(0, manager.MyGoals);
    Assert.Equal(-3.1f, manager.ball.transform.position.x);
    Host.Frames(31);
    // After 61 frames the reset has run: the player is back at (-1.5, 0.3) and the ball at x 0, so
    // the right goal counts again.
    Assert.False(manager.resetingGame);
    Assert.Equal(new Vector3(-1.5f, 0.3f, 0), manager.player.transform.position);
    Assert.Equal(0, manager.ball.transform.position.x);
    PlaceBall(manager, 3.1f, 0.15f);
    Host.Frame();
    Assert.Equal("1    :    1", Play.Text("Score"));
  }

  [Fact]
  public void ABallOnABorderPutsEveryoneBack() {
    GameManager manager = Match();
    manager.player.transform.position = new Vector3(1, 0.3f, 0);
    // A ball at height 2.9 counts as out. One frame puts it back at (0, 1) and the player at his
    // start, with no goal.
    PlaceBall(manager, 0, 2.9f);
    Host.Frame();
    Assert.Equal(new Vector3(0, 1, 0), manager.ball.transform.position);
    Assert.Equal(new Vector3(-1.5f, 0.3f, 0), manager.player.transform.position);
    Assert.Equal("0    :    0", Play.Text("Score"));
  }

  [Fact]
  public void ABallInFrontIsShotABallBehindIsFlippedAndABallAboveIsHeaded() {
    GameManager manager = Match();
    Vector3 at = manager.player.transform.position;
    PlaceBall(manager, at.x + 0.3f, 0.15f);
    // A ball 0.3 in front is shot forwards by one frame of Space.
    Play.Hold(KeyCode.Space, 1);
    Assert.True(manager.ball.rigidbody2D.velocity.x > 0);
    PlaceBall(manager, at.x - 0.3f, 0.15f);
    Play.Hold(KeyCode.Space, 1);
    // The same ball 0.3 behind is flipped backwards and upwards faster than 4.
    Assert.True(manager.ball.rigidbody2D.velocity.x < 0);
    Assert.True(manager.ball.rigidbody2D.velocity.y > 4);
    PlaceBall(manager, at.x, at.y + 0.75f);
    // A ball 0.75 above, with Up held for 10 frames, is headed upwards.
    Play.Hold(KeyCode.UpArrow, 10);
    Assert.True(manager.ball.rigidbody2D.velocity.y > 0);
  }

  [Fact]
  public void TheAIRunsToTheBallAndKicksItTowardsThePlayersGoal() {
    GameManager manager = Play.Match();
    PlaceBall(manager, 0.5f, 0.15f);
    // Within 40 frames the AI has run left from its side and kicked the ball towards the player's
    // goal on the left.
    Host.Frames(40);
    Assert.True(manager.ball.rigidbody2D.velocity.x < 0);
    Assert.True(manager.opponent.transform.position.x < 1.5f);
    // Once the ball has left its reach, it is kicked as it comes back, and not again while it stays
    Vector3 at = manager.opponent.transform.position;
    // Trace: at i = 0 the ball is a unit to its left, out of reach, and stays at rest. At i = 1 it
    // is back at its feet and is kicked left. At i = 2 it is still there and is not kicked again.
    float[] xs = { at.x - 1, at.x, at.x };
    float[] kicked = { 0, 1, 0 };
    for (int i = 0; i < xs.Length; i++) {
      PlaceBall(manager, xs[i], at.y);
      Host.Frame();
      Assert.Equal(kicked[i] == 1, manager.ball.rigidbody2D.velocity.x < 0);
    }
  }

  [Fact]
  public void TheClockCountsDownAndItsEndFreezesTheMatchAndSlidesTheWindowIn() {
    GameManager manager = Match();
    // At 11 seconds, two frames show 00:10 as minutes and seconds.
    manager.Timer.currentTime = 11;
    Host.Frames(2);
    Assert.Equal("00:10", Play.Text("Timer"));
    Host.Frames(60);
    // In the last seconds the timer is scaled up beyond 1.
    Assert.True(manager.Timer.transform.localScale.x > 1);
    Host.Frames(600);
    // 600 more frames run the clock out, which freezes time at scale 0 and hides the HUD.
    Assert.True(manager.GameFinished);
    Assert.Equal(0, Time.timeScale);
    Assert.Null(Play.Find("HUD"));
    Host.Frames(30);
    // Although time is frozen, the game-over window still slides to the centre within 30 frames.
    Assert.Equal(Vector3.zero, manager.GameOverWindow.transform.localPosition);
    Play.Hold(KeyCode.Escape, 1);
    // Escape after the end does not pause.
    Assert.False(manager.gamePaused);
  }

  [Fact]
  public void EscapePausesAndResumesAndThePauseWindowRestartsOrGivesUp() {
    GameManager manager = Match();
    Play.Hold(KeyCode.Escape, 1);
    // The first Escape stops time, and the pause window reaches the centre within 30 frames.
    Assert.Equal(0, Time.timeScale);
    Host.Frames(30);
    Assert.Equal(Vector3.zero, manager.PauseWindow.transform.localPosition);
    Play.Hold(KeyCode.Escape, 1);
    Assert.Equal(1, Time.timeScale);
    // The second Escape resumes, and the third pauses again so that Restart can be clicked.
    Play.Hold(KeyCode.Escape, 1);
    Levels.Click("Restart");
    Host.Frames(2);
    Assert.Equal(1, Time.timeScale);
    // Restart builds a new GameManager with time running, and Giveup returns to the menu, level 1.
    Assert.NotSame(manager, GameManager.instance);
    Levels.Click("Giveup");
    Host.Frame();
    Assert.Equal(1, Application.loadedLevel);
  }

  [Fact]
  public void TheSoundButtonFlipsTheSavedSettingThatTheNextMatchReadsBack() {
    GameManager manager = Match();
    // The match starts here with sound off. A click saves SoundsOn as 1 and starts the music.
    Assert.Equal("SoundOff", manager.SoundSprite.spriteName);
    Levels.Click("SoundButton");
    Assert.Equal(1, PlayerPrefs.GetInt("SoundsOn"));
    Assert.Equal("SoundOn", manager.SoundSprite.spriteName);
    Assert.True(manager.audio.isPlaying);
    Application.LoadLevel(2);
    Host.Frames(2);
    // The next match reads the saved setting back, and another click saves 0 and stops the music.
    Assert.Equal("SoundOn", GameManager.instance.SoundSprite.spriteName);
    Assert.True(GameManager.instance.audio.isPlaying);
    Levels.Click("SoundButton");
    Assert.Equal(0, PlayerPrefs.GetInt("SoundsOn"));
    Assert.False(GameManager.instance.audio.isPlaying);
  }

  [Fact]
  public void TheCameraFitsSixteenByNineThreeByTwoAndFourByThreeAndLeavesOtherRatios() {
    Play.Menu();
    // Each row is width, height and expected camera z in hundredths. 16:9 gives -1.86, 3:2 gives
    // -2.25, 4:3 gives -2.5, and a square screen gives -3.
    foreach (int[] screen in new[] { new[] { 1280, 720, -186 }, new[] { 960, 640, -225 }, new[] { 1024, 768, -250 }, new[] { 1000, 1000, -300 } }) {
      Screen.width = screen[0];
      Screen.height = screen[1];
      Application.LoadLevel(2);
      Host.Frames(2);
      Assert.Equal(screen[2] / 100f, Camera.main.transform.position.z, 3);
    }
  }

  [Fact]
  public void RunIsHeldWhileRunningAndAJumpIsPulsedForOneFrame() {
    GameManager manager = Match();
    Animator animator = manager.player.GetComponentInChildren<Animator>();
    Host.Press(KeyCode.RightArrow);
    Host.Frames(10);
    // Run stays set while right is held and clears within two frames of release.
    Assert.True(animator.GetBool("Run"));
    Host.Release(KeyCode.RightArrow);
    Host.Frames(2);
    Assert.False(animator.GetBool("Run"));
    Host.Press(KeyCode.UpArrow);
    Host.Frame();
    // Jump-Header is true for the one frame after Up is pressed and false on the next, though Up
    // is still held.
    Assert.True(animator.GetBool("Jump-Header"));
    Host.Frame();
    Assert.False(animator.GetBool("Jump-Header"));
  }
}
