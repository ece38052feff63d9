/*
 * Runs once when the game-over window becomes active. It reads the final score from the
 * GameManager singleton, picks the win, loss or draw text, and credits coins according to the game
 * type, showing the amount beside the coin icon. After the reward is added, a paid game left with
 * fewer than 50 coins has its restart button's collider disabled. The result text is then shown in
 * the player's language font, with Arabic first passed through the text fixer.
 */
using UnityEngine;

public class GameOverWindow : MonoBehaviour {
  private GameManager gameManager;
  public UILabel WinLoseLabel;
  public UILabel CoinsLabel;
  public UIButton RestartButton;
  public GameObject CoinsIcon;
  public GameObject Cup;
  public Transform Background;
  public AudioClip GameOverSound;
  
  int PaidCoins = 50;
  int FreeCoins = 10;  
  int PaidCoinsOnGoals = 10;
  /// <summary>
  /// Never assigned, so a free draw adds 0 coins and shows +0 by the icon.
  /// </summary>
  int FreeCoinsOnDraw;
  
	void Start () {    
    // Read through the static instance, which GameManager sets in OnEnable; GameManager's
    // end-of-game logic is what activates this window.
    gameManager = GameManager.instance;
    
    NGUITools.PlaySound (GameOverSound, 1.0f, false);
    
    string windowText;
    
    if (gameManager.MyGoals > gameManager.HisGoals) {
      // Won the game
      windowText = gameManager.languageData.GetTextForID(10, gameManager.userData.user.LanguageSelected);
      
      if (Persistent.Instance.gameType == Persistent.GameType.Paid || Persistent.Instance.gameType == Persistent.GameType.Multiplayer) {
        // The win bonus grows with the goal margin: a 3-1 paid win gives 50 + 10 * 2 = 70 coins.
        int addCoins = PaidCoins + (PaidCoinsOnGoals * (gameManager.MyGoals - gameManager.HisGoals)); 
        gameManager.userData.user.Coins = gameManager.userData.user.Coins + addCoins;        
        CoinsLabel.text = "+" + addCoins.ToString (); 
        CoinsIcon.SetActive (true);
        
        // Increment games won          
        gameManager.userData.user.IncrementGamesWon ();
      } else if (Persistent.Instance.gameType == Persistent.GameType.Free) {
        // Free wins pay a flat bonus and, unlike paid or multiplayer wins, do not increment games
        // won.
        gameManager.userData.user.Coins = gameManager.userData.user.Coins + FreeCoins;
        CoinsLabel.text = "+" + FreeCoins.ToString (); 
        CoinsIcon.SetActive (true);
      }
      
    } else if (gameManager.MyGoals < gameManager.HisGoals) {
      // Lost the game
      windowText = gameManager.languageData.GetTextForID(11, gameManager.userData.user.LanguageSelected);
      
      // A loss credits nothing and leaves the coin label unchanged.
      CoinsIcon.SetActive (false);
      Cup.SetActive (false);
    } else {
      // Draw the game
      windowText = gameManager.languageData.GetTextForID(12, gameManager.userData.user.LanguageSelected);      
      if (Persistent.Instance.gameType == Persistent.GameType.Paid || Persistent.Instance.gameType == Persistent.GameType.Multiplayer) {
        gameManager.userData.user.Coins = gameManager.userData.user.Coins + PaidCoins;
        CoinsLabel.text = "+" + PaidCoins.ToString();
        CoinsIcon.SetActive (true);
        Cup.SetActive (false);
      } else if (Persistent.Instance.gameType == Persistent.GameType.Free) {
        gameManager.userData.user.Coins = gameManager.userData.user.Coins + FreeCoinsOnDraw;
        CoinsLabel.text = "+" + FreeCoinsOnDraw.ToString ();
        CoinsIcon.SetActive (true);
        Cup.SetActive (false);
      }            
    }
    
    // Not enough coins for another paid game
    if (gameManager.userData.user.Coins < 50 && Persistent.Instance.gameType == Persistent.GameType.Paid) {
      // The check uses the balance after this game's reward, so a win or draw can lift it back to
      // 50 or more.
      RestartButton.collider.enabled = false;
      CoinsIcon.SetActive (false);
      Cup.SetActive (false);
    }
    
    if (gameManager.userData.user.LanguageSelected == User.Languages.Arabic) {
      WinLoseLabel.font = gameManager.ArabicFont.GetComponent<UIFont>();
      windowText = ArabicSupport.ArabicFixer.Fix(windowText);
    } else {
      WinLoseLabel.font = gameManager.EnglishFont.GetComponent<UIFont>();
    }
    
    WinLoseLabel.text = windowText;    
	}
	
	// Update is called once per frame
	void Update () {
		
	}  
}
