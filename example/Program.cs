/*
 * The start: does the host's part that Unity does on a device. Builds the five levels in code with
 * the game's scripts, loads level 0, then turns each line of standard input into a tap, touch,
 * contact, tilt or key and runs a frame, until the input ends or the game quits.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

class Program {
  /// <summary>
  /// The GameObject constructor adds the object to Engine.objects, so every object made here is
  /// where find, show and the raycast look.
  /// </summary>
  static GameObject obj(string name, float x = 0, float y = 0, float z = 0) {
    var o = new GameObject(name);
    o.transform.position = new Vector3(x, y, z);
    return o;
  }

  static TextMesh text(string name, float x, float y) { return obj(name, x, y).AddComponent<TextMesh>(); }

  // A menu script and its buttons, in a row along the bottom of the screen.
  static void buttons(params string[] names) {
    obj("menu").AddComponent<tryagainScript>();
    // Buttons sit 4 apart at y -6, so nine title buttons run from x -16 to 16; each box is 2 wide,
    // so a touch at one button hits only that button.
    for (int i = 0; i < names.Length; i++) obj(names[i], -16 + 4 * i, -6).AddComponent<Collider>();
  }

  static void title() {
    obj("chartboost").AddComponent<ChartboostAdListener>();
    obj("mmedia").AddComponent<MmediaAdListener>();
    buttons("title1", "title2", "title3", "title4", "ios_hiscore", "buy1", "buy2", "buy3", "share");
  }

  static void gameover() {
    var g = obj("gameover").AddComponent<gameoverScript>();
    g.scoredisplay = text("score", -4, 4);
    g.bestscoredisplay = text("best", 4, 4);
    buttons("tryagain", "backtitle", "continue2", "ios_hiscore");
  }

  static void game(bool is3d, bool isWhale, bool isSamsung) {
    var player = obj("player", 0, 12);
    player.AddComponent<Rigidbody>();
    var clips = player.AddComponent<Animation>();
    // The Animation indexer creates a clip state on first use, so these lines define the three
    // clips and their lengths.
    clips["idle"].length = 1;
    clips["death"].length = 2;
    clips["getHit"].length = 0.5f;
    var w = player.AddComponent<whaleScript>();
    w.is3d = is3d;
    w.isWhale = isWhale;
    w.isSamsung = isSamsung;
    w.tapjumpsign = obj("tapjumpsign", 0, 6);
    // The panel starts below the screen at z -1; the raycast picks the lowest z among boxes
    // holding the point, so the panel wins over a button it covers.
    w.gameoversign = obj("gameoverpanel", 0, -20, -1);
    w.gameoversign.AddComponent<Collider>();
    w.scoredisplay = text("score", -8, 18);
    w.bestscoredisplay = text("best", 8, 18);
    w.bell = obj("bell").AddComponent<AudioSource>();
    w.deathsound = obj("deathsound").AddComponent<AudioSource>();
    w.jumpsound = obj("jumpsound").AddComponent<AudioSource>();
    for (int i = 0; i < 3; i++) {
      var s = obj(i < 2 ? "pipe" + (i + 1) : "fore", 0, 0, i < 2 ? 20 * i : 0).AddComponent<scrollScript>();
      s.isPipe = i < 2;
      s.isFore = !s.isPipe;
      s.is3d = is3d && s.isPipe;
      s.start_offset = -20;
      s.finish_offset = 20;
      s.scroll_speed = 0.1f;
    }
    buttons("continue", "backtitle");
  }

  static GameObject find(string name) {
    // Prints and gives null when no object has the name; a touch with no second word looks up
    // null, which no object built here has as name.
    var o = Engine.objects.FirstOrDefault(g => g.name == name);
    if (o == null) Console.WriteLine("no object " + name);
    return o;
  }

  /// <summary>
  /// Parses the second word with the invariant culture, so 0.5 reads the same in any locale; a
  /// missing word or a non-number throws and ends the program.
  /// </summary>
  static float number(string[] words) { return float.Parse(words[1], CultureInfo.InvariantCulture); }

  static void Main() {
    Engine.levels[0] = title;
    Engine.levels[1] = gameover;
    Engine.levels[2] = () => game(false, true, false);
    Engine.levels[3] = () => game(true, false, false);
    Engine.levels[4] = () => game(false, false, true);
    // LoadLevel only records the level; the Frame call below builds it at that frame's end, before
    // any input is read.
    Application.LoadLevel(0);
    Engine.Frame();
    string line;
    while (!Engine.quit && (line = Console.ReadLine()) != null) {
      var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
      if (words.Length == 0) continue;
      switch (words[0]) {
        // Frame clears taps, touches and escape at its end, so each lasts one frame; tilt is never
        // cleared and holds until the next tilt.
        case "tap": Input.mouse = true; break;
        case "touch":
          var o = find(words.ElementAtOrDefault(1));
          if (o != null) Input.touches.Add(new Touch { phase = TouchPhase.Began, position = o.transform.position });
          break;
        case "duct": find("player")?.SendMessage("OnTriggerEnter"); break;
        case "rock": find("player")?.SendMessage("OnCollisionEnter"); break;
        case "tilt": Input.acceleration = new Vector3(number(words), 0, 0); break;
        case "escape": Input.escape = true; break;
        // Run steps 0.02 s per frame, so wait 1 runs 50 frames, and the Frame after the switch
        // makes 51.
        case "wait": Engine.Run(number(words)); break;
        case "show":
          foreach (var g in Engine.objects) {
            var t = g.GetComponent<TextMesh>();
            Console.WriteLine(g.name + " " + g.transform.position + (t != null ? " \"" + t.text + "\"" : ""));
          }
          break;
        // Continue skips the frame, so an unknown command changes nothing.
        default: Console.WriteLine("unknown command " + words[0]); continue;
      }
      Engine.Frame();
    }
  }
}
