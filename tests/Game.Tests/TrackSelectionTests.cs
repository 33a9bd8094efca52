/*
 * Each test opens track selection through the constructor, then checks the shown track, its
 * padlock and cup texts, moving between tracks, the pop-ups for locked and bundle tracks, and the
 * buttons that leave the screen.
 */
using UnityEngine;
using Xunit;

public class TrackSelectionTests : World
{
	public TrackSelectionTests()
	{
		Run("wait 2", "scene track_selection", "wait 0.1");
	}

	[Fact]
	public void ShowsTheCurrentTrackAndItsCupPoints()
	{
		// Recomputes the cup points for difficulty 1, track 0, so the texts below must match what
		// the screen shows for the first track.
		CONST.InitProperty(1, 0);
		Assert.False(Hidden("CAREER_BEGINNER"));
		Assert.True(Hidden("CAREER_AMATEUR"));
		Assert.True(Hidden("UI_PADLOCK_CAREER"));
		Assert.Equal(CONST.GOLDEN_CUP_PTS + " pts", Text("TEXT_GOLDEN_CUP"));
		Assert.Equal(CONST.BRONZE_CUP_PTS + " pts", Text("TEXT_BRONZE_CUP"));
	}

	[Fact]
	public void ArrowsAndSwipesSkipTracksHiddenInTheFreeVersion()
	{
		Run("tap BUTTON_MAIN_RIGHTARROW");
		Assert.False(Hidden("CAREER_AMATEUR"));
		Assert.True(Hidden("CAREER_BEGINNER"));
		Assert.False(Hidden("UI_PADLOCK_CAREER"));
		CONST.InitProperty(1, 1);
		Assert.Equal(CONST.GOLDEN_CUP_PTS + " pts", Text("TEXT_GOLDEN_CUP"));

		// Tracks 3 to 5 are hidden in the free version: the next one is the first bundle track.
		Run("swipe 600 150 200 150");
		Assert.False(Hidden("CAREER_ENDURANCE"));
		Assert.True(Hidden("CAREER_AMATEUR"));
		Run("swipe 200 150 600 150");
		Assert.False(Hidden("CAREER_AMATEUR"));
		// From the second track, two left steps pass the first track and reach CAREER_JAPAN, so
		// moving left from the first track wraps around.
		Run("tap BUTTON_MAIN_LEFTARROW", "tap BUTTON_MAIN_LEFTARROW");
		Assert.False(Hidden("CAREER_JAPAN"));
		// A swipe outside the touch band moves nothing.
		Run("swipe 600 400 200 400");
		Assert.False(Hidden("CAREER_JAPAN"));
	}

	[Fact]
	public void LockedTrackShowsAPopUpAndStays()
	{
		// The main arrows move between tracks, while BUTTON_RIGHTARROW picks the shown one, here
		// the locked second track.
		Run("tap BUTTON_MAIN_RIGHTARROW", "tap BUTTON_RIGHTARROW");
		Assert.Equal(PopUpBodyText.LockedTrack02, Text("POPUP_BODY"));
		Assert.Contains("locked_sound", Output);
		Run("tap BUTTON_OK", "wait 0.1");
		Assert.Equal(CONST.TRACK_SELECTION, Application.loadedLevelName);
		Assert.False(Hidden("UI_PADLOCK_CAREER"));
	}

	[Fact]
	public void LockedBundleTrackOffersTheShop()
	{
		// The track to the left of the first belongs to bundle 2; two more left steps reach a
		// bundle 1 track.
		Run("tap BUTTON_MAIN_LEFTARROW", "tap BUTTON_RIGHTARROW");
		Assert.Equal(PopUpBodyText.TrackBundle2Info, Text("POPUP_BODY"));
		Run("tap BUTTON_NO", "wait 0.1");
		Assert.Equal(CONST.TRACK_SELECTION, Application.loadedLevelName);

		Run("tap BUTTON_MAIN_LEFTARROW", "tap BUTTON_MAIN_LEFTARROW", "tap BUTTON_RIGHTARROW");
		Assert.Equal(PopUpBodyText.TrackBundle1Info, Text("POPUP_BODY"));
		Run("tap BUTTON_YES", "wait 0.1");
		Assert.Equal(CONST.DMC_SHOP, Application.loadedLevelName);
		// The default of -1 proves the key was really written, as 0 for bundle 1.
		Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_BUNDEL_ID, -1));
		Assert.False(Hidden("FEATURES_ENDURANCE"));
	}

	[Fact]
	public void UnlockedTrackStartsTheRace()
	{
		Run("tap BUTTON_RIGHTARROW", "wait 0.1");
		Assert.Equal("track_1", Application.loadedLevelName);
		// The race keeps the loaded scene and the track's display name in separate keys.
		Assert.Equal("track_1", PlayerPrefs.GetString(CONST.KEY_LOADED_TRACK));
		Assert.Equal(CONST.TRACK1, PlayerPrefs.GetString(CONST.KEY_TRACK_NAME));
	}

	[Fact]
	public void BestScoresAndBackLeadToTheirScenes()
	{
		Run("tap BUTTON_HIGHSCORES", "wait 0.1");
		Assert.Equal(CONST.LEADER_BOARD, Application.loadedLevelName);
		Run("scene track_selection", "wait 0.1", "tap BUTTON_LEFTARROW", "wait 0.1");
		Assert.Equal(CONST.CAR_SELECTION, Application.loadedLevelName);
	}
}
