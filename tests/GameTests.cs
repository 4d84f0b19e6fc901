/*
 * Checks the game's scripts against the Engine class: each test resets the shared static state,
 * builds a scene, feeds taps, touches, contacts or tilt, and asserts on script fields, SaveManager
 * values and counted console lines. Parallel runs are disabled because Engine, Input, SaveManager
 * and PlayerPrefs are static, and PlayerPrefs writes one file beside the program. Helpers build a
 * whale rig like the game level's player and a row of menu buttons, and inject a touch or tap
 * followed by exactly one frame, since Frame clears inputs at its end.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the few objects it needs with the game's scripts and drives frames through the
// stand-in engine; what a player would see is read from the console.
public class GameTests {
  StringWriter console = new StringWriter();

  /// <summary>
  /// The order matters: DeleteAll removes the save file before CreateAndLoadData, so each test
  /// starts from a fresh save with best 0 and 3 continues; the counter, the continue flag and the
  /// tilt are static and would otherwise carry over from the previous test.
  /// </summary>
  public GameTests() {
    Engine.Reset();
    PlayerPrefs.DeleteAll();
    SaveManager.CreateAndLoadData();
    SaveManager.SetCounter(0);
    SaveManager.SetCanContinue(false);
    Input.acceleration = new Vector3();
    Console.SetOut(console);
  }

  string log => console.ToString();
  int count(string part) => log.Split('\n').Count(l => l.Contains(part));
  /// <summary>
  /// Names the network that shows next; tests read it before the action, since a shown ad flips it.
  /// </summary>
  static string network => SaveManager.GetCB() ? "Chartboost" : "MMedia";

  static GameObject obj(string name, float x = 0, float y = 0) {
    var o = new GameObject(name);
    o.transform.position = new Vector3(x, y, 0);
    return o;
  }

  /// <summary>
  /// Same rig as the game level's player, but named whale at y 10, with only the getHit clip length
  /// set and no collider on the panel.
  /// </summary>
  static whaleScript whale(bool is3d = false, bool isWhale = true, bool isSamsung = false) {
    var o = obj("whale", 0, 10);
    o.AddComponent<Rigidbody>();
    o.AddComponent<Animation>()["getHit"].length = 0.5f;
    var w = o.AddComponent<whaleScript>();
    w.is3d = is3d;
    w.isWhale = isWhale;
    w.isSamsung = isSamsung;
    w.tapjumpsign = obj("tapjumpsign");
    w.gameoversign = obj("gameoverpanel", 0, -20);
    w.scoredisplay = obj("score").AddComponent<TextMesh>();
    w.bestscoredisplay = obj("best").AddComponent<TextMesh>();
    w.bell = obj("bell").AddComponent<AudioSource>();
    w.deathsound = obj("deathsound").AddComponent<AudioSource>();
    w.jumpsound = obj("jumpsound").AddComponent<AudioSource>();
    return w;
  }

  static void buttons(params string[] names) {
    obj("menu").AddComponent<tryagainScript>();
    // Spaced 4 apart with boxes 2 wide, so a touch at one button never lands in a neighbour's box.
    for (int i = 0; i < names.Length; i++) obj(names[i], 4 * i, -6).AddComponent<Collider>();
  }

  static void touch(string name) {
    var o = Engine.objects.First(g => g.name == name);
    Input.touches.Add(new Touch { phase = TouchPhase.Began, position = o.transform.position });
    Engine.Frame();
  }

  static void tap() {
    Input.mouse = true;
    Engine.Frame();
  }

  [Fact]
  public void StartRun() {
    SaveManager.SetScore(5);
    SaveManager.Setbegin(true);
    SaveManager.SetDeath(true);
    var ad = network + " interstitial loaded";
    var w = whale();
    Engine.Frame();
    Assert.Equal("Score 0", w.scoredisplay.text);
    Assert.True(w.rigidbody.isKinematic);
    Assert.False(SaveManager.Getbegin() || SaveManager.GetDeath());
    Assert.Contains("Game Center: local player signed in", log);
    Assert.Contains("orientation LandscapeLeft", log);
    Assert.Equal(1, count(ad));
  }

  [Fact]
  public void StartKeepsScoreOnlyAfterContinue() {
    SaveManager.SetScore(5);
    SaveManager.SetCanContinue(true);
    var w = whale();
    Engine.Frame();
    Assert.Equal("Score 5", w.scoredisplay.text);
    Assert.False(SaveManager.GetCanContinue());
  }

  [Fact]
  public void TapToBeginAndJump() {
    var w = whale(isWhale: false);
    Engine.Frame();
    tap();
    Assert.True(SaveManager.Getbegin());
    Assert.False(w.rigidbody.isKinematic);
    Assert.Contains("tapjumpsign destroyed", log);
    Assert.Contains("jumpsound sounds", log);
    Assert.Contains("whale plays getHit", log);
    Assert.Equal(7f, w.rigidbody.velocity.y, 3); // 350 up times the fixed step 0.02
    Assert.DoesNotContain("whale plays idle", log);
    // 25 frames of 0.02 s, the getHit clip's length, pass before idle is expected.
    Engine.Run(0.5f);
    Assert.Contains("whale plays idle", log);
  }

  [Fact]
  public void JumpRules() {
    var w = whale(isWhale: false);
    w.gravitycoeff = 2;
    w.rigidbody.velocity = new Vector3(0, -2, 0);
    Engine.Frame();
    tap();
    Assert.Equal(16f, w.rigidbody.velocity.y, 3); // -2 + (350 + 2 * 50) * 2 * 0.02
    w.gameObject.SendMessage("OnCollisionEnter");
    // After a crash, 30 frames pass with no idle clip.
    Engine.Run(0.6f);
    Assert.DoesNotContain("whale plays idle", log);

    Engine.Reset();
    w = whale();
    // At y 13 the tap still jumps; at y 10 the second tap sounds again, but getHit is played only
    // for the first.
    w.transform.position = new Vector3(0, 13, 0);
    Engine.Frame();
    tap();
    Assert.Equal(1, count("jumpsound sounds"));
    w.transform.position = new Vector3(0, 10, 0);
    tap();
    Assert.Equal(2, count("jumpsound sounds"));
    Assert.Equal(1, count("whale plays getHit"));
  }

  [Fact]
  public void ScoreThroughDuct() {
    var w = whale();
    Engine.Frame();
    // Two triggers in one frame score once; after 10 frames the next one scores, and after a crash
    // none does.
    w.gameObject.SendMessage("OnTriggerEnter");
    w.gameObject.SendMessage("OnTriggerEnter");
    Assert.Equal("Score 1", w.scoredisplay.text);
    Assert.Equal(1, count("bell sounds"));
    Engine.Run(0.2f);
    w.gameObject.SendMessage("OnTriggerEnter");
    Assert.Equal("Score 2", w.scoredisplay.text);
    w.gameObject.SendMessage("OnCollisionEnter");
    Engine.Run(0.2f);
    w.gameObject.SendMessage("OnTriggerEnter");
    Assert.Equal(2, SaveManager.GetScore());
  }

  [Fact]
  public void CrashIntoRock() {
    var w = whale();
    Engine.Frame();
    var cb = SaveManager.GetCB();
    var ad = network + " interstitial shown";
    SaveManager.SetScore(3);
    // The second collision repeats none of the death clip, the sound, the ad or the counter; the
    // panel ends at y 9.8.
    w.gameObject.SendMessage("OnCollisionEnter");
    w.gameObject.SendMessage("OnCollisionEnter");
    Assert.Equal("Best 3", w.bestscoredisplay.text);
    Assert.Equal(1, count("whale plays death"));
    Assert.Equal(1, count("deathsound sounds"));
    Assert.Equal(9.8f, w.gameoversign.transform.position.y);
    Assert.Equal(1, count(ad));
    Assert.NotEqual(cb, SaveManager.GetCB());
    Assert.Equal(1, SaveManager.GetCounter());
  }

  [Fact]
  public void CrashIn3dLoadsGameOverAfterTwoSeconds() {
    Engine.levels[1] = () => { };
    var w = whale(is3d: true);
    Engine.Frame();
    w.gameObject.SendMessage("OnCollisionEnter");
    // The crash comes after one frame; 95 more reach 1.92 s, short of the 2 s delay, and the next
    // 10 pass it. The empty level 1 builder lets the load run without building anything.
    Engine.Run(1.9f);
    Assert.DoesNotContain("level 1 loaded", log);
    Engine.Run(0.2f);
    Assert.Contains("level 1 loaded", log);
    Assert.DoesNotContain("interstitial shown", log);
  }

  [Fact]
  public void AdsOnlyOnEvenCountsAndNeverOnSamsung() {
    // The crash takes the counter from 1 to 2; the Samsung whale's crash leaves it at 2 and the
    // network unchanged, and neither whale logs any interstitial line.
    SaveManager.SetCounter(1);
    var cb = SaveManager.GetCB();
    var w = whale();
    Engine.Frame();
    w.gameObject.SendMessage("OnCollisionEnter");
    Assert.Equal(2, SaveManager.GetCounter());
    Engine.Reset();
    w = whale(isSamsung: true);
    Engine.Frame();
    w.gameObject.SendMessage("OnCollisionEnter");
    Assert.Equal(2, SaveManager.GetCounter());
    Assert.Equal(cb, SaveManager.GetCB());
    Assert.DoesNotContain("interstitial", log);
  }

  [Fact]
  public void SaveIsCreatedThenReadBack() {
    Assert.Equal(0, SaveManager.GetBestScore());
    Assert.Equal(3, SaveManager.GetContinue());
    var w = whale();
    Engine.Frame();
    SaveManager.SetScore(4);
    // Reset leaves SaveManager and the save file alone, so the best of 4 and the single continue
    // are still there for the second whale.
    w.gameObject.SendMessage("OnCollisionEnter");
    SaveManager.SetContinue(1);
    Engine.Reset();
    w = whale();
    Engine.Frame();
    w.gameObject.SendMessage("OnCollisionEnter");
    Assert.Equal("Best 4", w.bestscoredisplay.text);
    Assert.Equal(1, SaveManager.GetContinue());
  }

  [Fact]
  public void TiltSteering() {
    var w = whale(is3d: true, isWhale: false);
    Input.acceleration = new Vector3(0.5f, 0, 0);
    Engine.Frame();
    tap();
    // The tap's own frame leaves x at 0; tilt moves the whale only from the frame after.
    Assert.Equal(0f, w.transform.position.x);
    Engine.Frame();
    Assert.Equal(0.7f, w.transform.position.x, 3); // 0.5 * 70 * 0.02
  }

  [Fact]
  public void BackQuits() {
    whale();
    Input.escape = true;
    Engine.Frame();
    Assert.True(Engine.quit);
    Assert.Contains("quit", log);
  }

  [Fact]
  public void Scrolling() {
    // All three start at z 19.5, pipe3d at x 100, so finding it in -5 to 8 after one frame shows
    // its x was placed. Once begun, speed 1 takes pipe z to -19.5 and fore x to 1; after death the
    // pipe stays put.
    var pipes = new[] { obj("pipe"), obj("pipe3d", 100) };
    var fore = obj("fore");
    foreach (var o in pipes.Append(fore)) {
      var s = o.AddComponent<scrollScript>();
      s.isPipe = o != fore;
      s.isFore = o == fore;
      s.is3d = o.name == "pipe3d";
      s.start_offset = -20;
      s.finish_offset = 20;
      s.scroll_speed = 1;
      o.transform.position = new Vector3(o.transform.position.x, 0, 19.5f);
    }
    SaveManager.Setbegin(false);
    SaveManager.SetDeath(false);
    Engine.Frame();
    Assert.InRange(pipes[0].transform.position.y, 10, 15);
    Assert.InRange(pipes[1].transform.position.x, -5, 8);
    Assert.Equal(19.5f, pipes[0].transform.position.z);
    SaveManager.Setbegin(true);
    Engine.Frame();
    Assert.Equal(-19.5f, pipes[0].transform.position.z);
    Assert.Equal(1f, fore.transform.position.x);
    SaveManager.SetDeath(true);
    Engine.Frame();
    Assert.Equal(-19.5f, pipes[0].transform.position.z);
  }

  [Fact]
  public void GameOverScreen() {
    SaveManager.SetScore(4);
    SaveManager.SetBestScore(9);
    var cb = SaveManager.GetCB();
    var ad = network + " interstitial shown";
    var g = obj("gameover").AddComponent<gameoverScript>();
    g.scoredisplay = obj("score").AddComponent<TextMesh>();
    g.bestscoredisplay = obj("best").AddComponent<TextMesh>();
    Engine.Frame();
    Assert.Equal(" 4", g.scoredisplay.text);
    Assert.Equal(" 9", g.bestscoredisplay.text);
    Assert.Equal(1, count(ad));
    Assert.NotEqual(cb, SaveManager.GetCB());
  }

  [Fact]
  public void MenuButtons() {
    for (int level = 0; level <= 4; level++) {
      // Every level builds the same row, so after any load the next touch finds its button; the
      // extra Frame before each touch lets the new menu script run Start.
      Engine.levels[level] = () => buttons("tryagain", "gameoverpanel", "backtitle", "title1", "title2", "title3", "title4");
    }
    Application.LoadLevel(2);
    Engine.Frame();
    // gameoverpanel reloads level 3, so level 3 is loaded twice in all.
    foreach (var (name, level) in new[] { ("title3", 3), ("gameoverpanel", 3), ("backtitle", 0), ("title1", 1), ("tryagain", 0), ("title2", 2), ("title4", 4) }) {
      Engine.Frame();
      touch(name);
      Assert.Equal(level, Application.loadedLevel);
    }
    Assert.Equal(2, count("level 3 loaded"));
  }

  [Fact]
  public void ClickLock() {
    Engine.levels[1] = () => { };
    buttons("ios_hiscore", "title1", "buy2", "share");
    Engine.Frame();
    // The leaderboard shows once for two touches, with title1 ignored; after 8 frames buy2 is
    // touched and title1 still loads nothing; after 8 more, share then title1 does load level 1.
    touch("ios_hiscore");
    touch("ios_hiscore");
    touch("title1");
    Assert.Equal(1, count("leaderboard shown"));
    Engine.Run(0.15f);
    touch("buy2");
    touch("title1");
    Assert.DoesNotContain("loaded", log);
    Engine.Run(0.15f);
    touch("share");
    touch("title1");
    Assert.Contains("level 1 loaded", log);
  }

  [Fact]
  public void Continue() {
    Engine.levels[0] = () => { };
    Engine.levels[2] = () => {
      whale();
      buttons("continue", "continue2");
    };
    Application.LoadLevel(2);
    // One frame loads level 2, a second runs the scripts' Start before the touch.
    Engine.Frame();
    Engine.Frame();
    SaveManager.SetScore(6);
    // continue reloads level 2 keeping score 6 and spending one continue; continue2 spends another
    // and goes back to level 0.
    touch("continue");
    Engine.Frame();
    Assert.Equal(2, count("level 2 loaded"));
    Assert.Equal(6, SaveManager.GetScore());
    Assert.Equal(2, SaveManager.GetContinue());
    touch("continue2");
    Assert.Contains("level 0 loaded", log);
    Assert.Equal(1, SaveManager.GetContinue());
  }

  [Fact]
  public void ContinueRefusedWhenNoneLeft() {
    SaveManager.SetContinue(0);
    buttons("continue");
    Engine.Frame();
    touch("continue");
    Assert.DoesNotContain("loaded", log);
    Assert.False(SaveManager.GetCanContinue());
  }

  [Fact]
  public void ChartboostListener() {
    var listener = obj("chartboost").AddComponent<ChartboostAdListener>();
    obj("chartboost2").AddComponent<ChartboostAdListener>();
    // Of two Chartboost listeners the second is destroyed on the first frame; the first still logs
    // after level 1 loads, and once debug is false a show adds no line.
    Engine.Frame();
    Assert.Contains("chartboost2 destroyed", log);
    Engine.levels[1] = () => { };
    Application.LoadLevel(1);
    Engine.Frame();
    ChartboostAd.Instance().LoadInterstitialAd("Default", true);
    ChartboostAd.Instance().ShowInterstitialAd();
    Assert.Equal(1, count("ChartboostAdListener - OnReceiveAdInterstitial() Fired. Location: Default"));
    Assert.Equal(1, count("ChartboostAdListener - OnPresentScreenInterstitial() Fired."));
    Assert.Equal(1, count("ChartboostAdListener - OnDismissScreenInterstitial() Fired."));
    listener.debug = false;
    ChartboostAd.Instance().ShowInterstitialAd();
    Assert.Equal(1, count("ChartboostAdListener - OnPresentScreenInterstitial() Fired."));
  }

  [Fact]
  public void MmediaListener() {
    obj("mmedia").AddComponent<MmediaAdListener>();
    // loading the title again brings a second listener
    Engine.levels[1] = () => obj("mmedia2").AddComponent<MmediaAdListener>();
    Application.LoadLevel(1);
    Engine.Frame();
    // The listener the level brings is destroyed, and the first one logs each event once.
    Assert.Contains("mmedia2 destroyed", log);
    MmediaAd.Instance().LoadInterstitialAd(true);
    MmediaAd.Instance().ShowInterstitialAd();
    Assert.Equal(1, count("MmediaAdListener - OnReceiveAdInterstitial() Fired."));
    Assert.Equal(1, count("MmediaAdListener - OnPresentScreenInterstitial() Fired."));
    Assert.Equal(1, count("MmediaAdListener - OnDismissScreenInterstitial() Fired."));
  }
}
