/*
 * Singleton wrapper around native functions that the iOS player links statically, which is what
 * the __Internal library name in DllImport selects. Instance creates the object on first use. It
 * calls Init only when a GameObject named AppleIAdAgent carrying the agent component exists at
 * that moment. Every public command forwards only on the iPhone player, so on other platforms
 * calls return without effect.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class AppleIAdIOS {
	#region Native Invoking Functions
	[DllImport ("__Internal")]
	static extern private void _em_AppleIAd_Init();
	
	[DllImport ("__Internal")]
	static extern private void _em_AppleIAd_LoadBannerAd(int adType, int layout, bool hide);
	
	[DllImport ("__Internal")]
	static extern private void _em_AppleIAd_RefreshBannerAd();
	
	[DllImport ("__Internal")]
	static extern private void _em_AppleIAd_ShowBannerAd();
	
	[DllImport ("__Internal")]
	static extern private void _em_AppleIAd_HideBannerAd();
	
	[DllImport ("__Internal")]
	static extern private void _em_AppleIAd_DestroyBannerAd();
	
	[DllImport ("__Internal")]
	static extern private void _em_AppleIAd_LoadInterstitialAd(bool hide);
	
	[DllImport ("__Internal")]
	static extern private void _em_AppleIAd_ShowInterstitialAd();
	#endregion

	/// <summary>
	/// Private, so the only instance comes from Instance().
	/// </summary>
	private AppleIAdIOS() {
	}

	private static AppleIAdIOS _instance = null;

	void GrabConfigFromAgent ()
	{
		// Relies on RetainGameObject having renamed the agent to its type name. If the agent is
		// absent on the first Instance call, Init is skipped, and later calls reuse the same
		// instance without retrying.
		GameObject appleIAdAgentObj = GameObject.Find ("AppleIAdAgent");
		if (appleIAdAgentObj != null) {
			AppleIAdAgent appleIAdAgent = appleIAdAgentObj.GetComponent<AppleIAdAgent>();
			if (appleIAdAgent != null) {
				this.Init ();
			}
		}
	}

	public static AppleIAdIOS Instance() {
		if (_instance == null) {
			_instance = new AppleIAdIOS();
			_instance.GrabConfigFromAgent();
		}
		return _instance;
	}
	
	//#------------------------------------
	//|	Interface for platform
	//#------------------------------------

	public void Init() {
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			_em_AppleIAd_Init ();
	}

	/// <summary>
	/// adType and layout are the integer values of the agent's BannerAdType and AdLayout enums.
	/// </summary>
	public void LoadBannerAd(int adType, int layout, bool hide = false) {
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			_em_AppleIAd_LoadBannerAd (adType, layout, hide);
	}
	
	public void RefreshBannerAd() {
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			_em_AppleIAd_RefreshBannerAd ();
	}
	
	public void ShowBannerAd() {
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			_em_AppleIAd_ShowBannerAd ();
	}
	
	public void HideBannerAd() {
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			_em_AppleIAd_HideBannerAd ();
	}
	
	public void DestroyBannerAd() {
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			_em_AppleIAd_DestroyBannerAd ();
	}
	
	public void LoadInterstitialAd(bool hide = false) {
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			_em_AppleIAd_LoadInterstitialAd (hide);
	}
	
	public void ShowInterstitialAd() {
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			_em_AppleIAd_ShowInterstitialAd ();
	}


	public void onDestroy() {

	}
}
