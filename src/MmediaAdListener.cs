/*
 * Keeps a single persistent listener for the static events of MmediaAdAgent and logs each one.
 * Awake destroys any later copy; the first copy sets the static flag, survives scene loads and
 * calls MmediaAd.Instance() once. OnEnable and OnDisable attach and detach the same seventeen
 * handlers, in four groups: lite interstitial, interstitial 2.0, prestitial, and the shown/hidden
 * pair. Every handler only logs, gated by _debug.
 */
using UnityEngine;

public class MmediaAdListener : MonoBehaviour {
  /// <summary>
  /// Private and true by default, so unlike the inspector flag on the other listener it can only be
  /// changed in code. Setting it to false silences every handler.
  /// </summary>
  bool _debug = true;

  /// <summary>
  /// Static and never reset here, so it holds for the whole run: the first Awake wins and every
  /// later listener is removed.
  /// </summary>
  private static bool _instanceFound = false;

  void Awake() {
    // a scene loaded again brings another listener; keep only the first
    if ( _instanceFound ) {
      // Destroy only takes effect at the end of the frame. The return skips the flag,
      // DontDestroyOnLoad and the library call, but the copy's OnEnable still runs and its
      // OnDisable undoes it.
      Destroy( gameObject );
      return;
    }
    _instanceFound = true;
    // Lets the surviving listener outlive scene changes, such as the LoadLevel calls elsewhere, so
    // its subscriptions persist.
    DontDestroyOnLoad( this );   
    
    // Initialize AdLib
    MmediaAd.Instance();
  }
  
  
  /// <summary>
  /// Subscribing here rather than in Awake ties the subscriptions to the enabled state, so the
  /// lists in OnEnable and OnDisable must stay in step.
  /// </summary>
  void OnEnable() {
    /* Interstitial-Lite Events */
    MmediaAdAgent.OnReceiveAd         += OnReceiveAd;
    MmediaAdAgent.OnFailedToReceiveAd += OnFailedToReceiveAd;
    MmediaAdAgent.OnPresentScreen     += OnPresentScreen;
    MmediaAdAgent.OnDismissScreen     += OnDismissScreen;
    MmediaAdAgent.OnLeaveApplication  += OnLeaveApplication;                
    
    /* Interstitial-2.0 Events */
    MmediaAdAgent.OnReceiveAdInterstitial         += OnReceiveAdInterstitial;
    MmediaAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;
    MmediaAdAgent.OnPresentScreenInterstitial     += OnPresentScreenInterstitial;
    MmediaAdAgent.OnDismissScreenInterstitial     += OnDismissScreenInterstitial;
    MmediaAdAgent.OnLeaveApplicationInterstitial  += OnLeaveApplicationInterstitial; 
    
    /* Prestitial Events */
    MmediaAdAgent.OnReceiveAdPrestitial         += OnReceiveAdPrestitial;
    MmediaAdAgent.OnFailedToReceiveAdPrestitial += OnFailedToReceiveAdPrestitial;
    MmediaAdAgent.OnPresentScreenPrestitial     += OnPresentScreenPrestitial;
    MmediaAdAgent.OnDismissScreenPrestitial     += OnDismissScreenPrestitial;
    MmediaAdAgent.OnLeaveApplicationPrestitial  += OnLeaveApplicationPrestitial;
    
    /* Things to do during a Prestitiaal Ad */
    MmediaAdAgent.OnAdShown += OnAdShown;
    MmediaAdAgent.OnAdHidden += OnAdHidden;    
  }
  
  
  /// <summary>
  /// Removing a handler that was never added does nothing. A line missing here would leave a static
  /// event holding a reference to this object.
  /// </summary>
  void OnDisable() {
    /* Interstitial-Lite Events */
    MmediaAdAgent.OnReceiveAd         -= OnReceiveAd;
    MmediaAdAgent.OnFailedToReceiveAd -= OnFailedToReceiveAd;
    MmediaAdAgent.OnPresentScreen     -= OnPresentScreen;
    MmediaAdAgent.OnDismissScreen     -= OnDismissScreen;
    MmediaAdAgent.OnLeaveApplication  -= OnLeaveApplication;                
    
    /* Interstitial-2.0 Events */
    MmediaAdAgent.OnReceiveAdInterstitial         -= OnReceiveAdInterstitial;
    MmediaAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;
    MmediaAdAgent.OnPresentScreenInterstitial     -= OnPresentScreenInterstitial;
    MmediaAdAgent.OnDismissScreenInterstitial     -= OnDismissScreenInterstitial;
    MmediaAdAgent.OnLeaveApplicationInterstitial  -= OnLeaveApplicationInterstitial; 
    
    /* Prestitial Events */
    MmediaAdAgent.OnReceiveAdPrestitial         -= OnReceiveAdPrestitial;
    MmediaAdAgent.OnFailedToReceiveAdPrestitial -= OnFailedToReceiveAdPrestitial;
    MmediaAdAgent.OnPresentScreenPrestitial     -= OnPresentScreenPrestitial;
    MmediaAdAgent.OnDismissScreenPrestitial     -= OnDismissScreenPrestitial;
    MmediaAdAgent.OnLeaveApplicationPrestitial  -= OnLeaveApplicationPrestitial;
    
    /* Actions for Prestitial Ads */
    MmediaAdAgent.OnAdShown -= OnAdShown;
    MmediaAdAgent.OnAdHidden -= OnAdHidden;  
  }
  
  
  /* Interstitial-Lite Events */
  
  void OnReceiveAd() {
    if( _debug ) Debug.Log( this.GetType().ToString() + " - OnReceiveAd() Fired." );
  }
  
  
  /// <summary>
  /// Only the failure handlers take an argument, the error text. A null err is concatenated as
  /// empty.
  /// </summary>
  void OnFailedToReceiveAd( string err ) {
    if( _debug ) Debug.Log( this.GetType().ToString() + " - OnFailedToReceiveAd() Fired. Error: " + err );
  }
  
  
  void OnPresentScreen() {
    if( _debug ) Debug.Log( this.GetType().ToString() + " - OnPresentScreen() Fired." );
  }
  
  
  void OnDismissScreen() {
    if( _debug ) Debug.Log( this.GetType().ToString() + " - OnDismissScreen() Fired." );
  }
  
  
  void OnLeaveApplication() {
    if( _debug ) Debug.Log( this.GetType().ToString() + " - OnLeaveApplication() Fired." );
  }
  
  /* Interstitial-2.0 Events */
  
  void OnReceiveAdInterstitial() {
    if( _debug ) Debug.Log( this.GetType().ToString() + " - OnReceiveAdInterstitial() Fired." );
  }
  
  
  void OnFailedToReceiveAdInterstitial( string err ) {
    if( _debug ) Debug.Log( this.GetType().ToString() + " - OnFailedToReceiveAdInterstitial() Fired. Error: " + err );
  }
  
  
  void OnPresentScreenInterstitial() {
    if( _debug ) Debug.Log( this.GetType().ToString() + " - OnPresentScreenInterstitial() Fired." );
  }
  
  
  void OnDismissScreenInterstitial() {
    if( _debug ) Debug.Log( this.GetType().ToString() + " - OnDismissScreenInterstitial() Fired." );
  }
  
  
  void OnLeaveApplicationInterstitial() {
    if( _debug ) Debug.Log( this.GetType().ToString() + " - OnLeaveApplicationInterstitial() Fired." );
  }

  /* Prestitial Events */
  
  void OnReceiveAdPrestitial() {
    if( _debug ) Debug.Log( this.GetType().ToString() + " - OnReceiveAdPrestitial() Fired." );
  }
  
  
  void OnFailedToReceiveAdPrestitial( string err ) {
    if( _debug ) Debug.Log( this.GetType().ToString() + " - OnFailedToReceiveAdPrestitial() Fired. Error: " + err );
  }
  
  
  void OnPresentScreenPrestitial() {
    if( _debug ) Debug.Log( this.GetType().ToString() + " - OnPresentScreenPrestitial() Fired." );
  }


  void OnDismissScreenPrestitial() {
    if( _debug ) Debug.Log( this.GetType().ToString() + " - OnDismissScreenPrestitial() Fired." );
  }


  void OnLeaveApplicationPrestitial() {
    if( _debug ) Debug.Log( this.GetType().ToString() + " - OnLeaveApplicationPrestitial() Fired." );
  }

  /// <summary>
  /// OnAdShown and OnAdHidden are subscribed alongside the prestitial events, but here they still
  /// only log.
  /// </summary>
  void OnAdShown () {
    if( _debug ) Debug.Log( this.GetType().ToString() + " - OnAdShown() Fired." );
  }

  void OnAdHidden () {
    if( _debug ) Debug.Log( this.GetType().ToString() + " - OnAdHidden() Fired." );
  }
}
