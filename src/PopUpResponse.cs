/// <summary>
/// Answer sent to a popup's callback: Ok_Yes for Yes or OK, Cancel_No for No.
/// </summary>
public enum PopUpResponse
{
	Ok_Yes,
	Cancel_No
}
