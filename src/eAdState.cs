/// <summary>
/// Ad states, each naming an ad network and a banner size or interstitial kind.
/// </summary>
public enum eAdState
{
	None,
	AdMobSmart,
	AdMob320x50,
	AdMob728x90,
	AdMob320x250,
	AdMobInterstitial,
	AdServe320x50,
	AdServe728x90,
	AdServe300x250,
	AdServeInterstitial,
	AdServeInterstitialVideo
}
