// One skin the player can select; serializable so skins can be edited in the inspector.
[System.Serializable]
public class Skins {
  public bool skinSelected;
}
