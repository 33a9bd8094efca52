/*
 * Keeps one popup dialog alive across scenes. Awake lets only the first instance live,
 * instantiates the POPUP prefab under it, finds the title, body and Yes, No and OK buttons by
 * child name, makes each button call back into this script, and hides the whole popup. The two
 * public Show methods unhide it with either Yes and No or only OK visible, and remember a target
 * and a method name. A button press hides the popup and sends the PopUpResponse to that method; a
 * second Show before an answer replaces the first caller.
 */
using UnityEngine;

/// <summary>
/// One popup dialog kept across scenes: a title, a body text and Yes/No or OK buttons. The tapped
/// answer is sent to the caller's callback as a PopUpResponse.
/// </summary>
public class PopUpManager : MonoBehaviour
{
	private static PopUpManager instance;

	private GameObject popUpGO;
	private SpriteText titleText;
	private SpriteText bodyText;
	private UIButton btnYes;
	private UIButton btnNo;
	private UIButton btnOk;

	private GameObject target;
	private string callback;

	void Awake()
	{
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
			return;
		}

		popUpGO = Instantiate(Resources.Load("Prefabs/UI/POPUP")) as GameObject;
		popUpGO.transform.parent = transform;

		titleText = GameUtil.FindChildByName(popUpGO, "POPUP_TITLE").GetComponent<SpriteText>();
		bodyText = GameUtil.FindChildByName(popUpGO, "POPUP_BODY").GetComponent<SpriteText>();

		GameObject buttons = GameUtil.FindChildByName(popUpGO, "UI_BUTTONS");
		btnYes = SetButton(buttons, "BUTTON_YES", "OnYes");
		btnNo = SetButton(buttons, "BUTTON_NO", "OnNo");
		btnOk = SetButton(buttons, "BUTTON_OK", "OnOk");

		popUpGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
	}

	public static PopUpManager GetInstance()
	{
		return instance;
	}

	private UIButton SetButton(GameObject buttons, string buttonName, string method)
	{
		UIButton btn = GameUtil.FindChildByName(buttons, buttonName).GetComponent<UIButton>();
		// The button calls its method on this script by name, so OnYes, OnNo and OnOk must keep
		// these names.
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = method;
		return btn;
	}

	public void ShowYesNoPopUp(string body, GameObject aTarget, string aCallback, PopUpTitleId title)
	{
		Show(body, aTarget, aCallback, title, true);
	}

	public void ShowInfoPopUp(string body, GameObject aTarget, string aCallback, PopUpTitleId title)
	{
		Show(body, aTarget, aCallback, title, false);
	}

	private void Show(string body, GameObject aTarget, string aCallback, PopUpTitleId title, bool yesNo)
	{
		target = aTarget;
		callback = aCallback;

		// Everything is unhidden first, then the unwanted buttons are hidden again: yesNo true
		// shows Yes and No, and false shows only OK.
		popUpGO.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		btnYes.Hide(!yesNo);
		btnNo.Hide(!yesNo);
		btnOk.Hide(yesNo);

		titleText.Text = GetTitle(title);
		bodyText.Text = body;
	}

	private string GetTitle(PopUpTitleId title)
	{
		switch (title) {
		case PopUpTitleId.PopUp_Title_Exit:
			return "Leave Game";
		case PopUpTitleId.PopUp_Title_LeaderBoard:
			return "Leaderboard";
		case PopUpTitleId.PopUp_Title_Locked:
			return "Locked";
		case PopUpTitleId.PopUp_Title_Position:
			return "Race Result";
		case PopUpTitleId.PopUp_Title_Unlocked:
			return "Unlocked";
		default:
			// PopUp_Title_Tip and any unlisted value both give 'Tip'.
			return "Tip";
		}
	}

	void OnYes()
	{
		Answer(PopUpResponse.Ok_Yes);
	}

	void OnNo()
	{
		Answer(PopUpResponse.Cancel_No);
	}

	void OnOk()
	{
		Answer(PopUpResponse.Ok_Yes);
	}

	private void Answer(PopUpResponse response)
	{
		// Hidden and cleared before answering, so the callback may open the next popup.
		GameObject answerTarget = target;
		string answerCallback = callback;
		target = null;
		callback = null;

		popUpGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);

		if (answerTarget != null) {
			// SendMessage requires a receiver, so if the target lacks the method, Unity logs an
			// error.
			answerTarget.SendMessage(answerCallback, response);
		}
	}
}
