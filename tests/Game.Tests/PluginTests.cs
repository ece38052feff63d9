/*
 * Clicks through the Google Play test screen at level 3 and checks the service's reaction in what
 * it logs and in its sent-message queue. The tests then cover the iAd agent kept once across
 * levels and its parsing of string parameters, and the routing of ad events to static handlers, to
 * a SmartAdAgent object and to Time.timeScale. AppleIAd's single instance and CoinsPackageList
 * lookup are also covered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The Google Play test screen, the iAd agent, AppleIAd and CoinsPackageList.
public class PluginTests {
  /// <summary>
  /// Returns what was logged during the click and the frame after it, so assertions can match the
  /// messages the service writes.
  /// </summary>
  static string Click(string text) {
    return Play.Log(() => {
      Host.ClickGUI(text);
      Host.Frame();
    });
  }

  /// <summary>
  /// Reloaded after joining a room, so that the following clicks find the screen's buttons again.
  /// </summary>
  static void TestScreen() {
    Application.LoadLevel(3);
    Host.Frames(2);
  }

  [Fact]
  public void EachButtonOfTheGooglePlayTestScreenReachesTheService() {
    Play.Menu();
    TestScreen();
    GoogleGPGS google = GoogleGPGS.Instance();
    // Logging out first makes the login state known before it is checked.
    Click("Logout");
    Assert.Contains("IsUserLoggedIn: False", Click("IsUserLoggedIn"));
    Click("Login");
    Assert.Contains("IsUserLoggedIn: True", Click("IsUserLoggedIn"));
    Click("Submit Score");
    foreach (string button in new[] { "Load Leaderboard Metadata", "Load Leaderboard Scores", "Load Current Player's Score Data", "Show All Leaderboards" }) {
      Assert.Contains("your_leaderboard_id", Click(button));
      Assert.Contains("100", Click(button));
    }
    Click("Unlock Achievement");
    Click("Increment Achievement");
    // One click each leaves one achievement unlocked and the other at a single step.
    Assert.Contains("achievement_id_to_be_unlocked: unlocked, achievement_id_to_be_incremented: 1 steps", Click("Load Achievements"));
    Assert.Contains("achievement_id_to_be_incremented: 1 steps", Click("Show Achievements"));
    Assert.Contains("invitation inbox", Click("Show Invitation Inbox"));
    Click("Save Data to the Cloud");
    Assert.Contains("cloud slot 0: 1 2 3 4 5 6 7 8", Click("Load Data from the Cloud"));
    string[] roomButtons = { "Broadcast Reliable Message", "Send Reliable Message", "Broadcast Unreliable Message", "Send Unreliable Message" };
    foreach (string button in roomButtons) Click(button);
    // Without a room, none of the four message buttons adds anything to the sent queue.
    Assert.Empty(google.Sent);
    Click("Invite Players to Room");
    Assert.NotNull(google.GetCurrentRoom());
    TestScreen();
    foreach (string button in roomButtons) Click(button);
    // Broadcasts have no recipient and sends go to p3; the reliable pair comes first.
    Assert.Equal(new[] { null, "p3", null, "p3" }, google.Sent.ConvertAll(m => m.RecipientId));
    Assert.Equal(new[] { true, true, false, false }, google.Sent.ConvertAll(m => m.Reliable));
    Click("Leave Room");
    Assert.Null(google.GetCurrentRoom());
    Click("Start QuickGame");
    Assert.NotNull(google.GetCurrentRoom());
    TestScreen();
    Play.Hold(KeyCode.Escape, 1);
    Assert.True(Host.HasQuit);
  }

  [Fact]
  public void TheAdAgentIsKeptOnceAndItsCommandsParseTheirParametersOnAnyScene() {
    Play.Menu();
    GameObject agent = Play.Find("AppleIAdAgent");
    Assert.Null(Play.Find("iAd"));
    GameObject second = new GameObject("iAd");
    second.AddComponent<AppleIAdAgent>();
    Host.Frame();
    // The extra agent is destroyed within a frame, and a destroyed engine object tests false.
    Assert.False(second);
    Application.LoadLevel(2);
    Host.Frames(2);
    Assert.Same(agent, Play.Find("AppleIAdAgent"));
    // The first parameter parses as a number and the third as a bool, so "top" and "yes" throw
    // FormatException; missing parameters are accepted.
    agent.SendMessage("LoadBannerAd", new[] { "0" });
    agent.SendMessage("LoadInterstitialAd", new string[0]);
    agent.SendMessage("LoadBannerAd", new[] { "0", "0", "False" });
    Assert.Throws<FormatException>(() => agent.SendMessage("LoadBannerAd", new[] { "top", "0", "False" }));
    Assert.Throws<FormatException>(() => agent.SendMessage("LoadInterstitialAd", new[] { "yes" }));
  }

  /// <summary>
  /// Stands in for the object that receives forwarded ad events by method name; args[0] holds the
  /// sender's name and args[1] the error text on failure.
  /// </summary>
  class SmartAdAgent : MonoBehaviour {
    public List<string> received = new List<string>();
    void OnSAPresentScreen(string[] args) { received.Add("present " + args[0]); }
    void OnSADismissScreen(string[] args) { received.Add("dismiss " + args[0]); }
    void OnSAFailedToReceiveAd(string[] args) { received.Add("failed " + args[1]); }
  }

  [Fact]
  public void AdEventsReachTheStaticEventsAndTheSmartAdAgentAndABannersScreenFreezesTime() {
    // Clears the scene so the new agent is the only one.
    Host.Clear();
    SmartAdAgent smart = new GameObject("SmartAdAgent").AddComponent<SmartAdAgent>();
    GameObject agent = new GameObject("iAd");
    agent.AddComponent<AppleIAdAgent>();
    int presented = 0;
    string error = null;
    AppleIAdAgent.OnPresentScreen += () => presented++;
    AppleIAdAgent.OnFailedToReceiveAd += e => error = e;
    // Starting at 0.5 rather than 1 shows that dismissing the banner restores the earlier time
    // scale instead of a fixed one.
    Time.timeScale = 0.5f;
    agent.SendMessage("HandlePresentScreen");
    Assert.Equal(0, Time.timeScale);
    agent.SendMessage("HandleDismissScreen");
    Assert.Equal(0.5f, Time.timeScale);
    agent.SendMessage("HandleFailedToReceiveAd", "no fill");
    Assert.Equal(1, presented);
    Assert.Equal("no fill", error);
    Assert.Equal(new[] { "present AppleIAdAgent", "dismiss AppleIAdAgent", "failed no fill" }, smart.received);
  }

  [Fact]
  public void AppleIAdIsOneWrapperWhoseCallsDoNothing() {
    AppleIAd ad = AppleIAd.Instance();
    Assert.Same(ad, AppleIAd.Instance());
    ad.Init();
    ad.LoadBannerAd(AppleIAd.BannerAdType.Universal_SmartBanner, AppleIAd.AdLayout.Top_Centered);
    ad.ShowInterstitialAd();
  }

  [Fact]
  public void CoinsPackageListFindsAPackageByNameOrSkuAndNullForNeither() {
    // The indexer matches a package by either its name or its SKU and returns null when neither
    // matches.
    CoinsPackageList list = ScriptableObject.CreateInstance<CoinsPackageList>();
    list.packages = new[] { new CoinsPackage { name = "Small", SKU_ID = "coins_100", amount = 100 }, new CoinsPackage { name = "Big", SKU_ID = "coins_500", amount = 500 } };
    Assert.Equal(500, list["Big"].amount);
    Assert.Equal(100, list["coins_100"].amount);
    Assert.Null(list["coins_999"]);
  }
}
