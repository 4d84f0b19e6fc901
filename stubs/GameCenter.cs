/*
 * Stand-in for Apple's Game Center, which is not here: sign-in and the leaderboard are one console
 * line each.
 */
using UnityEngine;

public class GameCenter {
  public void Initialize() { Debug.Log("Game Center: local player signed in"); }
  public void ShowLeaderboardUI() { Debug.Log("Game Center: leaderboard shown"); }
}
