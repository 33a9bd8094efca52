/// <summary>
/// Two fade directions: in or out.
/// </summary>
public enum FadeMode
{
	FadeIn,
	FadeOut
}
