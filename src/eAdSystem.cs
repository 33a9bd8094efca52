/// <summary>
/// Ad network choice: none, AdMob or AdServe.
/// </summary>
public enum eAdSystem
{
	None,
	AdMob,
	AdServe
}
