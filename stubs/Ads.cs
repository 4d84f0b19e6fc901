/*
 * Stand-ins for the Chartboost and MMedia ad SDKs: no ad is fetched or shown. Loading and showing
 * an interstitial say so on the console and raise the events the SDKs would, for the listeners.
 */
using System;
using UnityEngine;

#pragma warning disable CS0067 // events the SDKs raise only for real ads

public class ChartboostAd {
  static ChartboostAd instance;
  public static ChartboostAd Instance() {
    if (instance == null) {
      instance = new ChartboostAd();
      Debug.Log("Chartboost SDK started");
    }
    return instance;
  }
  /// <summary>
  /// In both ad stubs a load succeeds at once and a show raises present and dismiss together within
  /// the call (Chartboost with a null location); a real interstitial loads over the network and is
  /// dismissed only when the player closes it.
  /// </summary>
  public void LoadInterstitialAd(string location, bool preload) {
    Debug.Log("Chartboost interstitial loaded");
    ChartboostAdAgent.received(location);
  }
  public void ShowInterstitialAd() {
    Debug.Log("Chartboost interstitial shown");
    ChartboostAdAgent.shown(null);
  }
}

public static class ChartboostAdAgent {
  public static event Action OnReceiveAdMoreApps, OnPresentScreenMoreApps, OnDismissScreenMoreApps, OnLeaveApplicationMoreApps, OnAdMoreAppsClicked;
  public static event Action<string> OnFailedToReceiveAdMoreApps, OnReceiveAdInterstitial, OnPresentScreenInterstitial, OnDismissScreenInterstitial,
    OnLeaveApplicationInterstitial, OnAdInterstitialClicked;
  public static event Action<string, string> OnFailedToReceiveAdInterstitial;
  internal static void received(string location) { OnReceiveAdInterstitial?.Invoke(location); }
  internal static void shown(string location) {
    OnPresentScreenInterstitial?.Invoke(location);
    OnDismissScreenInterstitial?.Invoke(location);
  }
}

public class MmediaAd {
  static MmediaAd instance;
  public static MmediaAd Instance() {
    if (instance == null) {
      instance = new MmediaAd();
      Debug.Log("MMedia SDK started");
    }
    return instance;
  }
  public void LoadInterstitialAd(bool preload) {
    Debug.Log("MMedia interstitial loaded");
    MmediaAdAgent.received();
  }
  public void ShowInterstitialAd() {
    Debug.Log("MMedia interstitial shown");
    MmediaAdAgent.shown();
  }
}

public static class MmediaAdAgent {
  public static event Action OnReceiveAd, OnPresentScreen, OnDismissScreen, OnLeaveApplication,
    OnReceiveAdInterstitial, OnPresentScreenInterstitial, OnDismissScreenInterstitial, OnLeaveApplicationInterstitial,
    OnReceiveAdPrestitial, OnPresentScreenPrestitial, OnDismissScreenPrestitial, OnLeaveApplicationPrestitial, OnAdShown, OnAdHidden;
  public static event Action<string> OnFailedToReceiveAd, OnFailedToReceiveAdInterstitial, OnFailedToReceiveAdPrestitial;
  internal static void received() { OnReceiveAdInterstitial?.Invoke(); }
  internal static void shown() {
    OnPresentScreenInterstitial?.Invoke();
    OnDismissScreenInterstitial?.Invoke();
  }
}
