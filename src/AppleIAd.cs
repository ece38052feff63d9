/// <summary>
/// (UNITY-CSHARP-iOS)
/// Wrapper class for iAd banner and interstitial ads
/// </summary>
public class AppleIAd {

	private AppleIAd () {}

	private static AppleIAd _instance = null;
	/// <summary>
	/// Created on first call and reused afterwards; the private constructor makes this the only way
	/// to get an instance.
	/// </summary>
	public static AppleIAd Instance() {
		if (_instance == null) {
			_instance = new AppleIAd ();
		}
		return _instance;
	}

	/// <summary>
	/// Enums

	/// AdLayout - all possible positions on screen where iAds can be positioned
	/// </summary>
	public enum AdLayout {
		Top_Centered,
		Top_Left,
		Top_Right,
		Bottom_Centered,
		Bottom_Left,
		Bottom_Right,
		Middle_Centered,
		Middle_Left,
		Middle_Right,
	}
	/// <summary>
	/// BannerAdType - only one banner type available so far..
	/// </summary>
	public enum BannerAdType {
		Universal_SmartBanner = 0,
	}


	#region Public Interface

	public void Init () {
		return;
	}

	/// <summary>
	/// Every load, show, hide and remove call below has an empty body, so arguments such as layout,
	/// position or hide change nothing.
	/// </summary>
	public void LoadBannerAd(BannerAdType adType, AppleIAd.AdLayout layout) {}
	public void LoadBannerAd(BannerAdType adType, AppleIAd.AdLayout layout, bool hide) {}
	public void LoadBannerAd(BannerAdType adType, int top, int left) {}
	public void LoadBannerAd(BannerAdType adType, int top, int left, bool hide) {}
	public void RefreshBannerAd () {}
	public void ShowBannerAd () {}
	public void HideBannerAd () {}
	public void DestroyBannerAd() {}

	public void LoadInterstitialAd() {}
	public void LoadInterstitialAd(bool hide) {}
	public void ShowInterstitialAd() {}

	#endregion
}
