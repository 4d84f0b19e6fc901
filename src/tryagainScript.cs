/*
 * Each new touch is raycast from the main camera, and the name of the hit collider picks a scene
 * load, the leaderboard, a short click lock or spending a saved continue. Clicks pass only while
 * SaveManager's click flag is set; Start sets it and can_click_again restores it.
 */
using UnityEngine;

public class tryagainScript : MonoBehaviour {
  RaycastHit hit;
  GameCenter gameCenter;
	// Use this for initialization
	void Start () {
    SaveManager.SetCanClick(true);
    Screen.orientation = ScreenOrientation.LandscapeRight;

    gameCenter = new GameCenter();
	}
  /// <summary>
  /// Called by name through Invoke, so renaming it without updating those strings stops the unlock.
  /// </summary>
  void can_click_again(){
    SaveManager.SetCanClick(true);
  }
	
	// Update is called once per frame
	void Update () {
    // Every touch that begins this frame is handled, so two fingers can trigger two actions in one
    // Update.
    for (int i = 0; i < Input.touchCount; i++) {
      if (Input.GetTouch(i).phase == TouchPhase.Began) {
        Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
        if (Physics.Raycast(ray, out hit)) {
          if (SaveManager.GetCanClick()){
            // These are separate ifs, but the names are distinct, so at most one branch matches a
            // given hit.
            if (hit.collider.name == "tryagain"){
              Application.LoadLevel(0);
            }
            if (hit.collider.name == "gameoverpanel"){
              Application.LoadLevel(Application.loadedLevel);
            }
            if (hit.collider.name == "backtitle"){
              Application.LoadLevel(0);
            }
            if (hit.collider.name == "title1"){
              Application.LoadLevel(1);
            }
            if (hit.collider.name == "title2"){
              Application.LoadLevel(2);
            }
            if (hit.collider.name == "title3"){
              Application.LoadLevel(3);
            }
            if (hit.collider.name == "title4"){
              Application.LoadLevel(4);
            }

            if (hit.collider.name == "ios_hiscore" && SaveManager.GetCanClick()){
              // Locks clicks and reopens them 0.15 s later. The buy1 to buy3 branches only take
              // the lock.
              SaveManager.SetCanClick(false);
              Invoke("can_click_again", 0.15f);
              gameCenter.ShowLeaderboardUI();
            }
            if (hit.collider.name == "buy1" && SaveManager.GetCanClick()){
              SaveManager.SetCanClick(false);
              Invoke("can_click_again", 0.15f);
            }
            if (hit.collider.name == "buy2" && SaveManager.GetCanClick()){
              SaveManager.SetCanClick(false);
              Invoke("can_click_again", 0.15f);
            }
            if (hit.collider.name == "buy3" && SaveManager.GetCanClick()){
              SaveManager.SetCanClick(false);
              Invoke("can_click_again", 0.15f);
            }
            // Spends a continue only when none is pending and the count is above zero. For
            // example, 2 becomes 1 and CanContinue is set before the current level reloads.
            if (hit.collider.name == "continue" && !SaveManager.GetCanContinue() && SaveManager.GetContinue() > 0){
              SaveManager.SetContinue(SaveManager.GetContinue() -1);
              SaveManager.SetCanContinue(true);
              Application.LoadLevel(Application.loadedLevel);
            }
            if (hit.collider.name == "continue2" && !SaveManager.GetCanContinue() && SaveManager.GetContinue() > 0){
              SaveManager.SetContinue(SaveManager.GetContinue() -1);
              SaveManager.SetCanContinue(true);
              Application.LoadLevel(0);
            }
            if (hit.collider.name == "share"){
            }
          }
        }
      }
    }
	}
}
