// Stand-in for the Google Play games services plug-in (a sign-in service and a game server are not rebuilt):
// login, scores, achievements, cloud slots and rooms are kept in memory, and what would be shown is logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleGPGS {
  public struct SentMessage {
    public string RecipientId; // null for a broadcast
    public bool Reliable;
    public byte[] Data;
  }

  static GoogleGPGS instance;

  public static GoogleGPGS Instance() {
    if (instance == null) instance = new GoogleGPGS();
    return instance;
  }

  public string selfParticipantId = "p2";
  public string otherParticipantId = "p3"; // a host sets "p1" to play the client side
  public List<SentMessage> Sent = new List<SentMessage>();

  public event Action<GoogleRoom> RoomConnected;
  public event Action<string, byte[]> MessageReceived; // sender participantId, data
  public event Action<string> ParticipantLeft;

  bool loggedIn;
  Dictionary<string, long> scores = new Dictionary<string, long>(); // best score per leaderboard
  Dictionary<string, int> steps = new Dictionary<string, int>(); // per achievement
  HashSet<string> unlocked = new HashSet<string>();
  Dictionary<int, byte[]> cloud = new Dictionary<int, byte[]>();
  GoogleRoom room;
  int roomCount;

  /// <summary>
  /// Signs in at once, with no account prompt and no failure; the plug-in signs in through Google
  /// Play games services and answers later.
  /// </summary>
  public void Login() {
    loggedIn = true;
    Debug.Log("GoogleGPGS: logged in");
  }

  public void Logout() {
    loggedIn = false;
    Debug.Log("GoogleGPGS: logged out");
  }

  public bool IsUserLoggedIn() {
    return loggedIn;
  }

  /// <summary>
  /// Scores are kept only in memory for this run, the best one per leaderboard, and nothing reaches
  /// a leaderboard service.
  /// </summary>
  public void SubmitScore(string leaderboardId, long score) {
    long best;
    if (!scores.TryGetValue(leaderboardId, out best) || score > best) scores[leaderboardId] = score;
    Debug.Log("GoogleGPGS: score " + score + " submitted to leaderboard " + leaderboardId + ", best " + scores[leaderboardId]);
  }

  /// <summary>
  /// The load methods only log what is held in memory; unlike the plug-in, they hand no result back
  /// to the game through any event or callback.
  /// </summary>
  public void LoadLeaderboardMetadata(string leaderboardId) {
    Debug.Log("GoogleGPGS: leaderboard " + leaderboardId + " metadata, " + ScoreText(leaderboardId));
  }

  public void LoadLeaderboardScores(string leaderboardId, GoogleLeaderboardTimeSpan timeSpan, int maxResults,
      GoogleLeaderboardCollection collection, bool forceReload) {
    Debug.Log("GoogleGPGS: leaderboard " + leaderboardId + " " + timeSpan + " " + collection + " top " + maxResults
      + ": " + ScoreText(leaderboardId));
  }

  public void LoadCurrentPlayerLeaderboardScore(string leaderboardId, GoogleLeaderboardTimeSpan timeSpan,
      GoogleLeaderboardCollection collection) {
    Debug.Log("GoogleGPGS: leaderboard " + leaderboardId + " " + ScoreText(leaderboardId));
  }

  public void LoadAchievements() {
    Debug.Log("GoogleGPGS: achievements " + AchievementsText());
  }

  public void ShowAllLeaderboards() {
    List<string> parts = new List<string>();
    foreach (KeyValuePair<string, long> s in scores) parts.Add(s.Key + " " + s.Value);
    Debug.Log("GoogleGPGS: all leaderboards shown: " + (parts.Count == 0 ? "(no scores)" : string.Join(", ", parts)));
  }

  public void ShowAchievements() {
    Debug.Log("GoogleGPGS: achievements shown: " + AchievementsText());
  }

  public void UnlockAchievement(string achievementId) {
    unlocked.Add(achievementId);
    if (!steps.ContainsKey(achievementId)) steps[achievementId] = 0;
    Debug.Log("GoogleGPGS: achievement " + achievementId + " unlocked");
  }

  public void IncrementAchievement(string achievementId, int numSteps) {
    int current;
    steps.TryGetValue(achievementId, out current);
    steps[achievementId] = current + numSteps;
    Debug.Log("GoogleGPGS: achievement " + achievementId + " incremented by " + numSteps + " to " + steps[achievementId] + " steps");
  }

  public void ShowInvitationInbox() {
    Debug.Log("GoogleGPGS: invitation inbox shown (no invitations)");
  }

  /// <summary>
  /// A room connects at once with exactly one opponent, whatever counts are asked for, and
  /// RoomConnected is raised inside this call; the plug-in matches players over the network and
  /// reports the room later.
  /// </summary>
  public void StartQuickGame(int minOpponents, int maxOpponents, int variant) {
    Connect("quick game (" + minOpponents + "-" + maxOpponents + " opponents, variant " + variant + ")");
  }

  public void InvitePlayersToRoom(int minOpponents, int maxOpponents) {
    Connect("invited players (" + minOpponents + "-" + maxOpponents + " opponents)");
  }

  public GoogleRoom GetCurrentRoom() {
    return room;
  }

  public void LeaveRoom(string roomId) {
    if (room == null || room.roomId != roomId) return;
    room = null;
    Debug.Log("GoogleGPGS: left room " + roomId);
  }

  public string GetSelfParticipantId() {
    return room == null ? null : room.selfParticipantId;
  }

  public void BroadcastReliableMessage(string roomId, byte[] data) {
    Send(roomId, null, true, data);
  }

  public void SendReliableMessage(string roomId, string participantId, byte[] data) {
    Send(roomId, participantId, true, data);
  }

  public void BroadcastUnreliableMessage(string roomId, byte[] data) {
    Send(roomId, null, false, data);
  }

  public void SendUnreliableMessage(string roomId, string participantId, byte[] data) {
    Send(roomId, participantId, false, data);
  }

  public void SaveDataToCloud(int slot, byte[] data, bool force) {
    cloud[slot] = data == null ? new byte[0] : (byte[])data.Clone();
    Debug.Log("GoogleGPGS: cloud slot " + slot + " saved, " + cloud[slot].Length + " bytes");
  }

  public void LoadDataFromCloud(int slot) {
    byte[] data;
    bool found = cloud.TryGetValue(slot, out data) && data.Length > 0;
    Debug.Log("GoogleGPGS: cloud slot " + slot + ": " + (found ? string.Join(" ", data) : "(empty)"));
  }

  // Host side: what the service would deliver from the other participant.
  public void DeliverMessage(byte[] data) {
    if (room != null && MessageReceived != null) MessageReceived(otherParticipantId, data);
  }

  public void OtherParticipantLeaves() {
    if (room == null) return;
    room.participants.RemoveAll(p => p.participantId == otherParticipantId);
    Debug.Log("GoogleGPGS: participant " + otherParticipantId + " left room " + room.roomId);
    if (ParticipantLeft != null) ParticipantLeft(otherParticipantId);
  }

  string ScoreText(string leaderboardId) {
    long best;
    return scores.TryGetValue(leaderboardId, out best) ? "score " + best : "no score";
  }

  string AchievementsText() {
    List<string> parts = new List<string>();
    foreach (KeyValuePair<string, int> a in steps) {
      parts.Add(a.Key + ": " + (unlocked.Contains(a.Key) ? "unlocked" : a.Value + " steps"));
    }
    return parts.Count == 0 ? "(none)" : string.Join(", ", parts);
  }

  // Connects a new current room of the local participant and the other one.
  void Connect(string what) {
    roomCount++;
    room = new GoogleRoom { roomId = "room" + roomCount, selfParticipantId = selfParticipantId };
    room.participants.Add(new GoogleParticipant { participantId = selfParticipantId });
    room.participants.Add(new GoogleParticipant { participantId = otherParticipantId });
    Debug.Log("GoogleGPGS: " + what + " connected room " + room.roomId);
    if (RoomConnected != null) RoomConnected(room);
  }

  /// <summary>
  /// Messages are only recorded in Sent and reach no other participant; a room id that is not the
  /// current room's drops the message without any error.
  /// </summary>
  void Send(string roomId, string recipientId, bool reliable, byte[] data) {
    if (room == null || room.roomId != roomId) return;
    Sent.Add(new SentMessage { RecipientId = recipientId, Reliable = reliable, Data = data });
  }
}
