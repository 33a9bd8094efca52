/*
 * Checks the race results screen after career and practice races. FinishCareerRace starts track_1
 * from track selection, writes the score, time left and finish type 1 into PlayerPrefs, then loads
 * race_results, so the screen reads its input from those keys.
 */
using UnityEngine;
using Xunit;

public class RaceResultsTests : World
{
	// A career race on the first track, as the race leaves it for the results screen.
	void FinishCareerRace(float score, float timeLeft)
	{
		Run("wait 2", "scene track_selection", "wait 0.1", "tap BUTTON_RIGHTARROW", "wait 0.1");
		PlayerPrefs.SetFloat(CONST.KEY_RACE_SCORE, score);
		PlayerPrefs.SetFloat(CONST.KEY_RACE_TIME_LEFT, timeLeft);
		PlayerPrefs.SetInt(CONST.KEY_RACE_FINISH_TYPE, 1);
		Run("scene race_results", "wait 0.1");
	}

	[Fact]
	public void CareerCountsDownThenRunsTheUnlockChain()
	{
		FinishCareerRace(31000, 12.5f);
		Assert.Equal("31000", Text("score_text"));
		// The race total stays empty while the time left counts into the score, and a rolling
		// sound object stays alive during the count.
		Assert.Equal("", Text("race_total_text"));
		Assert.NotNull(Find("RollingSoundPref(Clone)"));
		// The buttons stay locked until the chain starts.
		Run("tap BUTTON_LEFTARROW", "wait 0.1");
		Assert.Equal(CONST.RACE_RESULT, Application.loadedLevelName);

		Run("wait 1.5");
		Assert.Equal("00:00", Text("time_left_text"));
		// 12.5 seconds left add 1200 points, so 31000 becomes 32200; that total is also saved as
		// the career total under KEY_CAREER_TOTAL with 1 appended.
		Assert.Equal("32200", Text("race_total_text"));
		Assert.Equal("32200", Text("current_total_text"));
		Assert.Null(Find("RollingSoundPref(Clone)"));
		Assert.Equal(32200f, PlayerPrefs.GetFloat(CONST.KEY_CAREER_TOTAL + 1));

		Run("wait 2");
		Assert.Equal(PopUpBodyText.FirstPlace, Text("POPUP_BODY"));
		Run("tap BUTTON_OK");
		Assert.Equal(PopUpBodyText.UnlockedCar, Text("POPUP_BODY"));
		Assert.False(UnlockManager.GetInstance().IsLocked(UnlockKey.Unlock_Car2, 1));
		Run("tap BUTTON_OK");
		Assert.Equal(PopUpBodyText.UnlockedTrack, Text("POPUP_BODY"));
		Assert.False(UnlockManager.GetInstance().IsLocked(UnlockKey.Unlock_Track2, 1));
		// Unlocks go only to the index 1 entries; index 0 keeps Track2 locked.
		Assert.True(UnlockManager.GetInstance().IsLocked(UnlockKey.Unlock_Track2, 0));
		Run("tap BUTTON_OK");
		Assert.Equal(PopUpBodyText.SubmitScore, Text("POPUP_BODY"));

		// The text after "type " is " Max Power!! The_Great-Driver 2"; dropping the spaces, '!'
		// and '-' leaves MaxPowerThe_GreatDriver2, and keeping the first 14 characters gives
		// MaxPowerThe_Gr.
		Run("tap BUTTON_YES", "type  Max Power!! The_Great-Driver 2");
		Assert.Equal("MaxPowerThe_Gr", Text("LEADERBOARD_NAME"));
		Assert.Equal("32200", Text("LEADERBOARD_SCORE"));
		Run("tap BUTTON_SUBMIT", "wait 0.1");
		Assert.Equal(CONST.LEADER_BOARD, Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_SUBMIT_SCORE));
	}

	[Fact]
	public void NameWithNothingUsableGetsAPlaceholder()
	{
		FinishCareerRace(31000, 0);
		Run("wait 2", "tap BUTTON_OK", "tap BUTTON_OK", "tap BUTTON_OK", "tap BUTTON_YES", "type !!! ???");
		Assert.Equal("Not_Valid_Name", Text("LEADERBOARD_NAME"));
	}

	[Fact]
	public void BelowBronzeOffersARetryThatReloadsTheTrack()
	{
		// 1000 points fall below the bronze cup, so the retry pop-up comes instead of the unlock
		// chain.
		FinishCareerRace(1000, 0);
		Run("wait 2");
		Assert.Equal(PopUpBodyText.PositionFail, Text("POPUP_BODY"));
		Assert.True(UnlockManager.GetInstance().IsLocked(UnlockKey.Unlock_Track2, 1));
		Run("tap BUTTON_YES", "wait 0.1");
		Assert.Equal("track_1", Application.loadedLevelName);
	}

	[Fact]
	public void ReturningFromTheLeaderboardAddsNothingTwice()
	{
		// With no time left the total equals the score, so a second addition would show as 62000
		// instead of 31000.
		FinishCareerRace(31000, 0);
		Run("wait 2", "tap BUTTON_OK", "tap BUTTON_OK", "tap BUTTON_OK", "tap BUTTON_NO", "tap BUTTON_HIGHSCORES", "wait 0.1");
		Assert.Equal(CONST.LEADER_BOARD, Application.loadedLevelName);
		// The leaderboard scene (not in this project) goes back through LoadLevelByName.
		PlayerPrefs.SetString(CONST.KEY_PREV_SCENE, CONST.LEADER_BOARD);
		Run("scene race_results", "wait 3");
		Assert.Equal(31000f, PlayerPrefs.GetFloat(CONST.KEY_CAREER_TOTAL + 1));
		Assert.Equal("31000", Text("current_total_text"));
		Assert.True(Hidden("BUTTON_OK"));
		Run("tap BUTTON_RIGHTARROW", "wait 0.1");
		Assert.Equal(CONST.TRACK_SELECTION, Application.loadedLevelName);
	}

	[Fact]
	public void PracticeShowsWhatTheRaceSaved()
	{
		PlayerPrefs.SetString(CONST.KEY_DRIFT_TYPE, CONST.DRIFT_TYPE2);
		Run("wait 2", "scene track_1", "wait 5.5");
		GameController race = Find<GameController>("GameController");
		race.bestCombo = 1234;
		race.topSpeed = 87.6f;
		Run("tap BUTTON_EXIT", "wait 0.1");
		Assert.Equal(CONST.RACE_RESULT, Application.loadedLevelName);
		Assert.Equal("1234 PTS", Text("combo_text"));
		// 87.6 shows as 87, so the speed is truncated, not rounded; the time likewise reads 00:05
		// after a 5.5-second wait.
		Assert.Equal("87 MPH", Text("top_speed_text"));
		Assert.Equal("00:05", Text("time_text"));
		Assert.False(Find("score_text").activeInHierarchy);
	}
}
