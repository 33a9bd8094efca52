/*
 * Plays the main menu through Run scripts of waits, taps and alert answers, then checks the loaded
 * level, saved PlayerPrefs, button visibility and text printed to Output. Most tests wait two
 * seconds before tapping, because a tap one second in is ignored while the menu loads.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests : World
{
	[Fact]
	public void ButtonsLeadToTheirScenes()
	{
		Run("wait 2", "tap UI_BUTTON_CAREER", "wait 0.1");
		Assert.Equal(CONST.CAR_SELECTION, Application.loadedLevelName);
		// Career stores the first drift type; the practice button stores the second.
		Assert.Equal(CONST.DRIFT_TYPE1, PlayerPrefs.GetString(CONST.KEY_DRIFT_TYPE));

		string[,] buttons = {
			{ "UI_BUTTON_OPTIONS", CONST.OPTIONS }, { "UI_BUTTON_BONUS", CONST.BONUS },
			{ "UI_BUTTON_SHOP", CONST.DMC_SHOP }, { "UI_BUTTON_UPGRADE", CONST.UPGRADE } };
		for (int i = 0; i < buttons.GetLength(0); i++) {
			// Each button gets a fresh menu and the same two-second wait before its tap.
			Run("scene main_menu", "wait 2", "tap " + buttons[i, 0], "wait 0.1");
			Assert.Equal(buttons[i, 1], Application.loadedLevelName);
		}
	}

	[Fact]
	public void InputIsLockedWhileTheMenuLoads()
	{
		Run("wait 1", "tap UI_BUTTON_CAREER", "wait 0.1");
		Assert.Equal(CONST.MAIN_MENU, Application.loadedLevelName);
	}

	[Fact]
	public void BackgroundsCrossFadeOverTime()
	{
		Run("wait 1.5");
		// At 1.5 seconds the first cross-fade is halfway, so both alphas lie between 0.3 and 0.7.
		Assert.InRange(Find<UIButton>("UI_BACKGROUND1").color.a, 0.3f, 0.7f);
		Assert.InRange(Find<UIButton>("UI_BACKGROUND2").color.a, 0.3f, 0.7f);
		// After the first fade the hidden canvas takes the third picture, which fades in next.
		Run("wait 2");
		Assert.True(Find<UIButton>("UI_BACKGROUND3").color.a > 0.3f);
		Assert.True(Find<UIButton>("UI_BACKGROUND2").color.a < 0.7f);
	}

	[Fact]
	public void ViewOurGamesOpensTheStoreOnlyOnYes()
	{
		Run("wait 2", "tap UI_BUTTON_VIEW_GAMES", "tap BUTTON_NO");
		// The OpenURL stub prints every address it gets, so the absence of that line means No
		// opened nothing.
		Assert.DoesNotContain("Application.OpenURL", Output);
		Run("tap UI_BUTTON_VIEW_GAMES", "tap BUTTON_YES");
		Assert.Contains("Application.OpenURL: " + CONST.RR_PANEL_URL_GOOGLE, Output);
	}

	[Fact]
	public void ExitAsksAndNoKeepsTheGameRunning()
	{
		Run("wait 2", "tap UI_BUTTON_EXIT");
		Assert.Contains("EXIT GAME", Output);
		// alert No answers the exit dialog; a second later the menu must still be loaded and
		// enabled.
		Run("alert No", "wait 1");
		Assert.Equal(CONST.MAIN_MENU, Application.loadedLevelName);
		Assert.True(Find<MainMenuController>("MainMenu").enabled);
	}

	[Fact]
	public void TheLicenceCheckRunsAndIsRefused()
	{
		bool licensed = false;
		Run("wait 0.1");
		// Subscribed after the first frame; the handler sets licensed only if the check passes,
		// which it must not.
		CheckLVL.licenseCheckedSuccessfulEvent += delegate { licensed = true; };
		Run("wait 2");
		Assert.Contains("licence check refused", Output);
		Assert.False(licensed);
	}

	[Fact]
	public void FreeVersionShowsUpgradeAndHidesPractice()
	{
		Run("wait 2");
		Assert.True(Hidden("UI_BUTTON_PRACTICE"));
		Assert.False(Hidden("UI_BUTTON_UPGRADE"));
		Assert.False(CONST.IS_FULL_VERSION);
	}

	[Fact]
	public void RestoredUpgradeShowsPractice()
	{
		GoogleIAB.MarkBought(CONST.BUNDLE3);
		Run("wait 2");
		Assert.True(CONST.IS_FULL_VERSION);
		Assert.False(Hidden("UI_BUTTON_PRACTICE"));
		Assert.True(Hidden("UI_BUTTON_UPGRADE"));
		Run("tap UI_BUTTON_PRACTICE", "wait 0.1");
		Assert.Equal(CONST.DRIFT_TYPE2, PlayerPrefs.GetString(CONST.KEY_DRIFT_TYPE));
	}
}
