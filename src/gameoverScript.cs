/*
 * Fills in the game-over score texts and shows one interstitial ad. The ad source is chosen from a
 * saved flag, which is read before SetCB updates it.
 */
using UnityEngine;

public class gameoverScript : MonoBehaviour {
  public TextMesh scoredisplay;
  public TextMesh bestscoredisplay;
	// Use this for initialization
	void Start () {

    scoredisplay.text = " " + SaveManager.GetScore();
    bestscoredisplay.text = " " + SaveManager.GetBestScore();

    if (SaveManager.GetCB()){
      ChartboostAd.Instance().ShowInterstitialAd();
    }else{
      MmediaAd.Instance().ShowInterstitialAd();
    }
    SaveManager.SetCB();
	}

}
