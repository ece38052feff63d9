/*
 * Checks the boot scene: Levels.Start opens level 0, which moves on to the menu (level 1) within
 * two frames and removes its LoadMain object. The four service objects created at boot outlive
 * that load and the load of the match. Loading level 0 again from the menu leaves one of each and
 * does not log in a second time.
 */
using UnityEngine;
using Xunit;

public class BootTests {
  [Fact]
  public void LoadMainOpensTheMenuAndTheBootObjectsLiveOn() {
    Levels.Start(null);
    Assert.Equal(0, Application.loadedLevel);
    Host.Frames(2);
    Assert.Equal(1, Application.loadedLevel);
    Assert.Null(Play.Find("LoadMain"));
    foreach (string name in new[] { "GameEnvironment", "GameCenterLeaderboard", "AppleIAdAgent", "GoogleNetworkManager" }) {
      Assert.NotNull(Play.Find(name));
    }
    Application.LoadLevel(2);
    Host.Frames(2);
    Assert.NotNull(Play.Find("GoogleNetworkManager"));
    Assert.NotNull(Play.Find("GameEnvironment"));
  }

  [Fact]
  public void LoadingLevel0AgainKeepsOneOfEachBootObjectAndLogsInOnce() {
    Play.Menu();
    string log = Play.Log(() => {
      Application.LoadLevel(0);
      Host.Frames(3);
    });
    Assert.Equal(1, Application.loadedLevel);
    foreach (string name in new[] { "GameEnvironment", "GameCenterLeaderboard", "AppleIAdAgent", "GoogleNetworkManager" }) {
      Assert.Single(Host.Objects, o => o.name == name);
    }
    Assert.DoesNotContain("logged in", log);
  }
}
