// The start: builds levels 0 to 3 as Unity's scenes, loads level 0, then reads a command a line
// from standard input and prints the scene's labels after each, as the screen would show them.
//   load N                  open scene N
//   hold KEY [KEY...] N     hold keys (LeftArrow, RightArrow, UpArrow, Space, Escape) for N frames
//   click BUTTON            click an NGUI button by its name
//   gui TEXT                click an OnGUI button by its text (a line break typed as a space)
//   send OBJECT METHOD [object NAME | strings A B... | text WORDS | bool B]   a message to an object
//   peer BYTE...            a message from the other Google Play participant; peer leave: it leaves
//   client                  the next Google Play room makes this side the client
//   frames N                run N frames
//   pause                   the application is paused
//   quit                    the application quits
using System;
using System.Linq;
using UnityEngine;

public static class Program {
  public static void Main(string[] args) {
    Levels.Start(args.Length > 0 ? args[0] : "player.prefs");
    Show();
    Host.Frames(3);
    Show();
    string line;
    while (!Host.HasQuit && (line = Console.ReadLine()) != null) {
      string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
      if (words.Length == 0) continue;
      try {
        Run(words[0], words.Skip(1).ToArray());
      } catch (Exception e) {
        Console.WriteLine("error: " + e.Message);
      }
      Show();
    }
    if (!Host.HasQuit) Host.Quit();
  }

  static void Run(string command, string[] args) {
    switch (command) {
    case "load": Application.LoadLevel(int.Parse(args[0])); Step(); break;
    case "frames": Host.Frames(int.Parse(args[0])); break;
    case "hold":
      KeyCode[] keys = args.Take(args.Length - 1).Select(k => Enum.Parse<KeyCode>(k)).ToArray();
      foreach (KeyCode k in keys) Host.Press(k);
      Host.Frames(int.Parse(args.Last()));
      foreach (KeyCode k in keys) Host.Release(k);
      Host.Frame();
      break;
    case "click": Levels.Click(args[0]); Step(); break;
    case "gui": Host.ClickGUI(string.Join(" ", args)); Step(); break;
    case "send": GameObject.Find(args[0]).SendMessage(args[1], Argument(args.Skip(2).ToArray())); Step(); break;
    case "peer":
      if (args[0] == "leave") GoogleGPGS.Instance().OtherParticipantLeaves();
      else GoogleGPGS.Instance().DeliverMessage(args.Select(byte.Parse).ToArray());
      Step();
      break;
    case "client": GoogleGPGS.Instance().otherParticipantId = "p1"; break;
    case "pause": Host.Pause(true); break;
    case "quit": Host.Quit(); break;
    default: Console.WriteLine("unknown command: " + command); break;
    }
  }

  // A frame; a level that the command loads is opened, and its scripts and the footballers they spawn start.
  static void Step() {
    bool loading = Application.isLoadingLevel;
    Host.Frame();
    if (loading) Host.Frames(3);
  }

  static object Argument(string[] args) {
    if (args.Length == 0) return null;
    string[] rest = args.Skip(1).ToArray();
    switch (args[0]) {
    case "object": return GameObject.Find(rest[0]);
    case "strings": return rest;
    case "bool": return bool.Parse(rest[0]);
    default: return string.Join(" ", rest);
    }
  }

  static int shownLevel = -1;

  static void Show() {
    if (shownLevel != Application.loadedLevel) {
      shownLevel = Application.loadedLevel;
      Console.WriteLine("scene {0}: {1}", shownLevel, string.Join(", ", Host.Objects.Where(o => o.transform.parent == null).Select(o => o.name)));
    }
    User user = Levels.userData.user;
    Console.WriteLine("[level {0}] time scale {1} | coins {2}, won {3} | boosters: time {4}, super shot {5}, speed {6}, size {7} | {8}",
      Application.loadedLevel, Time.timeScale, user.Coins, user.GamesWon, user.TimeBoosters, user.SuperShotBoosters,
      user.SpeedBoosters, user.SizeBoosters, user.LanguageSelected);
    GoogleRoom room = GoogleGPGS.Instance().GetCurrentRoom();
    if (room != null) Console.WriteLine("  Google Play room {0}, {1}; messages sent: {2}", room.roomId, room.IsHost ? "host" : "client", GoogleGPGS.Instance().Sent.Count);
    foreach (GameObject go in Host.Objects.Where(o => o.activeInHierarchy)) {
      UILabel label = go.GetComponent<UILabel>();
      if (label != null && label.text != "") {
        string name = go.name == "Label" ? go.transform.parent.name : go.name;
        Console.WriteLine("  {0}: {1}{2}", name, label.text, label.font != null ? "  (" + label.font.name + ")" : "");
      }
      if (go.rigidbody2D != null) Console.WriteLine("  {0} at {1}", go.name, go.transform.position);
    }
  }
}
