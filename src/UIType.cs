/// <summary>
/// Target UI layouts; CONST.GAME_UI fixes this to UIAndroid.
/// </summary>
public enum UIType
{
	UIIphone,
	UIRetina,
	UIIpad,
	UIAndroid
}
