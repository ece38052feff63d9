/*
 * Draws an on-screen grid of immediate-mode buttons, each calling one GoogleGPGS feature: sign-in,
 * leaderboards, achievements, real-time rooms and messaging, and cloud save, using the
 * inspector-set IDs. OnGUI rebuilds the buttons on every GUI event, and a button's branch runs
 * only on the event in which it is clicked, so each press makes one call. Room buttons first fetch
 * the current room and do nothing when it is null. Escape quits the application.
 */
using UnityEngine;

public class GoogleGPGSTest : MonoBehaviour
{
    /// <summary>
    /// Inspector-editable IDs passed to the leaderboard and achievement calls below.
    /// </summary>
    public string leaderboardId = "your_leaderboard_id";
    public string achievementIdToBeUnlocked = "achievement_id_to_be_unlocked";
    public string achievementIdToBeIncremented = "achievement_id_to_be_incremented";

    private float _buttonWidth;
    /// <summary>
    /// Fixed row height; rows start every 70 pixels, leaving a 10-pixel gap between them.
    /// </summary>
    private float _buttonHeight = 60;

    private void Start()
    {
        // Three columns with 10-pixel margins fit the screen's shorter side: for 720, each button
        // is (720-40)/3 ≈ 226.7 wide, columns start at 10, 246.7 and 483.3, and the last ends at
        // 710, 10 short of the edge. Computed once, so a later resolution or orientation change
        // keeps the old width.
        _buttonWidth = (Mathf.Min(Screen.height, Screen.width) - 40) / 3f;
    }

    private void OnGUI()
    {
        // Rects follow the grid: x is 10, 20+w or 30+2w for the three columns, and y steps by 70
        // from 10.
        if (GUI.Button(new Rect(10, 10, _buttonWidth, _buttonHeight), "Login"))
        {
            GoogleGPGS.Instance().Login();
        }

        if (GUI.Button(new Rect(20 + _buttonWidth, 10, _buttonWidth, _buttonHeight), "Logout"))
        {
            GoogleGPGS.Instance().Logout();
        }
       
        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 10, _buttonWidth, _buttonHeight), "Load Leaderboard\nMetadata"))
        {
            GoogleGPGS.Instance().LoadLeaderboardMetadata(leaderboardId);
        }

        if (GUI.Button(new Rect(10, 80, _buttonWidth, _buttonHeight), "Load Leaderboard\nScores"))
        {
            // Loads leaderboardId scores for the all-time span and public collection, passing 20
            // and true as the remaining arguments.
            GoogleGPGS.Instance().LoadLeaderboardScores(leaderboardId, GoogleLeaderboardTimeSpan.AllTime, 20, GoogleLeaderboardCollection.Public, true);
        }

        if (GUI.Button(new Rect(20 + _buttonWidth, 80, _buttonWidth, _buttonHeight), "Load Current Player's\nScore Data"))
        {
            GoogleGPGS.Instance().LoadCurrentPlayerLeaderboardScore(leaderboardId, GoogleLeaderboardTimeSpan.AllTime, GoogleLeaderboardCollection.Public);
        }

        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 80, _buttonWidth, _buttonHeight), "Load Achievements"))
        {
            GoogleGPGS.Instance().LoadAchievements();
        }

        if (GUI.Button(new Rect(10, 150, _buttonWidth, _buttonHeight), "Show All\nLeaderboards"))
        {
            GoogleGPGS.Instance().ShowAllLeaderboards();
        }

        if (GUI.Button(new Rect(20 + _buttonWidth, 150, _buttonWidth, _buttonHeight), "Show Achievements"))
        {
            GoogleGPGS.Instance().ShowAchievements();
        }

        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 150, _buttonWidth, _buttonHeight), "IsUserLoggedIn"))
        {
            // Only logs the sign-in state; nothing is shown on screen.
            Debug.Log("IsUserLoggedIn: " + GoogleGPGS.Instance().IsUserLoggedIn());
        }

        if (GUI.Button(new Rect(10, 220, _buttonWidth, _buttonHeight), "Submit Score"))
        {
            // Submits a fixed score of 100 to leaderboardId.
            GoogleGPGS.Instance().SubmitScore(leaderboardId, 100);
        }

        if (GUI.Button(new Rect(20 + _buttonWidth, 220, _buttonWidth, _buttonHeight), "Unlock\nAchievement"))
        {
            GoogleGPGS.Instance().UnlockAchievement(achievementIdToBeUnlocked);
        }

        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 220, _buttonWidth, _buttonHeight), "Increment\nAchievement"))
        {
            // Increments by one step per press.
            GoogleGPGS.Instance().IncrementAchievement(achievementIdToBeIncremented, 1);
        }

        if (GUI.Button(new Rect(10, 290, _buttonWidth, _buttonHeight), "Show Invitation Inbox"))
        {
            GoogleGPGS.Instance().ShowInvitationInbox();
        }

        if (GUI.Button(new Rect(20 + _buttonWidth, 290, _buttonWidth, _buttonHeight), "Start QuickGame"))
        {
            GoogleGPGS.Instance().StartQuickGame(1, 1, 0);
        }

        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 290, _buttonWidth, _buttonHeight), "Invite Players\nto Room"))
        {
            GoogleGPGS.Instance().InvitePlayersToRoom(1, 1);
        }

        if (GUI.Button(new Rect(10, 360, _buttonWidth, _buttonHeight), "Leave Room"))
        {
            // Leaving needs the room id, so nothing happens without a current room.
            GoogleRoom room;

            room = GoogleGPGS.Instance().GetCurrentRoom();

            if (room != null)
            {
                GoogleGPGS.Instance().LeaveRoom(room.roomId);
            }
        }

        if (GUI.Button(new Rect(20 + _buttonWidth, 360, _buttonWidth, _buttonHeight), "Broadcast\nReliable Message"))
        {
            GoogleRoom room;

            room = GoogleGPGS.Instance().GetCurrentRoom();

            if (room != null)
            {
               // Broadcasts the fixed eight-byte payload reliably to the current room.
               GoogleGPGS.Instance().BroadcastReliableMessage(room.roomId, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            }
        }

        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 360, _buttonWidth, _buttonHeight), "Send\nReliable Message"))
        {
            GoogleRoom room;

            room = GoogleGPGS.Instance().GetCurrentRoom();

            if (room != null)
            {
                string selfParticipantId;

                selfParticipantId = GoogleGPGS.Instance().GetSelfParticipantId();

                // Our own ID is needed to skip ourselves; with no ID or an empty participant list,
                // the press does nothing.
                if (selfParticipantId != null &&
                    room.participants != null &&
                    room.participants.Count > 0)
                {
                    // Sends to the first participant, in list order, whose ID differs from ours;
                    // the break stops after that one message, so in a two-player room it reaches
                    // the other player.
                    for (int i = 0; i < room.participants.Count; i++)
                    {
                        GoogleParticipant participant;

                        // Null entries and null IDs are skipped rather than ending the search.
                        participant = room.participants[i];

                        if (participant != null)
                        {
                            string participantId;

                            participantId = participant.participantId;

                            if (participantId != null && !participantId.Equals(selfParticipantId))
                            {
                                GoogleGPGS.Instance().SendReliableMessage(room.roomId, participantId, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });

                                break;
                            }
                        }
                    }
                }
            }
        }

        if (GUI.Button(new Rect(10, 430, _buttonWidth, _buttonHeight), "Broadcast\nUnreliable Message"))
        {
            GoogleRoom room;

            room = GoogleGPGS.Instance().GetCurrentRoom();

            if (room != null)
            {
                // Unreliable counterpart of the reliable broadcast above, with the same payload.
                GoogleGPGS.Instance().BroadcastUnreliableMessage(room.roomId, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            }
        }

        if (GUI.Button(new Rect(20 + _buttonWidth, 430, _buttonWidth, _buttonHeight), "Send\nUnreliable Message"))
        {
            GoogleRoom room;

            room = GoogleGPGS.Instance().GetCurrentRoom();

            if (room != null)
            {
                string selfParticipantId;

                selfParticipantId = GoogleGPGS.Instance().GetSelfParticipantId();

                if (selfParticipantId != null &&
                    room.participants != null &&
                    room.participants.Count > 0)
                {
                    // Same target choice as the reliable send: the first participant other than
                    // ourselves, then stop.
                    for (int i = 0; i < room.participants.Count; i++)
                    {
                        GoogleParticipant participant;

                        participant = room.participants[i];

                        if (participant != null)
                        {
                            string participantId;

                            participantId = participant.participantId;

                            if (participantId != null && !participantId.Equals(selfParticipantId))
                            {
                                GoogleGPGS.Instance().SendUnreliableMessage(room.roomId, participantId, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });

                                break;
                            }
                        }
                    }
                }
            }
        }

        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 430, _buttonWidth, _buttonHeight), "Save Data\nto the Cloud"))
        {
            // Saves the test payload under 0, the same value the Load button below passes, so the
            // two pair up.
            GoogleGPGS.Instance().SaveDataToCloud(0, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, true);
        }

        if (GUI.Button(new Rect(10, 500, _buttonWidth, _buttonHeight), "Load Data\nfrom the Cloud"))
        {
            GoogleGPGS.Instance().LoadDataFromCloud(0);
        }
    }

    private void Update()
    {
        // On Android the back button arrives as Escape, so this also quits the app from there.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
