/// <summary>
/// Ad kind: none, banner or interstitial.
/// </summary>
public enum eAdType
{
	None,
	BannerType,
	InterstitialType
}
