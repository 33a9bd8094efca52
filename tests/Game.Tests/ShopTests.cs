/*
 * Exercises the bundle shop: two bundle pages swapped by arrows and swipes, with KEY_BUNDEL_ID
 * recording the one shown; a purchase that is answered as failed; the back button, which returns
 * to the calling scene; and the feature pictures that lead into the shop.
 */
using UnityEngine;
using Xunit;

public class ShopTests : World
{
	[Fact]
	public void ArrowsAndSwipesSwitchTheTwoBundles()
	{
		Run("wait 2", "tap UI_BUTTON_SHOP", "wait 0.1");
		Assert.False(Hidden("FEATURES_ENDURANCE"));
		Assert.True(Hidden("FEATURES_ULTIMATE"));
		Run("tap BUTTON_MAIN_RIGHTARROW");
		Assert.True(Hidden("FEATURES_ENDURANCE"));
		Assert.False(Hidden("FEATURES_ULTIMATE"));
		Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_BUNDEL_ID));
		// With only two bundles, a second right step wraps back to the first.
		Run("tap BUTTON_MAIN_RIGHTARROW");
		Assert.False(Hidden("FEATURES_ENDURANCE"));
		// A left-to-right swipe at y 150 moves like an arrow, and the reverse swipe moves back,
		// ending on bundle 0.
		Run("swipe 200 150 600 150");
		Assert.False(Hidden("FEATURES_ULTIMATE"));
		Run("swipe 600 150 200 150");
		Assert.False(Hidden("FEATURES_ENDURANCE"));
		Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_BUNDEL_ID));
	}

	[Fact]
	public void BuyingIsAnsweredUnpaidAndUnlocksNothing()
	{
		Run("wait 2", "tap UI_BUTTON_SHOP", "wait 0.1", "tap BUTTON_MAIN_RIGHTARROW", "tap BUTTON_PURCHASE", "wait 0.1");
		Assert.Contains("purchaseFailedEvent", Output);
		for (int diff = 0; diff < 3; diff++) {
			Assert.True(UnlockManager.GetInstance().IsLocked(UnlockKey.Unlock_Track7, diff));
			Assert.True(UnlockManager.GetInstance().IsLocked(UnlockKey.Unlock_Car10, diff));
		}
		// GetInt gives 0 for an unset key too, so this holds whether the key was never written or
		// was written as 0.
		Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_BUNDEL_II));
	}

	[Fact]
	public void BackReturnsToTheSceneItCameFrom()
	{
		Run("wait 2", "tap UI_BUTTON_SHOP", "wait 0.1", "tap BUTTON_LEFTARROW", "wait 0.1");
		Assert.Equal(CONST.MAIN_MENU, Application.loadedLevelName);

		// Picking the bundle track to the left of the first track and answering yes opens the shop
		// from track selection.
		Run("wait 2", "scene track_selection", "wait 0.1", "tap BUTTON_MAIN_LEFTARROW", "tap BUTTON_RIGHTARROW", "tap BUTTON_YES", "wait 0.1");
		Assert.Equal(CONST.DMC_SHOP, Application.loadedLevelName);
		Run("tap BUTTON_LEFTARROW", "wait 0.1");
		Assert.Equal(CONST.TRACK_SELECTION, Application.loadedLevelName);
	}

	[Fact]
	public void FeatureTouchesStepThroughThePicturesThenOpenTheShop()
	{
		PlayerPrefs.SetInt(CONST.KEY_BUNDEL_ID, 1);
		Run("scene " + Scenes.SHOP_FEATURES, "wait 0.1");
		Assert.Equal("featuresbundle2_page01", Find<GUITexture>("FEATURES_CANVAS").texture.name);
		Run("touch 400 240");
		Assert.Equal("featuresbundle2_page02", Find<GUITexture>("FEATURES_CANVAS").texture.name);
		Run("touch 400 240", "wait 0.1");
		Assert.Equal(CONST.DMC_SHOP, Application.loadedLevelName);
		Assert.False(Hidden("FEATURES_ULTIMATE"));
	}
}
