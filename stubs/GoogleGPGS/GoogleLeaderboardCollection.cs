// Stand-in for the Google Play games services plug-in's leaderboard collection.
public enum GoogleLeaderboardCollection { Public, Social }
