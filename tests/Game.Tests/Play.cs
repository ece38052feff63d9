// Drives the game as the start does: the start's levels over the engine stand-in.
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine and the game keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play {
  // Boots level 0 and runs on to the menu.
  public static void Menu(string prefsFile = null) {
    Levels.Start(prefsFile);
    Host.Frames(2);
  }

  // A single-player match, once the footballers it spawns have started.
  public static GameManager Match(string prefsFile = null) {
    Menu(prefsFile);
    Application.LoadLevel(2);
    Host.Frames(3);
    return GameManager.instance;
  }

  public static void Hold(KeyCode key, int frames) {
    Host.Press(key);
    Host.Frames(frames);
    Host.Release(key);
    Host.Frame();
  }

  // What the game and the stand-ins log while the action runs.
  public static string Log(Action action) {
    TextWriter console = Console.Out;
    StringWriter log = new StringWriter();
    Console.SetOut(log);
    try {
      action();
    } finally {
      Console.SetOut(console);
    }
    return log.ToString();
  }

  public static GameObject Find(string name) { return GameObject.Find(name); }
  public static string Text(string name) { return Find(name).GetComponent<UILabel>().text; }
}
