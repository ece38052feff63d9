/*
 * Checks the four boosters in a free match. Each tap spends one from the saved user's count and
 * from its button label. Speed and size wear off after a while, and the time button adds ten
 * seconds, then must refill before it can be used again. A count of zero leaves player, clock and
 * labels unchanged. Match sets all four counts after the menu is up and before level 2 loads, runs
 * three frames, then turns the AI off.
 */
using UnityEngine;
using Xunit;

// The boosters and the time button's refill.
public class BoosterTests {
  // A free match, the AI standing still, with this many of each booster.
  static GameManager Match(int boosters) {
    Play.Menu();
    User user = Levels.userData.user;
    // All four counts are set on the saved user before level 2 loads, so every booster label in
    // the match starts at this number.
    user.SuperShotBoosters = user.SpeedBoosters = user.SizeBoosters = user.TimeBoosters = boosters;
    Application.LoadLevel(2);
    Host.Frames(3);
    // With the opponent off, only the player and the test move the ball, so the positions and
    // score checked below depend on them alone.
    GameManager.instance.opponent.enabled = false;
    return GameManager.instance;
  }

  /// <summary>
  /// Reads the Label text under the named object. The time booster's count sits under the object
  /// named Button, while Levels.Click takes Time for it, as the first test shows.
  /// </summary>
  static string Count(string button) { return Play.Find(button).transform.FindChild("Label").GetComponent<UILabel>().text; }

  /// <summary>
  /// The time button's Background sprite has alpha 0.5 while the button is dim and 1 once it is
  /// usable.
  /// </summary>
  static UISprite TimeBackground() { return Play.Find("ExtraTime").transform.FindChild("Button").FindChild("Background").GetComponent<UISprite>(); }

  [Fact]
  public void SpeedSizeAndExtraTimeSpendABoosterEachForAWhile() {
    GameManager manager = Match(2);
    Assert.Equal(new[] { "2", "2", "2", "2" }, new[] { Count("SuperShot"), Count("Speed"), Count("Size"), Count("Button") });
    Levels.Click("Speed");
    Levels.Click("Size");
    // Speed lifts the player from his normal 0.08 to 0.12 and Size scales him to 1.4. Each click
    // takes one from both the label and the saved count, 2 to 1.
    Assert.Equal(0.12f, manager.player.speed);
    Assert.Equal(1.4f, manager.player.transform.localScale.x);
    Assert.Equal(new[] { "1", "1" }, new[] { Count("Speed"), Count("Size") });
    Assert.Equal(1, Levels.userData.user.SpeedBoosters);
    // 301 frames are enough for both boosts to wear off.
    Host.Frames(301);
    Assert.Equal(0.08f, manager.player.speed);
    Assert.Equal(1, manager.player.transform.localScale.x);
    // This brings the frames since the match began to 601, when the time button has refilled (see
    // the refill test), so the click below is accepted.
    Host.Frames(300);
    float clock = manager.Timer.currentTime;
    Levels.Click("Time");
    // One time booster adds exactly ten seconds to the clock.
    Assert.Equal(clock + 10, manager.Timer.currentTime);
    Assert.Equal("1", Count("Button"));
    Assert.Equal(1, Levels.userData.user.TimeBoosters);
  }

  [Fact]
  public void TheSuperShotGlidesBallAndPlayerInSlowMotionThenShoots() {
    GameManager manager = Match(1);
    Levels.Click("SuperShot");
    Assert.Equal("0", Count("SuperShot"));
    // The effect object appears as soon as the shot is bought.
    Assert.NotNull(Play.Find("PlayerFX"));
    // A named clip lets its playing show in the log as a line containing "sound Supershot played".
    manager.player.SupershotSound = new AudioClip { name = "Supershot" };
    // The ball lies 0.3 in front of and 0.15 below the player, within reach of the shot.
    manager.ball.transform.position = manager.player.transform.position + new Vector3(0.3f, -0.15f, 0);
    string log = Play.Log(() => Host.Frames(70));
    // Over 70 frames the shot's sound plays exactly once.
    Assert.Single(log.Split('\n'), line => line.Contains("sound Supershot played"));
    // Mid-shot, time runs at half speed, the HUD is gone and the stadium mesh is hidden. Player
    // and ball have glided to fixed points, with the ball 0.4 above the player.
    Assert.Equal(0.5f, Time.timeScale);
    Assert.Null(Play.Find("HUD"));
    Assert.False(Play.Find("Stadium").GetComponent<MeshRenderer>().enabled);
    Assert.Equal(new Vector3(-0.7f, 0.6f, 0), manager.player.transform.position);
    Assert.Equal(new Vector3(-0.7f, 1, 0), manager.ball.transform.position);
    Host.Frames(90);
    // 90 frames later the slow motion has ended and the HUD and stadium are back.
    Assert.Equal(1, Time.timeScale);
    Assert.NotNull(Play.Find("HUD"));
    Assert.True(Play.Find("Stadium").GetComponent<MeshRenderer>().enabled);
    Host.Frames(60);
    // Within 60 more frames the shot has scored, and the player's goals are shown first.
    Assert.Equal("1    :    0", Play.Text("Score"));
  }

  [Fact]
  public void ABoosterAtZeroChangesNothingAndTheTimeButtonStartsDim() {
    GameManager manager = Match(0);
    // With no time boosters, the button starts dim with its collider off.
    Assert.Equal(0.5f, TimeBackground().alpha);
    Assert.False(Play.Find("Button").GetComponent<Collider>().enabled);
    Host.Frames(700);
    // Even after 700 frames the fill stays at 0, because nothing refills without a booster.
    Assert.Equal(0, Play.Find("Fill").GetComponent<UISprite>().fillAmount);
    float clock = manager.Timer.currentTime;
    foreach (string button in new[] { "SuperShot", "Speed", "Size" }) Levels.Click(button);
    // Sending AddTime straight to the GameManager, with the button as argument, gets past the
    // disabled collider and must still add nothing.
    Play.Find("GameManager").SendMessage("AddTime", Play.Find("Button"));
    Host.Frames(60);
    Assert.Null(Play.Find("PlayerFX"));
    Assert.Equal(0.08f, manager.player.speed);
    Assert.Equal(1, manager.player.transform.localScale.x);
    // 60 frames take one second off the clock, so no ten seconds were added. The check allows two
    // decimals.
    Assert.Equal(clock - 1, manager.Timer.currentTime, 2);
    Assert.Equal(new[] { "0", "0", "0", "0" }, new[] { Count("SuperShot"), Count("Speed"), Count("Size"), Count("Button") });
  }

  [Fact]
  public void TheTimeButtonRefillsUntilFullAndGoesDimAfterTheLastBooster() {
    Match(1);
    UISprite fill = Play.Find("Fill").GetComponent<UISprite>();
    Collider button = Play.Find("Button").GetComponent<Collider>();
    Host.Frames(300);
    // The fill is half full after 300 frames, to one decimal, and the button stays off until the
    // fill is complete.
    Assert.Equal(0.5f, fill.fillAmount, 1);
    Assert.False(button.enabled);
    Host.Frames(301);
    // 601 frames in all fill it, which enables the button and lights its background.
    Assert.Equal(1, fill.fillAmount);
    Assert.True(button.enabled);
    Assert.Equal(1, TimeBackground().alpha);
    Levels.Click("Time");
    // The only booster has been spent, so 700 frames later the fill is still empty and the button
    // stays off and dim.
    Host.Frames(700);
    Assert.Equal(0, fill.fillAmount);
    Assert.False(button.enabled);
    Assert.Equal(0.5f, TimeBackground().alpha);
  }
}
