// The start's level builders: what Unity's scenes 0 to 3 hold, built in code, and the assets Unity
// would load (the user, the languages from data/, skins, fonts, blank textures and materials).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shared by every level builder: Start fills the static assets once, and each builder then reads
/// them and adds entries to buttons, so a level can only be loaded after Start.
/// </summary>
public static class Levels {
  /// <summary>
  /// Made once in Start and handed to each scene's managers, so the same objects are shared by the
  /// menu and the match.
  /// </summary>
  public static UserData userData;
  public static LanguageData languageData;
  public static SkinsData skinsData;
  /// <summary>
  /// Made in Start and handed to both MenuManager and GameManager.
  /// </summary>
  static GameObject arabicFont, englishFont;
  // Each NGUI button of the scenes, with the "Object.Method" messages its click sends.
  static Dictionary<string, KeyValuePair<GameObject, string[]>> buttons;

  // Clears the engine, makes the assets and loads level 0.
  public static void Start(string prefsFile) {
    Host.Clear();
    // Set before userData is created, because UserData's OnEnable builds a User whose constructor
    // loads the saved data.
    Host.PrefsFile = prefsFile;
    // Button adds an entry per name each time a level is built. Reloading a scene replaces its
    // entries with the new objects, and entries of other scenes stay until overwritten.
    buttons = new Dictionary<string, KeyValuePair<GameObject, string[]>>();
    userData = ScriptableObject.CreateInstance<UserData>();
    languageData = ScriptableObject.CreateInstance<LanguageData>();
    // Each line holds ID, English text and Arabic text, separated by tabs. A line with a bad ID or
    // fewer than three fields throws. Textures are named from the ID, for example "7 English".
    languageData.languages = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "data", "LanguageData.txt"))
      .Select(line => line.Split('\t'))
      .Select(f => new Language { ID = int.Parse(f[0]), EnglishText = f[1], ArabicText = f[2],
        EnglishTexture = new Texture { name = f[0] + " English" }, ArabicTexture = new Texture { name = f[0] + " Arabic" } })
      .ToArray();
    skinsData = ScriptableObject.CreateInstance<SkinsData>();
    // Two skins with the second selected, matching the two skin materials given to SelectSkin in
    // Match.
    skinsData.skins = new[] { new Skins(), new Skins { skinSelected = true } };
    arabicFont = Host.Prefab(Make("ArabicFont"));
    arabicFont.AddComponent<UIFont>();
    englishFont = Host.Prefab(Make("EnglishFont"));
    englishFont.AddComponent<UIFont>();
    // Registered before LoadLevel(0), so index 0 resolves to Boot.
    Host.Levels[0] = Boot;
    Host.Levels[1] = Menu;
    Host.Levels[2] = Match;
    Host.Levels[3] = GoogleTest;
    Application.LoadLevel(0);
    Host.Frame();
  }

  // A click reaches an NGUI button only while it is shown and its collider is on.
  public static void Click(string name) {
    // An unknown name throws KeyNotFoundException, which Program reports as an error. The !button
    // test also catches a button whose object was destroyed.
    GameObject button = buttons[name].Key;
    if (!button || !button.activeInHierarchy || !button.GetComponent<Collider>().enabled) return;
    foreach (string message in buttons[name].Value) {
      // The last dot splits object from method, so "GameCenterLeaderboard.ShowLeaderBoard" becomes
      // Find("GameCenterLeaderboard") and SendMessage("ShowLeaderBoard"). Messages go out in array
      // order, and a missing object makes Find return null and the call throw.
      int dot = message.LastIndexOf('.');
      GameObject.Find(message.Substring(0, dot)).SendMessage(message.Substring(dot + 1), button, SendMessageOptions.RequireReceiver);
    }
  }

  static void Boot() {
    Make("LoadMain").AddComponent<LoadMain>();
    Make("GameEnvironment").AddComponent<GameEnvironment>();
    Make("GameCenterLeaderboard").AddComponent<GameCenterLeaderboard>();
    AppleIAdAgent agent = Make("iAd").AddComponent<AppleIAdAgent>();
    agent.autoLoadBannerAd = true;
    // Banner ads load on their own only in scene 1, the menu.
    agent.autoLoadBannerAdInScenes = new[] { 1 };
    Make("GoogleNetworkManager").AddComponent<GoogleNetworkManager>();
  }

  static void Menu() {
    MenuManager menu = Make("MenuManager").AddComponent<MenuManager>();
    menu.languageData = languageData;
    menu.userData = userData;
    menu.ArabicFont = arabicFont;
    menu.EnglishFont = englishFont;
    Make("StoreManager").AddComponent<StoreManager>().userData = userData;
    GameObject title = Make("Title");
    title.AddComponent<UILabel>();
    title.AddComponent<UITexture>();
    // Text 7 is the title; the six buttons below take IDs 1 to 6.
    title.AddComponent<LanguageLabel>().TextID = 7;
    string[] names = { "PlayFree", "PlayPaid", "Multiplayer", "English", "Arabic", "Leaderboard" };
    string[] messages = { "MenuManager.PlayFree", "MenuManager.PlayPaid", "MenuManager.PlayMultiplayer",
      "MenuManager.SelectEnglish", "MenuManager.SelectArabic", "GameCenterLeaderboard.ShowLeaderBoard" };
    for (int i = 0; i < names.Length; i++) {
      // Button creates the "Label" child, so FindChild finds it; PlayFree gets text 1 and
      // Leaderboard text 6.
      Button(names[i], null, messages[i]).transform.FindChild("Label").gameObject.AddComponent<LanguageLabel>().TextID = i + 1;
    }
  }

  static void Match() {
    GameObject managerObject = Make("GameManager");
    managerObject.AddComponent<AudioSource>();
    GameManager manager = managerObject.AddComponent<GameManager>();
    manager.userData = userData;
    manager.languageData = languageData;
    manager.skinsData = skinsData;
    manager.ArabicFont = arabicFont;
    manager.EnglishFont = englishFont;

    GameObject camera = Make("Main Camera", null, 0, 1, -3);
    camera.tag = "MainCamera";
    camera.AddComponent<Camera>();
    camera.AddComponent<TweenPosition>().to = new Vector3(-0.7f, 0.8f, -1);
    Make("Fireworks1").AddComponent<ParticleEmitter>();
    Make("Fireworks2").AddComponent<ParticleEmitter>();
    GameObject env = Make("env");
    Make("Stadium", env).AddComponent<MeshRenderer>();
    Make("Crowd", env).AddComponent<MeshRenderer>();
    // The ground's top edge sits at y 0, since its 1-unit-high box is centred on -0.5.
    Make("Ground", null, 0, -0.5f).AddComponent<BoxCollider2D>().size = new Vector2(20, 1);
    Net("LeftGoal", -3.1f, Goal.GoalType.OppGoal);
    Net("RightGoal", 3.1f, Goal.GoalType.MyGoal);
    // The side borders at x ±3.7 stand outside the goals at ±3.1, and Top closes the field at y
    // 3.2, so the ball stays boxed in.
    Border("LeftBorder", -3.7f, 1.5f, new Vector2(0.4f, 4));
    Border("RightBorder", 3.7f, 1.5f, new Vector2(0.4f, 4));
    Border("Top", 0, 3.2f, new Vector2(8, 0.4f));

    GameObject ball = Make("Ball", null, 0, 1);
    ball.layer = 8;
    ball.AddComponent<Rigidbody2D>();
    ball.AddComponent<CircleCollider2D>().radius = 0.15f;
    ball.AddComponent<BallController>();
    Make("BallFX", ball).SetActive(false);
    Make("BallShadow").AddComponent<BallShadow>().Ball = ball.transform;
    // Spawn points sit 1.5 to either side of centre, just above the ground.
    manager.LeftSpawnPoint = Make("LeftSpawnPoint", null, -1.5f, 0.3f).transform;
    manager.RightSpawnPoint = Make("RightSpawnPoint", null, 1.5f, 0.3f).transform;
    Label("Score", null, "0    :    0");
    manager.hostIdLabel = Label("HostId", null, "");

    GameObject hud = Make("HUD");
    manager.hudManager = hud.AddComponent<HUDManager>();
    // OnScreenGUI is the HUD object itself, so HideGUI deactivates the timer and every HUD button
    // with it.
    manager.hudManager.OnScreenGUI = hud;
    UILabel timer = Label("Timer", hud, "");
    manager.Timer = timer.gameObject.AddComponent<CountdownTimer>();
    manager.Timer.currentTime = 90;
    timer.gameObject.AddComponent<TweenScale>().to = new Vector3(1.5f, 1.5f, 1);
    manager.hudManager.ShootButton = Make("ShootButton", hud).AddComponent<UISprite>();
    manager.hudManager.ShootButton.fillAmount = 0;
    // The sound toggle's sprite is the button's own "Background" child, which Button creates.
    manager.SoundSprite = Button("SoundButton", hud, "GameManager.SoundsOnOff").transform.FindChild("Background").GetComponent<UISprite>();
    GameObject powerButtons = manager.hudManager.PowerButtons = Make("PowerButtons", hud);
    // "Player(Clone)" is the name Unity gives an instance of the "Player" prefab. The object is
    // looked up at click time, so these clicks throw until a player has been spawned.
    manager.hudManager.SuperShotButton = Button("SuperShot", powerButtons, "Player(Clone).SuperShot");
    manager.hudManager.SpeedButton = Button("Speed", powerButtons, "Player(Clone).IncreaseSpeed");
    manager.hudManager.SizeButton = Button("Size", powerButtons, "Player(Clone).IncreaseSize");
    ExtraTimeRefiller refiller = Make("ExtraTime", powerButtons).AddComponent<ExtraTimeRefiller>();
    // One click first sends AddTime to GameManager, then OnClick to the "ExtraTime" refiller,
    // which starts the next refill.
    GameObject timeButton = manager.hudManager.TimeButton = Button("Button", refiller.gameObject, "GameManager.AddTime", "ExtraTime.OnClick");
    // Aliases the entry so the click command can say "Time". Both keys share one entry, and a
    // later button named "Button" overwrites only that key.
    buttons["Time"] = buttons["Button"];
    refiller.Button = timeButton.GetComponent<UIButton>();
    // Starts disabled, so Click ignores the button until TimeRefiller's Update enables the
    // collider once the refill is full.
    refiller.Button.collider.enabled = false;
    refiller.ForgroundImage = Make("Fill", refiller.gameObject).AddComponent<UISprite>();
    refiller.ForgroundImage.fillAmount = 0;

    manager.GoalSprite = Make("GoalSprite");
    manager.GoalSprite.AddComponent<UISprite>();
    manager.GoalSprite.AddComponent<TweenScale>().from = Vector3.zero;
    manager.GoalSprite.AddComponent<TweenAlpha>().to = 0;
    // Unlike the game-over and kickoff windows, this one stays active and waits off-screen at y
    // 10.
    manager.PauseWindow = Window("PauseWindow");
    Button("Restart", manager.PauseWindow, "GameManager.Restart");
    Button("Giveup", manager.PauseWindow, "GameManager.Giveup");
    manager.GameOverWindow = Window("GameOverWindow");
    GameOverWindow gameOver = manager.GameOverWindow.AddComponent<GameOverWindow>();
    gameOver.WinLoseLabel = Label("WinLose", manager.GameOverWindow, "");
    gameOver.CoinsLabel = Label("Coins", manager.GameOverWindow, "");
    gameOver.RestartButton = Button("PlayAgain", manager.GameOverWindow, "GameManager.Restart").GetComponent<UIButton>();
    Button("BackToMenu", manager.GameOverWindow, "GameManager.Giveup");
    gameOver.CoinsIcon = Make("CoinsIcon", manager.GameOverWindow);
    gameOver.Cup = Make("Cup", manager.GameOverWindow);
    gameOver.Background = Make("Background", manager.GameOverWindow).transform;
    // Deactivated after its children are made, so Click ignores their buttons until the window is
    // shown.
    manager.GameOverWindow.SetActive(false);
    manager.kickoffWindow = Make("KickoffWindow").AddComponent<KickoffWindow>();
    Button("Kickoff", manager.kickoffWindow.gameObject, "GameManager.KickoffGame");
    manager.kickoffWindow.gameObject.SetActive(false);

    manager.playerPrefab = Footballer("Player");
    FootballPlayerController player = manager.playerPrefab.AddComponent<FootballPlayerController>();
    player.speed = 0.08f;
    player.ShootPower = new Vector3(200, 120, 0);
    player.BackFlipPower = new Vector3(-100, 250, 0);
    GameObject model = Make("Model", manager.playerPrefab);
    model.AddComponent<Animator>();
    model.AddComponent<CharacterAnimator>();
    // SelectSkin.ChangeMaterial(-1) leaves this default material in place.
    model.AddComponent<MeshRenderer>().material = new Material { name = "Default skin" };
    // Indexed like skinsData.skins: skin 0 and skin 1.
    model.AddComponent<SelectSkin>().skinMaterials = new[] { new Material { name = "Skin 0" }, new Material { name = "Skin 1" } };
    Make("PlayerFX", manager.playerPrefab).SetActive(false);
    // The AI gets no Model child, only the body and collider from Footballer plus its controller.
    manager.aiPrefab = Footballer("AI");
    manager.aiPrefab.AddComponent<OpponentController>();
    Host.Prefab(manager.playerPrefab);
    Host.Prefab(manager.aiPrefab);
  }

  static void GoogleTest() {
    Make("GoogleGPGSTest").AddComponent<GoogleGPGSTest>();
  }

  static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
    GameObject go = new GameObject(name);
    // Parenting happens before positioning, so x, y and z are local to the parent, or world
    // coordinates when there is none.
    if (parent != null) go.transform.parent = parent.transform;
    go.transform.localPosition = new Vector3(x, y, z);
    return go;
  }

  static UILabel Label(string name, GameObject parent, string text) {
    UILabel label = Make(name, parent).AddComponent<UILabel>();
    label.text = text;
    return label;
  }

  // An NGUI button: its collider, a "Background" sprite and a "Label".
  static GameObject Button(string name, GameObject parent, params string[] messages) {
    GameObject button = Make(name, parent);
    button.AddComponent<UIButton>();
    button.AddComponent<Collider>();
    Make("Background", button).AddComponent<UISprite>();
    Label("Label", button, "");
    // Keyed by name only, so a same-named button built later replaces this one.
    buttons[name] = new KeyValuePair<GameObject, string[]>(button, messages);
    return button;
  }

  // A window that slides in from above the screen.
  static GameObject Window(string name) {
    GameObject window = Make(name, null, 0, 10);
    window.AddComponent<TweenPosition>().from = new Vector3(0, 10, 0);
    return window;
  }

  static void Net(string name, float x, Goal.GoalType type) {
    // The 1.2-high trigger is centred at y 0.6, so it spans from the ground at 0 up to 1.2.
    GameObject goal = Make(name, null, x, 0.6f);
    goal.tag = "Goals";
    BoxCollider2D net = goal.AddComponent<BoxCollider2D>();
    net.size = new Vector2(0.6f, 1.2f);
    net.isTrigger = true;
    goal.AddComponent<Goal>().goalType = type;
  }

  static void Border(string name, float x, float y, Vector2 size) {
    GameObject border = Make(name, null, x, y);
    border.tag = "Borders";
    // For example, LeftBorder at x -3.7 with width 0.4 covers -3.9 to -3.5, and its height of 4
    // spans y -0.5 to 3.5.
    border.AddComponent<BoxCollider2D>().size = size;
  }

  static GameObject Footballer(string name) {
    GameObject footballer = Make(name);
    footballer.AddComponent<Rigidbody2D>();
    // Twice the ball's 0.15 radius.
    footballer.AddComponent<CircleCollider2D>().radius = 0.3f;
    return footballer;
  }
}
