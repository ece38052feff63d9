using System;
using UnityEngine;


public class GameManager : MonoBehaviour {
  
  public static GameManager instance;
  public GameObject environment;                                    // 3D world environment
  private UILabel scoreText;                                        // Score text label
  public UIButton testButton;                                       // For debug purpouse
  private int myGoals = 0;                                          // Goals of the local player goals
  private int hisGoals = 0;                                         // Goals of the opponent, whether player or ai
  public bool resetingGame = false;                                 // Is true between goals, when the scene is being resetted
  
  public HUDManager hudManager;
  
  private GameObject Fireworks1;                                    // Fireworks effects on opponent goal
  private GameObject Fireworks2;                                    // Fireworks effects on my goal
  private bool gameFinished = false;                                // We can only set game finished once === 5 goals
  
  public UserData userData;                                         // Reference on user data
  public LanguageData languageData;                                 // Languages data with arabic and english texts
  public GameObject ArabicFont;                                     // Text shown when player have arabic language
  public GameObject EnglishFont;                                    // Text shown when player have english language
  public CountdownTimer Timer;                                      // Timer in the game
  public AudioClip Music;                                           // Background Music
  public AudioClip GoalSound;                                       // Goal Sound
  public AudioClip GameStart;                                       // Whistle noise
  public AudioSource audioSource;                                   // Audio source
  public UISprite SoundSprite;                                      // Sound on/off icon
  
  public float volume = 0.2f;                                       // Background music volume
  public float GoalVolume = 1.0f;                                   // Goal music volume
  public float GameStartVolume = 1.0f;                              // Whistle volume
  
  public GameObject GameOverWindow;                                 // Window to show after the game is finished
  public GameObject GoalSprite;                                     // Goal sprite to show after goal
  
  
  public bool gamePaused = false;                                   // Is game paused
  public GameObject PauseWindow;                                    // Window to show when pressed escape
  
  public BallController ball;                                       // Ball Prefab
  public OpponentController opponent;                               // Opponent Prefab
  public FootballPlayerController player;                           // Player prefab
  
  public GameObject playerPrefab;                                   // Prefab for local player
  public GameObject aiPrefab;                                       // Prefab for ai or opponent player
  public Transform LeftSpawnPoint;                                  // Left spawn point for player
  public Transform RightSpawnPoint;                                 // Right spawn point for player
  
  public UILabel hostIdLabel;                                       // Only for debug
  
  public KickoffWindow kickoffWindow;                               // kickof window to show befor the match start 
  
  public SkinsData skinsData;                                       // Reference for skins data
  
  public bool GameFinished {
    get {
      return gameFinished;
    }
  }
  
  // Win or leave multiplayer game    
  public void Giveup() {
    Time.timeScale = 1.0f;
    
    // Time is restored first because a paused or finished game leaves timeScale at zero.
    Debug.Log("give up"+GoogleNetworkManager.Instance.isMultiplayerGame);
    
    if (GoogleNetworkManager.Instance.isMultiplayerGame) {
      GoogleNetworkManager.Instance.GameEnded();
    }
    
    // Skips a second load if one is already running, such as from a quit message arriving after
    // giving up.
    if (!Application.isLoadingLevel) {
      Debug.Log("will load level");
      Application.LoadLevel(1);
    }
  }
  
  // When other player win by leaving the game
  public void OtherPlayerQuit() {
    Giveup();
  }
  
  // Get the skin that the player selected in the solo game mode
  public int FindSelectedSkin() {
    // Returns the first selected skin, or -1 when none is selected.
    for (int i = 0; i < skinsData.skins.Length; i++) {
      if (skinsData.skins[i].skinSelected) {
        return i;
      }
    }
    
    return -1;
  }

  // When the game is till 5 goal each, or when the game timer end
  public void FinishGame() {
    // In case multiplayer notify the other player that the game is finished send event
    if (GoogleNetworkManager.Instance.isMultiplayerGame) {      
      // Only the host decides the end and sends byte 10; a client waits for RecieveGameFinished
      // instead.
      if (GoogleNetworkManager.Instance.localPlayer.IsHost) {
        // Notify the other player that the game is finished
        byte[] buffer = new byte[1];
        buffer[0] = (byte) NetworkEventType.GameFinished;
        GoogleNetworkManager.Instance.BrodcastReliableMessage(buffer);
        
        // Stop the game
        gameFinished = true;
        GameFinishedLogic();
      }
    }
    else {
      gameFinished = true;
      GameFinishedLogic();
    }
  }

  // Recieved that the game should end from the other player
  public void RecieveGameFinished() {
    gameFinished = true;
    GameFinishedLogic();
  }
  
  // What to do when game is finished
  private void GameFinishedLogic() {
    // Time scale zero freezes play; Giveup, Restart and Resume set it back to 1.
    Time.timeScale = 0.0f;
    
    GameOverWindow.SetActive (true);
    GameOverWindow.GetComponent<TweenPosition>().Play(true);
    
    hudManager.HideGUI ();
  }
  
  void OnPress (bool isPressed) {
    if (enabled) 
      Debug.Log(isPressed);
  }
  
  // Me goals
  public int MyGoals {
    get {
      return myGoals;
    }
    set {
      // A second goal during the one second reset window is dropped, so one shot cannot count
      // twice.
      if (resetingGame) {
        return;
      }
      // Effects play even on a non-host client, whose score stays unchanged because only the host
      // counts and broadcasts goals (byte 7).
      Fireworks2.particleEmitter.Emit();
      
      PlayGoalEffects ();
      
      if (GoogleNetworkManager.Instance.isMultiplayerGame) {
        if (GoogleNetworkManager.Instance.localPlayer.IsHost) {
          myGoals = value;
          byte[] buffer = new byte[1];
          buffer[0] = (byte) NetworkEventType.ScorePlayer;
          GoogleNetworkManager.Instance.BrodcastReliableMessage(buffer);
          UpdateScoreText();
        }
      }
      else {
        myGoals = value;
        UpdateScoreText();
      }
    }
  }
  
  // Opponent Goals
  public int HisGoals {
    get {
      return hisGoals;
    }
    set {
      if (resetingGame) {
        return;
      }
      // In multiplayer only the host changes the score and broadcasts byte 6; a client's set is
      // ignored.
      if (GoogleNetworkManager.Instance.isMultiplayerGame) {
        if (GoogleNetworkManager.Instance.localPlayer.IsHost) {
          Fireworks1.particleEmitter.Emit();
          
          PlayGoalEffects ();
          
          hisGoals = value;
          byte[] buffer = new byte[1];
          buffer[0] = (byte) NetworkEventType.ScoreOpponent;
          GoogleNetworkManager.Instance.BrodcastReliableMessage(buffer);
          UpdateScoreText();
        }
      }
      else {
        Fireworks1.particleEmitter.Emit();
        
        PlayGoalEffects ();
        
        hisGoals = value;
        UpdateScoreText();
      }
    }
  }
  
  // When updates recieved from other player for score events
  public void RecievedNetworkUpdate(NetworkEventType type) {
    // Fireworks1 and the goal effects play for every received score, whichever side scored.
    Fireworks1.particleEmitter.Emit();      
    PlayGoalEffects();
    
    if (type == NetworkEventType.ScoreOpponent) {
      // The byte 6 from the host means the host's opponent scored, which is the local player here,
      // so mirror it; any other type counts for the opponent.
      myGoals++;    
    }
    else {
      hisGoals++;
    }
    
    UpdateScoreText();
  }

  // What to do on each goal
  private void PlayGoalEffects() {
    NGUITools.PlaySound(GoalSound, GoalVolume, false);
    GoalSprite.GetComponent<TweenScale> ().Reset ();
    GoalSprite.GetComponent<TweenAlpha> ().Reset ();
    GoalSprite.GetComponent<TweenScale> ().Play (true);
    GoalSprite.GetComponent<TweenAlpha> ().Play (true);
  }
  
  // Update the text label on each goal
  private void UpdateScoreText() {
    // Blocks further goals until ResetGame runs one second later and clears the flag.
    resetingGame = true;
    
    if (GoogleNetworkManager.Instance.isMultiplayerGame) {
      if (GoogleNetworkManager.Instance.localPlayer.IsHost) {
        scoreText.text = MyGoals.ToString() + "    :    " + HisGoals.ToString();
      }
      else {
        scoreText.text = HisGoals.ToString() + "    :    " + MyGoals.ToString();
      }
    }
    else {
      scoreText.text = MyGoals.ToString() + "    :    " + HisGoals.ToString();
    }

    
    // Pause for var amount of time, and then
    Invoke("ResetGame", 1.0f);
  }

  // Reset the game to initial position
  public void ResetGame() {
    resetingGame = false;
    
    // Reset ball 
    ball.ResetBall();
    
    if (GoogleNetworkManager.Instance.isMultiplayerGame) {
      GoogleNetworkManager.Instance.localPlayer.playerController.ResetPosition();
      GoogleNetworkManager.Instance.syncedPlayer.playerController.ResetPosition();
    }
    else {
      // Single player game      
      player.ResetPosition();
      opponent.ResetPosition();      
      
    }
  }
  
  // Pause game
  public void Pause() {    
    Time.timeScale = 0.0f;
  }
  
  // Resume the game
  public void Resume() {
    Time.timeScale = 1.0f;
  }
  
  // Restart 
  public void Restart() {
    Time.timeScale = 1.0f;
    
    if (GoogleNetworkManager.Instance.isMultiplayerGame) {
      GoogleNetworkManager.Instance.StartNewGame();
    }
    
    Application.LoadLevel(2);
  }
  
  // Turn off/on sounds from the game
  public void SoundsOnOff(GameObject sender) {    
    // A missing key reads as 0, so the first press turns sound on.
    if (PlayerPrefs.GetInt ("SoundsOn") == 0) {     
      PlayerPrefs.SetInt("SoundsOn", 1);
      sender.transform.FindChild ("Background").GetComponent<UISprite>().spriteName = "SoundOn";
      audio.Play();
    } else {    
      PlayerPrefs.SetInt("SoundsOn", 0);
      sender.transform.FindChild ("Background").GetComponent<UISprite>().spriteName = "SoundOff";
      audio.Stop();
    }
  }
  
  // Add extra time to the game
  protected void AddTime(GameObject sender) {
    if (userData.user.TimeBoosters > 0) {      
      userData.user.TimeBoosters--;
      sender.transform.FindChild ("Label").GetComponent<UILabel>().text = userData.user.TimeBoosters.ToString ();
      // Each booster adds 10 to the timer and only spends while the count is above zero.
      Timer.currentTime += 10;
    }
  }

  // Show On Screen User Interface
  public void ShowGUI() {
    hudManager.ShowGUI ();
  }
  
  // Hide the UI
  public void HideGUI() {
    hudManager.HideGUI ();
  }
  
  // Show the environment meshes again
  public void ShowEnvironment() {
    foreach (Transform obj in environment.transform) {      
      if (obj.GetComponent<MeshRenderer>()) {        
        obj.GetComponent<MeshRenderer>().enabled = true;        
      }
    }
  }

  // When game starts hide the environment if we want on a single player match
  public void HideEnvironment() {    
    foreach (Transform obj in environment.transform) {      
      if (obj.GetComponent<MeshRenderer>()) {        
        obj.GetComponent<MeshRenderer>().enabled = false;
      }
    }    
  }
  
  void OnEnable () {
    // The first enabled instance is kept; later ones never replace it.
    if (instance == null) {
      instance = this;
    }
  }
  
  // Called when user pressed button kick off
  public void KickoffGame() {
    if (GoogleNetworkManager.Instance.isMultiplayerGame) {
      GoogleNetworkManager.Instance.localPlayer.IsReady = true;
    }
  }
  
  // Start multiplayer game
  public void StartMultiplayerGame() {
    // Hide kickoff window    
    kickoffWindow.Hide();
    
    // For debug
    hostIdLabel.text = GoogleNetworkManager.Instance.room.HostParticipant.participantId;
    
    Transform leftSpawn, rightSpawn;
    Quaternion hostQuat, participantQuat;
    
    // The host always spawns on the left facing 90 degrees and the client on the right, so each
    // side swaps the spawn points. The rotations are computed but not passed to Instantiate.
    if (GoogleNetworkManager.Instance.room.IsHost) {
      leftSpawn = LeftSpawnPoint;
      rightSpawn = RightSpawnPoint;
      hostQuat = Quaternion.Euler(new Vector3(0.0f, 90.0f, 0.0f));
      participantQuat = Quaternion.Euler(new Vector3(0.0f, 270.0f, 0.0f));
    }
    else {
      leftSpawn = RightSpawnPoint;
      rightSpawn = LeftSpawnPoint;
      hostQuat = Quaternion.Euler(new Vector3(0.0f, 270.0f, 0.0f));
      participantQuat = Quaternion.Euler(new Vector3(0.0f, 90.0f, 0.0f));
    }
    
    GameObject myPrefeb = Instantiate(playerPrefab, leftSpawn.position, Quaternion.identity) as GameObject;
    FootballPlayerController playerController = myPrefeb.GetComponent<FootballPlayerController>();
    
    GoogleNetworkManager.Instance.localPlayer.SetController(playerController);
    myPrefeb.GetComponentInChildren<SelectSkin> ().ChangeMaterial (FindSelectedSkin());
    
    GameObject otherPrefab = Instantiate(playerPrefab, rightSpawn.position, Quaternion.identity) as GameObject;
    FootballPlayerController otherController = otherPrefab.GetComponent<FootballPlayerController>();    
    GoogleNetworkManager.Instance.syncedPlayer.SetController(otherController);
    
    otherPrefab.GetComponentInChildren<SelectSkin> ().ChangeMaterial (GoogleNetworkManager.Instance.syncedPlayer.mySkin);
    
    GoogleNetworkManager.Instance.ball.SetController(ball);

    hudManager.HidePowerButtons ();
  }
  
  // Start single player game
  public void StartSingleGame() {
    GameObject myPrefeb = Instantiate(playerPrefab, LeftSpawnPoint.position, Quaternion.identity) as GameObject;
    FootballPlayerController playerController = myPrefeb.GetComponent<FootballPlayerController>();
    playerController.GetComponentInChildren<SelectSkin> ().ChangeMaterial (FindSelectedSkin ());

    player = playerController;
    
    
    GameObject myPrefeb2 = Instantiate(aiPrefab, RightSpawnPoint.position, Quaternion.Euler(new Vector3(0.0f, 270.0f, 0.0f))) as GameObject;
    opponent = myPrefeb2.GetComponent<OpponentController>();
    
    hudManager.ShowPowerButton(userData);
  }
  
  private void ScreenSizeRatio() {
    float screenRatio = (float) Screen.width / Screen.height;
    
    // Rounding to two decimals lets 16:9 (1.777…) match 1.78, 3:2 match 1.5 and 4:3 (1.333…) match
    // 1.33; any other ratio keeps the camera where it is.
    screenRatio = Mathf.Round(screenRatio * 100.0f)/100.0f;

    Debug.Log (screenRatio);
    
    if (screenRatio == 1.78f) {
      Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, -1.86f);
    } else if (screenRatio == 1.5f) {
      Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, -2.25f);
    } else if (screenRatio == 1.33f) {
      Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, -2.5f);
    }
      
  }
  
	void Start () {    
    if (PlayerPrefs.GetInt ("SoundsOn") == 1) {      
      audio.Play ();
    }
    
    if (PlayerPrefs.GetInt ("SoundsOn") == 0) {      
      SoundSprite.spriteName = "SoundOff";
    }
    else {
      SoundSprite.spriteName = "SoundOn";
    }
    
    SoundSprite.MarkAsChanged ();
    
    NGUITools.PlaySound (GameStart, GameStartVolume, false);
    
    // These lookups need the scene objects named exactly Fireworks1, Fireworks2, Score, Ball and
    // env.
    Fireworks1 = GameObject.Find("Fireworks1");
    Fireworks2 = GameObject.Find("Fireworks2");
    scoreText = GameObject.Find("Score").GetComponent<UILabel>();    
    ball = GameObject.Find ("Ball").GetComponent<BallController> ();        
    environment = GameObject.Find ("env");
    ScreenSizeRatio ();
    
    Time.timeScale = 1.0f;
    
    if (GoogleNetworkManager.Instance.isMultiplayerGame) {
      kickoffWindow.Show();
    }
    else {
      StartSingleGame();      
    }
  }
  
  void Update () {
    if (Input.GetKeyDown(KeyCode.Escape)) {
      // Not pause if you havent finihed the game or havnt paused the game before
      if (!gamePaused && !gameFinished) {
        gamePaused = true;
        PauseWindow.GetComponent<TweenPosition>().Play (true);      
        Pause();        
      }
      else if (gamePaused) {
        // Resume game      
        gamePaused = false;
        PauseWindow.GetComponent<TweenPosition>().Play (false);            
        Resume();      
      }      
    }
  }

  void OnApplicationQuit() {
    userData.user.SaveOnQuit();
  }
  
  /// <summary>
  /// Saves on every pause and resume notification, since mobile apps are often killed without a
  /// quit event.
  /// </summary>
  void OnApplicationPause() {
    userData.user.SaveOnQuit();
  }
}
