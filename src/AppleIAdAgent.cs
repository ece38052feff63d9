/*
 * Bridges a persistent Unity GameObject to the iOS ad singleton AppleIAdIOS. It forwards banner
 * and interstitial commands and fans native ad callbacks out to listeners. Awake keeps one
 * instance alive across scene loads and looks up an optional SmartAdAgent object. Start and
 * OnLevelWasLoaded then load or destroy the banner according to the inspector scene list. Each
 * Handle method first raises its static event, then forwards the same callback by SendMessage to
 * SmartAdAgent, with the agent's type name as the first argument. Commands take effect only on the
 * iPhone player: the Android branches are empty, and other platforms do nothing.
 */
using System;
using UnityEngine;


public class AppleIAdAgent : MonoBehaviour {
	#region Delegates and Events
	public delegate void OnReceiveAd_Delegate();
	/// <summary>
	/// Each event keeps its subscribers in a static delegate through explicit add and remove
	/// accessors. Subscriptions therefore belong to the class and outlast scene loads and agent
	/// instances. The matching Handle method null-checks the delegate before invoking it.
	/// </summary>
	private static OnReceiveAd_Delegate OnReceiveAd_Handler;
	public static event OnReceiveAd_Delegate OnReceiveAd {
		add { OnReceiveAd_Handler += value; }
		remove { OnReceiveAd_Handler -= value; }
	}
	
	public delegate void OnFailedToReceiveAd_Delegate(string err);
	private static OnFailedToReceiveAd_Delegate OnFailedToReceiveAd_Handler;
	public static event OnFailedToReceiveAd_Delegate OnFailedToReceiveAd {
		add { OnFailedToReceiveAd_Handler += value; }
		remove { OnFailedToReceiveAd_Handler -= value; }
	}
	
	public delegate void OnPresentScreen_Delegate();
	private static OnPresentScreen_Delegate OnPresentScreen_Handler;
	public static event OnPresentScreen_Delegate OnPresentScreen {
		add { OnPresentScreen_Handler += value; }
		remove { OnPresentScreen_Handler -= value; }
	}
	
	public delegate void OnDismissScreen_Delegate();
	private static OnDismissScreen_Delegate OnDismissScreen_Handler;
	public static event OnDismissScreen_Delegate OnDismissScreen {
		add { OnDismissScreen_Handler += value; }
		remove { OnDismissScreen_Handler -= value; }
	}
	
	public delegate void OnLeaveApplication_Delegate();
	private static OnLeaveApplication_Delegate OnLeaveApplication_Handler;
	public static event OnLeaveApplication_Delegate OnLeaveApplication {
		add { OnLeaveApplication_Handler += value; }
		remove { OnLeaveApplication_Handler -= value; }
	}
	
	
	public delegate void OnReceiveAdInterstitial_Delegate();
	private static OnReceiveAdInterstitial_Delegate OnReceiveAdInterstitial_Handler;
	public static event OnReceiveAdInterstitial_Delegate OnReceiveAdInterstitial {
		add { OnReceiveAdInterstitial_Handler += value; }
		remove { OnReceiveAdInterstitial_Handler -= value; }
	}

	public delegate void OnFailedToReceiveAdInterstitial_Delegate(string err);
	private static OnFailedToReceiveAdInterstitial_Delegate OnFailedToReceiveAdInterstitial_Handler;
	public static event OnFailedToReceiveAdInterstitial_Delegate OnFailedToReceiveAdInterstitial {
		add { OnFailedToReceiveAdInterstitial_Handler += value; }
		remove { OnFailedToReceiveAdInterstitial_Handler -= value; }
	}

	public delegate void OnPresentScreenInterstitial_Delegate();
	private static OnPresentScreenInterstitial_Delegate OnPresentScreenInterstitial_Handler;
	public static event OnPresentScreenInterstitial_Delegate OnPresentScreenInterstitial {
		add { OnPresentScreenInterstitial_Handler += value; }
		remove { OnPresentScreenInterstitial_Handler -= value; }
	}

	public delegate void OnDismissScreenInterstitial_Delegate();
	private static OnDismissScreenInterstitial_Delegate OnDismissScreenInterstitial_Handler;
	public static event OnDismissScreenInterstitial_Delegate OnDismissScreenInterstitial {
		add { OnDismissScreenInterstitial_Handler += value; }
		remove { OnDismissScreenInterstitial_Handler -= value; }
	}

	public delegate void OnLeaveApplicationInterstitial_Delegate();
	private static OnLeaveApplicationInterstitial_Delegate OnLeaveApplicationInterstitial_Handler;
	public static event OnLeaveApplicationInterstitial_Delegate OnLeaveApplicationInterstitial {
		add { OnLeaveApplicationInterstitial_Handler += value; }
		remove { OnLeaveApplicationInterstitial_Handler -= value; }
	}

	public delegate void OnAdShown_Delegate();
	private static OnAdShown_Delegate OnAdShown_Handler;
	public static event OnAdShown_Delegate OnAdShown {
		add { OnAdShown_Handler += value; }
		remove { OnAdShown_Handler -= value; }
	}

	public delegate void OnAdHidden_Delegate();
	private static OnAdHidden_Delegate OnAdHidden_Handler;
	public static event OnAdHidden_Delegate OnAdHidden {
		add { OnAdHidden_Handler += value; }
		remove { OnAdHidden_Handler -= value; }
	}

	#endregion

	/// <summary>
	/// The numeric value of each member is sent as text to LoadBannerAd and then to the native
	/// call, so reordering members changes what the native side receives; Universal_SmartBanner is
	/// 0.
	/// </summary>
	public enum BannerAdType
	{
		Universal_SmartBanner
	}

	/// <summary>
	/// Values run from 0 to 8 in declaration order, with Top_Centered as 0 and Middle_Right as 8,
	/// and reach the native side as those integers.
	/// </summary>
	public enum AdLayout
	{
		Top_Centered,
		Top_Left,
		Top_Right,
		Bottom_Centered,
		Bottom_Left,
		Bottom_Right,
		Middle_Centered,
		Middle_Left,
		Middle_Right
	}
	
	public bool autoLoadBannerAd = false;
	
	/// <summary>
	/// Scene build indices where the banner is auto-loaded. An empty array means every scene. In
	/// OnLevelWasLoaded, a scene missing from a non-empty list gets its banner destroyed.
	/// </summary>
	public int[] autoLoadBannerAdInScenes = new int[0];
	
	public BannerAdType autoLoadBannerAdType = BannerAdType.Universal_SmartBanner;
	
	public AdLayout autoLoadBannerAdLayout = AdLayout.Top_Centered;
	
	/// <summary>
	/// Static, so it survives the destruction and recreation of agent objects. RetainGameObject
	/// sets it on the first Awake and destroys every later agent.
	/// </summary>
	private static bool _instanceFound = false; // Prevent Unity MonoBehavior messing around Static Variable stuff

	/// <summary>
	/// Null when no object named SmartAdAgent exists at Awake. In that case the Handle methods only
	/// raise their events.
	/// </summary>
	private GameObject _smartAdAgentObj = null;
	
	//#------------------------------------------------------
	//	Platform Integration
	//#------------------------------------------------------
	
	private float _timeScale = 1f;
	
	/// <summary>
	/// Only the iPhone branch calls into the bridge. Instance() creates the bridge here if no
	/// earlier command did.
	/// </summary>
	void OnApplicationQuit() {
		// Android
		if (Application.platform == RuntimePlatform.Android) {
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			AppleIAdIOS.Instance().onDestroy();
		}
	}

	void Awake()
	{
		// Runs first so that a duplicate agent is queued for destruction. Object.Destroy is
		// deferred to the end of the frame, so the lookup below still runs on the duplicate.
		AppleIAdAgent.RetainGameObject (ref _instanceFound, this.gameObject, this.GetType().ToString ());

		_smartAdAgentObj = GameObject.Find ("SmartAdAgent");
	}
	
	void Start() {
		if (autoLoadBannerAd) {
			bool found = false;
			// Start does not look up the current scene; it tests for index 0 instead. With a
			// non-empty list the banner auto-loads at startup only when 0 is listed: a list of {2,
			// 3} loads nothing here.
			if (autoLoadBannerAdInScenes.Length == 0) {
				found = true;
			}
			else {
				for (int i = 0; i < autoLoadBannerAdInScenes.Length; i++) {
					if (autoLoadBannerAdInScenes[i] == 0) {
						found = true;
						break;
					}
				}
			}
			if (found) {
				// With the defaults this builds {0, 0, False}: the enum values as integers plus
				// bool text that bool.Parse in LoadBannerAd reads back.
				string[] parms = { ((int)autoLoadBannerAdType).ToString(), ((int)autoLoadBannerAdLayout).ToString(), false.ToString() };
				LoadBannerAd(parms);
			}
		}
	}
	
	/// <summary>
	/// Unlike Start, a scene outside a non-empty list destroys the banner even when
	/// autoLoadBannerAd is false, while a listed scene loads one only when it is true. Example:
	/// with list {1, 3}, level 2 destroys the banner and level 3 loads it if auto-load is on.
	/// </summary>
	void OnLevelWasLoaded(int level) {
		bool found = false;
		if (autoLoadBannerAdInScenes.Length == 0) {
			found = true;
		}
		else {
			for (int i = 0; i < autoLoadBannerAdInScenes.Length; i++) {
				if (level == autoLoadBannerAdInScenes[i]) {
					found = true;
					break;
				}
			}
		}
		if (found) {
			if (autoLoadBannerAd) {
				string[] parms = { ((int)autoLoadBannerAdType).ToString(), ((int)autoLoadBannerAdLayout).ToString(), false.ToString() };
				LoadBannerAd(parms);
			}
		}
		else {
			DestroyBannerAd();
		}
	}
	
	void HandleReceiveAd() {
		if (OnReceiveAd_Handler != null)
			OnReceiveAd_Handler();

		// RequireReceiver makes Unity log an error when no component on SmartAdAgent defines the
		// named method. The string array carries the sender type name, plus the error text for
		// failure callbacks.
		if (_smartAdAgentObj != null)
			_smartAdAgentObj.SendMessage("OnSAReceiveAd", new string[]{this.GetType().ToString()}, SendMessageOptions.RequireReceiver);
	}
	
	void HandleFailedToReceiveAd(string err) {
		if (OnFailedToReceiveAd_Handler != null)
			OnFailedToReceiveAd_Handler(err);

		if (_smartAdAgentObj != null)
			_smartAdAgentObj.SendMessage("OnSAFailedToReceiveAd", new string[]{this.GetType().ToString(), err}, SendMessageOptions.RequireReceiver);
	}
	
	void HandlePresentScreen() {
		// Saves the current time scale and pauses the game while the banner's screen is open;
		// HandleDismissScreen restores it. Only one value is kept, so each present must be
		// followed by its dismiss before the next present, otherwise the saved scale becomes 0.
		_timeScale = Time.timeScale;
		Time.timeScale = 0f;

		if (OnPresentScreen_Handler != null)
			OnPresentScreen_Handler();

		if (_smartAdAgentObj != null)
			_smartAdAgentObj.SendMessage("OnSAPresentScreen", new string[]{this.GetType().ToString()}, SendMessageOptions.RequireReceiver);
	}
	
	void HandleDismissScreen() {
		Time.timeScale = _timeScale;
		
		if (OnDismissScreen_Handler != null)
			OnDismissScreen_Handler();

		if (_smartAdAgentObj != null)
			_smartAdAgentObj.SendMessage("OnSADismissScreen", new string[]{this.GetType().ToString()}, SendMessageOptions.RequireReceiver);
	}
	
	void HandleLeaveApplication() {
		if (OnLeaveApplication_Handler != null)
			OnLeaveApplication_Handler();

		if (_smartAdAgentObj != null)
			_smartAdAgentObj.SendMessage("OnSALeaveApplication", new string[]{this.GetType().ToString()}, SendMessageOptions.RequireReceiver);
	}
	
	
	void HandleReceiveAdInterstitial() {
		if (OnReceiveAdInterstitial_Handler != null)
			OnReceiveAdInterstitial_Handler();

		if (_smartAdAgentObj != null)
			_smartAdAgentObj.SendMessage("OnSAReceiveAdInterstitial", new string[]{this.GetType().ToString()}, SendMessageOptions.RequireReceiver);
	}
	
	void HandleFailedToReceiveAdInterstitial(string err) {
		if (OnFailedToReceiveAdInterstitial_Handler != null)
			OnFailedToReceiveAdInterstitial_Handler(err);

		if (_smartAdAgentObj != null)
			_smartAdAgentObj.SendMessage("OnSAFailedToReceiveAdInterstitial", new string[]{this.GetType().ToString(), err}, SendMessageOptions.RequireReceiver);
	}
	
	/// <summary>
	/// The interstitial callbacks leave Time.timeScale untouched, unlike the banner present and
	/// dismiss handlers.
	/// </summary>
	void HandlePresentScreenInterstitial() {
		if (OnPresentScreenInterstitial_Handler != null)
			OnPresentScreenInterstitial_Handler();

		if (_smartAdAgentObj != null)
			_smartAdAgentObj.SendMessage("OnSAPresentScreenInterstitial", new string[]{this.GetType().ToString()}, SendMessageOptions.RequireReceiver);
	}
	
	void HandleDismissScreenInterstitial() {
		if (OnDismissScreenInterstitial_Handler != null)
			OnDismissScreenInterstitial_Handler();

		if (_smartAdAgentObj != null)
			_smartAdAgentObj.SendMessage("OnSADismissScreenInterstitial", new string[]{this.GetType().ToString()}, SendMessageOptions.RequireReceiver);
	}
	
	void HandleLeaveApplicationInterstitial() {
		if (OnLeaveApplicationInterstitial_Handler != null)
			OnLeaveApplicationInterstitial_Handler();

		if (_smartAdAgentObj != null)
			_smartAdAgentObj.SendMessage("OnSALeaveApplicationInterstitial", new string[]{this.GetType().ToString()}, SendMessageOptions.RequireReceiver);
	}
	
	void HandleAdShown() {
		if (OnAdShown_Handler != null)
			OnAdShown_Handler();

		if (_smartAdAgentObj != null)
			_smartAdAgentObj.SendMessage("OnSAAdShown", new string[]{this.GetType().ToString()}, SendMessageOptions.RequireReceiver);
	}
	
	void HandleAdHidden() {
		if (OnAdHidden_Handler != null)
			OnAdHidden_Handler();

		if (_smartAdAgentObj != null)
			_smartAdAgentObj.SendMessage("OnSAAdHidden", new string[]{this.GetType().ToString()}, SendMessageOptions.RequireReceiver);
	}
	
	/// <summary>
	/// Expects at least three strings: the ad type and layout as integers, then the hide flag as
	/// text bool.Parse accepts, such as True or False. Null or shorter arrays do nothing.
	/// Unparsable text throws FormatException before any platform check.
	/// </summary>
	void LoadBannerAd(string[] parms) {
		if (parms != null && parms.Length > 2) {
			int adType = int.Parse(parms[0]);
			int layout = int.Parse(parms[1]);
			bool hide = bool.Parse(parms[2]);
			
			// Android
			if (Application.platform == RuntimePlatform.Android) {
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				AppleIAdIOS.Instance().LoadBannerAd(adType, layout, hide);
			}
		}
	}
	
	void HideBannerAd() {
		// Android
		if (Application.platform == RuntimePlatform.Android) {
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			AppleIAdIOS.Instance().HideBannerAd();
		}
	}
	
	void ShowBannerAd() {
		// Android
		if (Application.platform == RuntimePlatform.Android) {
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			AppleIAdIOS.Instance().ShowBannerAd();
		}
	}
	
	void RefreshBannerAd() {
		// Android
		if (Application.platform == RuntimePlatform.Android) {
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			AppleIAdIOS.Instance().RefreshBannerAd();
		}
	}
	
	void DestroyBannerAd() {
		// Android
		if (Application.platform == RuntimePlatform.Android) {
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			AppleIAdIOS.Instance().DestroyBannerAd();
		}
	}
	
	/// <summary>
	/// Needs only the hide flag in parms[0]; a null or empty array does nothing.
	/// </summary>
	void LoadInterstitialAd(string[] parms) {
		if (parms != null && parms.Length > 0) {
			bool hide = bool.Parse(parms[0]);
			
			// Android
			if (Application.platform == RuntimePlatform.Android) {
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				AppleIAdIOS.Instance().LoadInterstitialAd(hide);
			}
		}
	}
	
	void ShowInterstitialAd() {
		// Android
		if (Application.platform == RuntimePlatform.Android) {
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			AppleIAdIOS.Instance().ShowInterstitialAd();
		}
	}

	/// <summary>
	/// The first call sets the caller's flag, renames the object to goName so AppleIAdIOS can find
	/// it by that name, and marks each ancestor and then the object itself with DontDestroyOnLoad.
	/// Later calls, with the flag already set, destroy the passed object. A null object returns
	/// before the flag is touched.
	/// </summary>
	public static void RetainGameObject(ref bool instanceFound, GameObject go, string goName) {
		if (go == null) return;
		
		// Prevent multiple instances and make it retain across levels
		if (instanceFound) {
			// Only need to destroy this GameObject
			UnityEngine.Object.Destroy(go);
			return;
		}
		
		instanceFound = true;
		
		// A null goName keeps the object's existing name.
		if (goName != null) go.name = goName;
		
		// Since this is needed by Unity MonoBehavior, make it retain
		for (Transform t = go.transform.parent; t != null; t = t.parent) {
			GameObject g = t.gameObject;
			if (g != null)
				UnityEngine.Object.DontDestroyOnLoad(g);
		}
		UnityEngine.Object.DontDestroyOnLoad(go);
	}
}
