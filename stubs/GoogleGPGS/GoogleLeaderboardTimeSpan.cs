// Stand-in for the Google Play games services plug-in's leaderboard time span.
public enum GoogleLeaderboardTimeSpan { Daily, Weekly, AllTime }
