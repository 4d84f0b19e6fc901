/*
 * Keeps one persistent listener that logs the ad events raised by the static ChartboostAdAgent
 * events. Awake lets only the first instance survive scene loads and calls ChartboostAd.Instance()
 * once. OnEnable and OnDisable add and remove the same twelve handlers. Each handler writes a
 * Debug.Log line when debug is set, prefixed with the runtime type name.
 */
using UnityEngine;

public class ChartboostAdListener : MonoBehaviour {

  /// <summary>
  /// Can be changed in the inspector. When false, every handler does nothing, but the subscriptions
  /// stay in place.
  /// </summary>
  public bool debug = true;

  /// <summary>
  /// Static, so all instances share it and it survives scene loads. It is set once and nothing here
  /// clears it, so after the first Awake every later instance is destroyed.
  /// </summary>
  private static bool _instanceFound = false;

  void Awake() {
    // A second listener that arrives with a reloaded scene destroys its own GameObject. Destroy is
    // deferred to the end of the frame, so its OnEnable still subscribes and its OnDisable then
    // removes those handlers.
    if ( _instanceFound ) {
      Destroy( gameObject );
    } else {
      _instanceFound = true;
      // Keeps this object alive across LoadLevel calls, so the static flag and the subscriptions
      // stay valid together.
      DontDestroyOnLoad( this );      
      
      // Initialize AdLib 
      ChartboostAd.Instance();
    }
  }
 
  
  /// <summary>
  /// Runs after Awake and on every re-enable. Each += here needs a matching -= in OnDisable, or a
  /// disabled or destroyed listener would keep receiving the static events and stay referenced by
  /// them.
  /// </summary>
  void OnEnable() {
    ChartboostAdAgent.OnReceiveAdMoreApps         += OnReceiveAdMoreApps;
    ChartboostAdAgent.OnFailedToReceiveAdMoreApps += OnFailedToReceiveAdMoreApps;
    ChartboostAdAgent.OnPresentScreenMoreApps     += OnPresentScreenMoreApps;
    ChartboostAdAgent.OnDismissScreenMoreApps     += OnDismissScreenMoreApps;
    ChartboostAdAgent.OnLeaveApplicationMoreApps  += OnLeaveApplicationMoreApps;
    
    ChartboostAdAgent.OnReceiveAdInterstitial          += OnReceiveAdInterstitial;
    ChartboostAdAgent.OnFailedToReceiveAdInterstitial  += OnFailedToReceiveAdInterstitial;
    ChartboostAdAgent.OnPresentScreenInterstitial      += OnPresentScreenInterstitial;
    ChartboostAdAgent.OnDismissScreenInterstitial      += OnDismissScreenInterstitial;
    ChartboostAdAgent.OnLeaveApplicationInterstitial   += OnLeaveApplicationInterstitial;
    
    ChartboostAdAgent.OnAdMoreAppsClicked         += OnAdMoreAppsClicked;
    ChartboostAdAgent.OnAdInterstitialClicked     += OnAdInterstitialClicked;
  }
  
  
  void OnDisable() {
    ChartboostAdAgent.OnReceiveAdMoreApps         -= OnReceiveAdMoreApps;
    ChartboostAdAgent.OnFailedToReceiveAdMoreApps -= OnFailedToReceiveAdMoreApps;
    ChartboostAdAgent.OnPresentScreenMoreApps     -= OnPresentScreenMoreApps;
    ChartboostAdAgent.OnDismissScreenMoreApps     -= OnDismissScreenMoreApps;
    ChartboostAdAgent.OnLeaveApplicationMoreApps  -= OnLeaveApplicationMoreApps;
    
    ChartboostAdAgent.OnReceiveAdInterstitial          -= OnReceiveAdInterstitial;
    ChartboostAdAgent.OnFailedToReceiveAdInterstitial  -= OnFailedToReceiveAdInterstitial;
    ChartboostAdAgent.OnPresentScreenInterstitial      -= OnPresentScreenInterstitial;
    ChartboostAdAgent.OnDismissScreenInterstitial      -= OnDismissScreenInterstitial;
    ChartboostAdAgent.OnLeaveApplicationInterstitial   -= OnLeaveApplicationInterstitial;
    
    ChartboostAdAgent.OnAdMoreAppsClicked         -= OnAdMoreAppsClicked;
    ChartboostAdAgent.OnAdInterstitialClicked     -= OnAdInterstitialClicked;
  }
  
  
  /// <summary>
  /// The more-apps handlers take no location. The interstitial handlers receive a location string
  /// and echo it into the log.
  /// </summary>
  void OnReceiveAdMoreApps() {
    if( debug ) Debug.Log( this.GetType().ToString() + " - OnReceiveAdMoreApps() Fired." );
  }
  
  void OnFailedToReceiveAdMoreApps( string err ) {
    if( debug ) Debug.Log( this.GetType().ToString() + " - OnFailedToReceiveAdMoreApps() Fired. Error: " + err );
  }
  
  void OnPresentScreenMoreApps() {
    if( debug ) Debug.Log( this.GetType().ToString() + " - OnPresentScreenMoreApps() Fired." );
  }
  
  void OnDismissScreenMoreApps() {
    if( debug ) Debug.Log( this.GetType().ToString() + " - OnDismissScreenMoreApps() Fired." );
  }
  
  void OnLeaveApplicationMoreApps() {
    if( debug ) Debug.Log( this.GetType().ToString() + " - OnLeaveApplicationMoreApps() Fired." );
  }
  
  void OnReceiveAdInterstitial( string location ) {
    if( debug ) Debug.Log( this.GetType().ToString() + " - OnReceiveAdInterstitial() Fired. Location: " + location );
  }
  
  /// <summary>
  /// A null location or err is concatenated as an empty string, so logging never throws on it.
  /// </summary>
  void OnFailedToReceiveAdInterstitial( string location, string err ) {
    if( debug ) Debug.Log( this.GetType().ToString() + " - OnFailedToReceiveAdInterstitial() Fired. Location: " + location + ", Error: " + err );
  }
  
  void OnPresentScreenInterstitial( string location ) {
    if( debug ) Debug.Log( this.GetType().ToString() + " - OnPresentScreenInterstitial() Fired. Location: " + location );
  }
  
  void OnDismissScreenInterstitial ( string location ) {
    if( debug ) Debug.Log( this.GetType().ToString() + " - OnDismissScreenInterstitial() Fired. Location: " + location );
  }
  
  void OnLeaveApplicationInterstitial( string location ) {
    if( debug ) Debug.Log( this.GetType().ToString() + " - OnLeaveApplicationInterstitial() Fired. Location: " + location );
  }
  
  void OnAdMoreAppsClicked () {
    if( debug ) Debug.Log( this.GetType().ToString() + " - OnAdMoreAppsClicked() Fired." );
  }

  void OnAdInterstitialClicked( string location ) {
    if( debug ) Debug.Log( this.GetType().ToString() + " - OnAdInterstitialClicked() Fired. Location: " + location );
  }
  
}
