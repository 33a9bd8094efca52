/*
 * Tests the unlock manager's rules on a freshly booted world: which cars and tracks start locked
 * or hidden, that unlocks are stored per difficulty, what bundles and restore unlock, and when the
 * game counts as the full version. Each test first issues host commands through Run, then reads
 * the state back through the manager singleton, PlayerPrefs and CONST. The World base constructor
 * resets the engine, billing and static fields before every test, so no state carries between
 * tests.
 */
using System;
using UnityEngine;
using Xunit;

public class UnlockManagerTests : World
{
	/// <summary>
	/// The singleton is fetched again on each access, so it is always the instance created by the
	/// current test's boot.
	/// </summary>
	static UnlockManager Unlocks { get { return UnlockManager.GetInstance(); } }

	/// <summary>
	/// Checks difficulties 0, 1 and 2 for each key; unlocked true requires IsLocked to be false on
	/// all three.
	/// </summary>
	static void AssertUnlockedOnAllDifficulties(bool unlocked, params UnlockKey[] keys)
	{
		foreach (UnlockKey key in keys)
			for (int diff = 0; diff < 3; diff++)
				Assert.True(unlocked != Unlocks.IsLocked(key, diff), key + " on difficulty " + diff);
	}

	[Fact]
	public void FreshInstallLocksAllButTheFirstCarAndTrackAndHidesWhatTheFreeVersionHides()
	{
		Run("wait 0.1");
		foreach (UnlockKey key in Enum.GetValues(typeof(UnlockKey))) {
			// Unlock_None is left out of both the lock and the hidden checks.
			if (key == UnlockKey.Unlock_None) continue;
			bool first = key == UnlockKey.Unlock_Car1 || key == UnlockKey.Unlock_Track1;
			AssertUnlockedOnAllDifficulties(first, key);
			string k = key.ToString();
			// The hidden set is matched by enum name, so renaming a key changes this expectation.
			bool hidden = k == "Unlock_Car4" || k == "Unlock_Car5" || k == "Unlock_Car6" || k == "Unlock_Car7"
				|| k == "Unlock_Track3" || k == "Unlock_Track4" || k == "Unlock_Track5";
			Assert.True(hidden == Unlocks.IsHidden(key), k + " hidden");
		}
	}

	[Fact]
	public void UnlockingIsPerDifficulty()
	{
		Run("wait 0.1");
		Unlocks.UnlockItem(UnlockKey.Unlock_Car2, 1);
		Assert.False(Unlocks.IsLocked(UnlockKey.Unlock_Car2, 1));
		Assert.True(Unlocks.IsLocked(UnlockKey.Unlock_Car2, 0));
		Assert.True(Unlocks.IsLocked(UnlockKey.Unlock_Car2, 2));
		Assert.True(Unlocks.IsLocked(UnlockKey.Unlock_Car3, 1));
	}

	[Fact]
	public void WifiPrefBlocksUnlockingAndResetsTheUnlockedTrack()
	{
		// The -1 default below makes the check fail if the pref key is absent rather than reset to
		// 0.
		Run("wait 0.1", "pref wifi 1", "pref " + CONST.KEY_UNLOCKED_TRACK + " 3");
		Unlocks.UnlockItem(UnlockKey.Unlock_Track2, 0);
		Assert.True(Unlocks.IsLocked(UnlockKey.Unlock_Track2, 0));
		Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_UNLOCKED_TRACK, -1));
	}

	[Fact]
	public void EachBundleUnlocksOnlyItsOwnCarsAndTracks()
	{
		Run("wait 0.1");
		UnlockKey[] first = { UnlockKey.Unlock_Car8, UnlockKey.Unlock_Car9, UnlockKey.Unlock_Track6 };
		UnlockKey[] second = { UnlockKey.Unlock_Car10, UnlockKey.Unlock_Car11, UnlockKey.Unlock_Track7, UnlockKey.Unlock_Track8 };

		Unlocks.UnlockBundle(CONST.BUNDLE1);
		AssertUnlockedOnAllDifficulties(true, first);
		AssertUnlockedOnAllDifficulties(false, second);
		Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_BUNDEL_I));
		Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_BUNDEL_II));

		Unlocks.UnlockBundle(CONST.BUNDLE2);
		AssertUnlockedOnAllDifficulties(true, second);
		Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_BUNDEL_II));
		AssertUnlockedOnAllDifficulties(false, UnlockKey.Unlock_Car2, UnlockKey.Unlock_Car7, UnlockKey.Unlock_Track5);
		// Two bundles still leave IS_FULL_VERSION false; only BUNDLE3 sets it in these tests.
		Assert.False(CONST.IS_FULL_VERSION);
	}

	[Fact]
	public void UpgradeBundleMakesTheFullVersionAndUnhidesEverything()
	{
		Run("wait 0.1");
		Unlocks.UnlockBundle(CONST.BUNDLE3);
		Assert.True(CONST.IS_FULL_VERSION);
		foreach (UnlockKey key in Enum.GetValues(typeof(UnlockKey)))
			if (key != UnlockKey.Unlock_None) Assert.False(Unlocks.IsHidden(key), key + " hidden");
		// Unhiding is not unlocking: Car4 and Track3 stay locked.
		AssertUnlockedOnAllDifficulties(false, UnlockKey.Unlock_Car4, UnlockKey.Unlock_Track3);
	}

	[Fact]
	public void RestoreWithNothingBoughtUnlocksNothing()
	{
		// The wait is 2 rather than 0.1, and restoration is expected to have run even with nothing
		// bought.
		Run("wait 2");
		Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_RESTORATION));
		AssertUnlockedOnAllDifficulties(false, UnlockKey.Unlock_Car8, UnlockKey.Unlock_Car10, UnlockKey.Unlock_Track6, UnlockKey.Unlock_Track8);
		Assert.False(CONST.IS_FULL_VERSION);
		Assert.True(Unlocks.IsHidden(UnlockKey.Unlock_Car4));
	}

	[Fact]
	public void RestoreUnlocksWhatBillingSaysWasBought()
	{
		// Marked after the base constructor's billing reset, so the purchase is still present when
		// restore runs.
		GoogleIAB.MarkBought(CONST.BUNDLE1);
		Run("wait 2");
		Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_RESTORATION));
		AssertUnlockedOnAllDifficulties(true, UnlockKey.Unlock_Car8, UnlockKey.Unlock_Car9, UnlockKey.Unlock_Track6);
		AssertUnlockedOnAllDifficulties(false, UnlockKey.Unlock_Car10, UnlockKey.Unlock_Track7);
		Assert.False(CONST.IS_FULL_VERSION);
	}
}
