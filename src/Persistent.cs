// Keeps the game type chosen in the menu for the match.
public class Persistent {
  public enum GameType { Free, Paid, Multiplayer }
  
  private static Persistent instance;
  
  public GameType gameType;
  
  public static Persistent Instance {
    get {
      if (instance == null) {
        instance = new Persistent();
      }
      return instance;
    }
  }
}
