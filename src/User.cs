// The player's saved progress: DataKeeper keeps every int, enum, float and string field.
public class User {
  public enum Languages { English, Arabic }
  
  public int Coins;
  public int GamesWon;
  public int TimeBoosters;
  public int SuperShotBoosters;
  public int SpeedBoosters;
  public int SizeBoosters;
  public Languages LanguageSelected;
  
  private DataKeeper dataKeeper;
  
  // A new user loads what was saved
  public User() {
    dataKeeper = new DataKeeper(this);
    dataKeeper.Load();
  }
  
  public void SaveOnQuit() {
    dataKeeper.Save();
  }
  
  // Posts the new count to the leaderboard when there is one
  public void IncrementGamesWon() {
    GamesWon++;
    if (GameCenterLeaderboard.instance != null) {
      GameCenterLeaderboard.instance.PostScore(GamesWon);
    }
  }
}
