/*
 * Checks the menu scene and what outlives it. Choosing a language relabels texts, fonts and the
 * title picture. The play buttons set the game type, and the game-over window pays coins by result
 * and type. The user is saved to a preference file on pause and on quit and is read back at the
 * next start. The leaderboard logs in and posts the win count. GameOver plays a match, forces a
 * score by raising the goal counts, and finishes it. Tests that pass one temp file path to
 * Play.Menu or Play.Match carry saved data across starts.
 */
using System.IO;
using ArabicSupport;
using UnityEngine;
using Xunit;

// The menu, the languages, the game-over coins, the saved user and the leaderboard.
public class MenuTests {
  [Fact]
  public void ChoosingALanguageRefillsEveryLabelAtOnce() {
    Play.Menu();
    UILabel play = Play.Find("PlayFree").transform.FindChild("Label").GetComponent<UILabel>();
    Assert.Equal("Play Free", play.text);
    Assert.Equal("EnglishFont", play.font.name);
    Levels.Click("Arabic");
    Assert.Equal(User.Languages.Arabic, Levels.userData.user.LanguageSelected);
    // Arabic text is compared in its ArabicFixer.Fix form, which is what the labels hold.
    Assert.Equal(ArabicFixer.Fix("العب مجانا"), play.text);
    Assert.Equal("ArabicFont", play.font.name);
    Assert.Equal(ArabicFixer.Fix("كرة الرأس"), Play.Text("Title"));
    // The title picture's name carries the language, here "7 Arabic".
    Assert.Equal("7 Arabic", Play.Find("Title").GetComponent<UITexture>().mainTexture.name);
    Levels.Click("English");
    Assert.Equal("Play Free", play.text);
    Assert.Equal("7 English", Play.Find("Title").GetComponent<UITexture>().mainTexture.name);
  }

  [Fact]
  public void ATextIdThatNoEntryHasLeavesTheLabelEmpty() {
    Play.Menu();
    GameObject unknown = new GameObject("Unknown");
    unknown.AddComponent<UILabel>();
    unknown.AddComponent<LanguageLabel>().TextID = 99;
    Host.Frame();
    // After one frame a label with TextID 99 still holds null.
    Assert.Null(unknown.GetComponent<UILabel>().text);
  }

  [Fact]
  public void ThePlayButtonsStartAFreeOrPaidMatchOrAskForAQuickGame() {
    Play.Menu();
    Levels.Click("PlayPaid");
    Host.Frames(2);
    // PlayPaid loads a match with an opponent within two frames, and Giveup leads back to the
    // menu.
    Assert.Equal(Persistent.GameType.Paid, Persistent.Instance.gameType);
    Assert.NotNull(GameManager.instance.opponent);
    Levels.Click("Giveup");
    Host.Frame();
    Levels.Click("PlayFree");
    Host.Frame();
    Assert.Equal(Persistent.GameType.Free, Persistent.Instance.gameType);
    // PlayFree reaches level 2 within a single frame.
    Assert.Equal(2, Application.loadedLevel);
    Levels.Click("Giveup");
    Host.Frame();
    Levels.Click("Multiplayer");
    // Multiplayer has a room at once, and two frames later the kickoff window is up.
    Assert.True(GoogleGPGS.Instance().GetCurrentRoom() != null);
    Host.Frames(2);
    Assert.Equal(Persistent.GameType.Multiplayer, Persistent.Instance.gameType);
    Assert.NotNull(Play.Find("KickoffWindow"));
  }

  // Ends a match of this type and score, with the user's coins, and gives the game-over window.
  static GameOverWindow GameOver(Persistent.GameType type, int mine, int his, int coins, User.Languages language = User.Languages.English) {
    GameManager manager = Play.Match();
    Persistent.Instance.gameType = type;
    Levels.userData.user.Coins = coins;
    Levels.userData.user.LanguageSelected = language;
    for (int i = 0; i < mine + his; i++) {
      // The reset flag is cleared before each goal, since a goal during the reset window is not
      // counted.
      manager.resetingGame = false;
      if (i < mine) manager.MyGoals++;
      else manager.HisGoals++;
    }
    manager.FinishGame();
    // One frame after FinishGame, the window shows the result.
    Host.Frame();
    return manager.GameOverWindow.GetComponent<GameOverWindow>();
  }

  [Fact]
  public void AWinShowsItsTextAddsItsCoinsAndCountsTheWinBackInTheMenu() {
    GameOverWindow window = GameOver(Persistent.GameType.Paid, 3, 1, 100);
    Assert.Equal("You Won!", window.WinLoseLabel.text);
    // A paid 3 to 1 win pays 70, so 100 coins become 170, and counts one game won.
    Assert.Equal("+70", window.CoinsLabel.text);
    Assert.Equal(170, Levels.userData.user.Coins);
    Assert.Equal(1, Levels.userData.user.GamesWon);
    Levels.Click("BackToMenu");
    Host.Frame();
    // After BackToMenu the menu reads the same 170 coins.
    Assert.Equal(170, Play.Find("MenuManager").GetComponent<MenuManager>().userData.user.Coins);
  }

  [Fact]
  public void TheCoinTableGoesByResultAndGameType() {
    int[][] cases = {
      // game type, my goals, his goals, coins added, games won
      new[] { (int)Persistent.GameType.Multiplayer, 2, 0, 70, 1 },
      new[] { (int)Persistent.GameType.Free, 1, 0, 10, 0 },
      new[] { (int)Persistent.GameType.Paid, 1, 1, 50, 0 },
      new[] { (int)Persistent.GameType.Free, 0, 0, 0, 0 },
      new[] { (int)Persistent.GameType.Paid, 0, 2, 0, 0 },
    };
    // Every row starts a fresh match with 100 coins. A multiplayer 2 to 0 pays 70 and counts a
    // win, a free 1 to 0 pays 10 and counts none, a paid draw pays 50, and a free draw or a paid
    // loss pays nothing.
    foreach (int[] c in cases) {
      GameOver((Persistent.GameType)c[0], c[1], c[2], 100);
      Assert.Equal(100 + c[3], Levels.userData.user.Coins);
      Assert.Equal(c[4], Levels.userData.user.GamesWon);
    }
  }

  [Fact]
  public void APaidGameLeavingFewerThanFiftyCoinsDisablesRestart() {
    GameOverWindow window = GameOver(Persistent.GameType.Paid, 0, 1, 49, User.Languages.Arabic);
    // A paid loss leaving 49 coins turns Restart off, and the losing text is in Arabic with its
    // font.
    Assert.False(window.RestartButton.collider.enabled);
    Assert.Equal(ArabicFixer.Fix("لقد خسرت"), window.WinLoseLabel.text);
    Assert.Equal("ArabicFont", window.WinLoseLabel.font.name);
    Levels.Click("PlayAgain");
    Host.Frame();
    // PlayAgain then does nothing, and time stays frozen.
    Assert.Equal(0, Time.timeScale);
    // Exactly 50 coins keep Restart on, and a free game keeps it on even with no coins.
    Assert.True(GameOver(Persistent.GameType.Paid, 0, 1, 50).RestartButton.collider.enabled);
    Assert.True(GameOver(Persistent.GameType.Free, 0, 1, 0).RestartButton.collider.enabled);
  }

  [Fact]
  public void TheUserIsSavedOnQuitAndPauseAndLoadedAtTheNextStart() {
    string prefs = Path.GetTempFileName();
    Play.Match(prefs);
    User user = Levels.userData.user;
    user.Coins = 120;
    user.GamesWon = 4;
    user.SpeedBoosters = 2;
    user.LanguageSelected = User.Languages.Arabic;
    // Pausing saves the user. TimeBoosters is changed after that, so it reaches the file only
    // through the save on quit.
    Host.Pause(true);
    user.TimeBoosters = 3;
    Host.Quit();
    Play.Menu(prefs);
    user = Levels.userData.user;
    Assert.Equal(new[] { 120, 4, 2, 3 }, new[] { user.Coins, user.GamesWon, user.SpeedBoosters, user.TimeBoosters });
    Assert.Equal(User.Languages.Arabic, user.LanguageSelected);
    // The saved language shows at once in the title at the next start.
    Assert.Equal(ArabicFixer.Fix("كرة الرأس"), Play.Text("Title"));
    // The menu saves on pause and on quit too
    user.Coins = 130;
    Host.Pause(true);
    Play.Menu(prefs);
    Assert.Equal(130, Levels.userData.user.Coins);
    Levels.userData.user.GamesWon = 5;
    Host.Quit();
    Play.Menu(prefs);
    Assert.Equal(5, Levels.userData.user.GamesWon);
  }

  [Fact]
  public void ASavedValueChangedByHandReadsAsZero() {
    string prefs = Path.GetTempFileName();
    Play.Match(prefs);
    Levels.userData.user.Coins = 120;
    Levels.userData.user.GamesWon = 4;
    Host.Quit();
    // The file holds the key, the type and the value on each line. Changing only Coins from 120 to
    // 9120 makes Coins read 0 while GamesWon still reads 4.
    File.WriteAllText(prefs, File.ReadAllText(prefs).Replace("Coins\tstring\t120 ", "Coins\tstring\t9120 "));
    Play.Menu(prefs);
    Assert.Equal(0, Levels.userData.user.Coins);
    Assert.Equal(4, Levels.userData.user.GamesWon);
  }

  [Fact]
  public void TheLeaderboardLogsInPostsTheStoresWinsAndShowsOnceLoggedIn() {
    string prefs = Path.GetTempFileName();
    Play.Menu(prefs);
    Levels.userData.user.GamesWon = 3;
    Host.Quit();
    string boot = Play.Log(() => Play.Menu(prefs));
    // The next start logs in and keeps the screen awake.
    Assert.Contains("GoogleGPGS: logged in", boot);
    Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
    // The platform answers the authentication a second later, with the menu up
    Assert.Contains("score 3 submitted", Play.Log(() => Host.Frames(60)));
    // Each new win posts the raised count at once.
    Assert.Contains("score 4 submitted", Play.Log(() => Levels.userData.user.IncrementGamesWon()));
    Assert.Contains("all leaderboards shown: YOUR_LEADERBOARD_ID 4", Play.Log(() => Levels.Click("Leaderboard")));
    GoogleGPGS.Instance().Logout();
    // After a logout, the Leaderboard button logs in again.
    Assert.Contains("GoogleGPGS: logged in", Play.Log(() => Levels.Click("Leaderboard")));
  }
}
