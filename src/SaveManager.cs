/*
 * The game's state, shared by the scripts and kept across levels. The run's flags, the score and
 * the death counter live in memory; the best score and the continues left are saved through
 * PlayerPrefs when set, so they survive a restart.
 */
using UnityEngine;

public static class SaveManager {
  static int score, counter, bestScore, continues;
  static bool begin, death, canClick, canContinue;
  // Which ad network shows next: Chartboost when true, MMedia when false.
  static bool cb = true;

  // Loads the save, first creating one with best 0 and 3 continues.
  public static void CreateAndLoadData() {
    if (!PlayerPrefs.HasKey("best")) {
      SetBestScore(0);
      SetContinue(3);
    }
    bestScore = PlayerPrefs.GetInt("best");
    continues = PlayerPrefs.GetInt("continues");
  }

  public static int GetScore() { return score; }
  public static void SetScore(int value) { score = value; }
  public static int GetCounter() { return counter; }
  public static void SetCounter(int value) { counter = value; }
  public static bool Getbegin() { return begin; }
  public static void Setbegin(bool value) { begin = value; }
  public static bool GetDeath() { return death; }
  public static void SetDeath(bool value) { death = value; }
  public static bool GetCanClick() { return canClick; }
  public static void SetCanClick(bool value) { canClick = value; }
  public static bool GetCanContinue() { return canContinue; }
  public static void SetCanContinue(bool value) { canContinue = value; }
  public static bool GetCB() { return cb; }
  // Switches to the other ad network.
  public static void SetCB() { cb = !cb; }

  public static int GetBestScore() { return bestScore; }
  public static void SetBestScore(int value) {
    bestScore = value;
    PlayerPrefs.SetInt("best", value);
  }
  public static int GetContinue() { return continues; }
  public static void SetContinue(int value) {
    continues = value;
    PlayerPrefs.SetInt("continues", value);
  }
}
