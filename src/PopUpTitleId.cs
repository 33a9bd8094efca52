/// <summary>
/// Selects the popup title; PopUpManager maps PopUp_Title_Tip and anything unlisted to 'Tip'.
/// </summary>
public enum PopUpTitleId
{
	PopUp_Title_Exit,
	PopUp_Title_LeaderBoard,
	PopUp_Title_Locked,
	PopUp_Title_Position,
	PopUp_Title_Tip,
	PopUp_Title_Unlocked
}
