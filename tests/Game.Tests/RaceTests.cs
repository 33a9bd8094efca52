/*
 * Each test starts from a fresh career race on track_1, which the constructor opens from track
 * selection; xUnit builds a new instance for each test. The tests cover the parsed level, the
 * pause menu's exits and their time-scale reset, the HUD's sprites, the replay camera switch, and
 * the on-screen bars, FPS counter and logger.
 */
using UnityEngine;
using Xunit;

public class RaceTests : World
{
	public RaceTests()
	{
		Run("wait 2", "scene track_selection", "wait 0.1", "tap BUTTON_RIGHTARROW", "wait 0.1");
	}

	[Fact]
	public void TheLevelIsParsedWhenTheRaceStarts()
	{
		GameController race = GameController.GetInstance();
		Assert.Equal("track_1", Application.loadedLevelName);
		Assert.Equal("start_grid", race.PlayerStartGO.name);
		Assert.Equal("checkpoint_01", race.lapGo.name);
		Assert.Equal(2, race.ReplayPointList.Count);
		Assert.Single(race.LapPointList);
	}

	[Fact]
	public void PauseMenuLeavesForTheUpgradePageInTheFreeVersion()
	{
		Run("tap BUTTON_MAINMENU", "wait 0.1");
		Assert.Equal(CONST.UPGRADE, Application.loadedLevelName);
		// In the free version the main menu button goes to the upgrade page and leaves the real
		// destination in NEXT_PAGE.
		Assert.Equal(CONST.MAIN_MENU, CONST.NEXT_PAGE);
		Assert.Equal(1.0f, Time.timeScale);
		Assert.Equal(1, PlayerPrefs.GetInt("_stop_music"));
		Assert.Contains("stops intro_loop", Output);

		// Sets 0 as a pause would; leaving through exit must put it back to 1.
		Time.timeScale = 0;
		Run("scene track_1", "wait 0.1", "tap BUTTON_EXIT", "wait 0.1");
		Assert.Equal(1.0f, Time.timeScale);
		Assert.Equal(CONST.UPGRADE, Application.loadedLevelName);
		Assert.Equal(CONST.TRACK_SELECTION, CONST.NEXT_PAGE);
	}

	[Fact]
	public void RestartReloadsTheSameTrack()
	{
		// Keeps the old controller: restart must empty its replay list, while the new controller
		// parses two points again.
		GameController left = GameController.GetInstance();
		Run("tap BUTTON_RESTART", "wait 0.1");
		Assert.Equal(1.0f, Time.timeScale);
		Assert.Equal(0, left.ReplayPointList.Count);
		Assert.Equal("track_1", Application.loadedLevelName);
		Assert.Equal(2, GameController.GetInstance().ReplayPointList.Count);
	}

	[Fact]
	public void ResumePutsTheRunningTimeScaleBack()
	{
		Time.timeScale = 0;
		Run("tap BUTTON_RESUME");
		Assert.Equal(1.0f, Time.timeScale);
		Assert.Equal("track_1", Application.loadedLevelName);
	}

	static bool Shown(int sprite)
	{
		// Indexes the HUD's sprite array and is true when that sprite is not hidden.
		return !Find<SpriteUI>("HUD").sprites[sprite].hidden;
	}

	[Fact]
	public void HudShowsGearBrakeMessagesBarAndMinimap()
	{
		Run("send HUD updateGear 120");
		Assert.True(Shown(2));
		Assert.False(Shown(0) || Shown(1) || Shown(3) || Shown(4));
		Run("send HUD brakeState true");
		Assert.True(Shown(7));
		Assert.False(Shown(6));

		Run("send HUD showMessage 1 0");
		Assert.True(Shown(23));
		// Message 3 replaces message 1 rather than showing beside it, and it is hidden again
		// within 10.1 seconds.
		Run("send HUD showMessage 3 0");
		Assert.True(Shown(14));
		Assert.False(Shown(23));
		Run("wait 10.1");
		Assert.False(Shown(14));

		Run("send HUD showBalanceBar", "send HUD updateBalance 42.5");
		Assert.True(Shown(5));
		Assert.Equal(42.5f, Find<SpriteUI>("HUD").sprites[6].client.transform.position.x);

		Run("send HUD updatePlayer 90 300,0,600");
		Transform player = Find<SpriteUI>("HUD").sprites[36].client.transform;
		Assert.Equal(90f, player.rotation.eulerAngles.z);
		// Both world coordinates scale by 0.0033: x 300 gives 0.99 and z 600 gives 1.98, each
		// subtracted from the map origin at -177, 107; checked to three decimals.
		Assert.Equal(-177 - 0.99f, player.position.x, 3);
		Assert.Equal(107 - 1.98f, player.position.y, 3);
		Run("send HUD updateTarget 0 30,0,60 3");
		Assert.True(Shown(29));
	}

	[Fact]
	public void ReplayCameraFollowsTheNearestCamera()
	{
		Find("car").transform.position = new Vector3(100, 0, 0);
		Find("cam_replay_02").transform.position = new Vector3(90, 0, 0);
		Run("wait 0.1");
		// The car at x 100 is nearest to cam_replay_02 at 90, so only that camera renders.
		Assert.True(Find("cam_replay_02").camera.enabled);
		Assert.False(Find("cam_replay_01").camera.enabled);
		Assert.False(Find("Main Camera").camera.enabled);

		Find("car").transform.position = new Vector3(-50, 0, 0);
		Run("wait 0.1");
		// At x -50 the car is nearer to cam_replay_01, which stays where the track placed it.
		Assert.True(Find("cam_replay_01").camera.enabled);
		Assert.False(Find("cam_replay_02").camera.enabled);
	}

	[Fact]
	public void CinematicBarsFpsCounterAndLogShowOnScreen()
	{
		Assert.InRange(Find("CinematicBars").transform.localScale.y, 1.25f, 1.3f);
		Run("wait 1.5");
		Assert.InRange(Find("CinematicBars").transform.localScale.y, 1.1f, 1.2f);
		Run("wait 2");
		Assert.Equal(1.0f, Find("CinematicBars").transform.localScale.y);
		Run("send CinematicBars DoWideOut", "wait 3.1");
		Assert.Equal(1.3f, Find("CinematicBars").transform.localScale.y);

		Assert.Equal(" FPS 30.00", Find("FPS").guiText.text);
		Run("send Logger LogInfo lap1", "send Logger LogInfo lap2");
		Assert.Equal("lap1\nlap2\n", Find("Logger").guiText.text);
	}
}
