// The garage, unlocking, upgrades, colours, levels, the currency screen and restore. Coins are given
// with Profile.addCoins (as a reward or the debug screen would); cups through LevelItem.onRunEnded (as a run's end).
using UnityEngine;
using Xunit;

public class GarageTests
{
	/// <summary>
	/// Read on each access: Game.start clears every static, so an instance kept across a relaunch
	/// would be stale.
	/// </summary>
	static UIManager ui { get { return UIManager.pThis; } }

	/// A later launch in the garage, past the upgrades hint (its coins buy the two upgrades it asks for).
	public static string garage()
	{
		Game.startAtMain();
		// The hint's two upgrades spend every coin the profile has; the browsing test sees
		// coins=0, and the other tests add coins before buying.
		return Game.run("click modulePlay.onClick", "wait 2", "click moduleUpgrades.onClickUpgrade0", "wait 1", "click moduleUpgrades.onClickUpgrade3", "wait 2");
	}

	public static void cup(int level_, int car_)
	{
		// Records a finished run on level_ with car_ without racing, so a test can give that
		// level's cup directly.
		Profile.mItemLevel[level_].onRunEnded(car_, 5000, 0, true);
	}

	[Fact]
	public void GarageBrowsesCarsAndShowsTheLockedCarsUnlockPanel()
	{
		string s = garage();
		Assert.StartsWith("location=Garage coins=0", s);
		Assert.Contains("moduleBulletsCars", s);
		Assert.Equal(10, ui.moduleBulletsCars.container.childCount);
		Assert.DoesNotContain("moduleUnlock", s);
		Assert.Equal(Strings.getCarName(0, true), ui.moduleTitleCar.title.text);
		Assert.Same(ui.spriteLightRed, ui.moduleUpgrades.imageLight1.sprite);

		s = Game.run("click moduleDraggable.onClick", "click moduleNavigation.onClickRight", "wait 1");
		// Browsing onto a locked car still makes it the last car loaded; going back restores car
		// 0.
		Assert.Equal(1, Profile.getLastCarLoaded());
		Assert.Equal(Strings.getCarName(1, true), ui.moduleTitleCar.title.text);
		// Car 1's lamps: red, green, yellow, red, green.
		Assert.Same(ui.spriteLightGreen, ui.moduleUpgrades.imageLight1.sprite);
		Assert.Same(ui.spriteLightYellow, ui.moduleUpgrades.imageLight2.sprite);
		Assert.Same(ui.spriteLightRed, ui.moduleUpgrades.imageLight3.sprite);
		Assert.Contains("moduleUnlock", s);
		// Car 1 asks for one cup and none is won yet, so the counter reads 0/1.
		Assert.Equal("0/1", ui.moduleUnlock.priceAmountCup.text);

		Assert.DoesNotContain("moduleUnlock", Game.run("click moduleNavigation.onClickLeft", "wait 1"));
		Assert.Equal(0, Profile.getLastCarLoaded());
		Assert.StartsWith("location=Main", Game.run("click moduleBack.onClick", "wait 1"));
	}

	[Fact]
	public void UnlockCarNeedsItsCupsThenItsCoins()
	{
		garage();
		Game.run("click moduleNavigation.onClickRight", "wait 1", "click moduleUnlock.onButtonClicked", "wait 1");
		Assert.True(UIConfirm.bShowing);
		// The expected text fills the string's <1> placeholder with the one cup needed.
		Assert.Equal(Strings.getCupsMessage(1, true, true).Replace("<1>", "1"), ui.moduleConfirm.textMessageAlone.text);
		Game.run("click moduleConfirm.onClickYes", "wait 1");

		cup(0, 0);
		// Leaving car 1 and returning shows its panel again after the cup; with its cups met, it
		// asks for 450 coins.
		Game.run("click moduleNavigation.onClickLeft", "wait 1", "click moduleNavigation.onClickRight", "wait 1");
		Assert.Equal("450", ui.moduleUnlock.priceAmountCoin.text);
		// Short of coins, unlocking opens the currency screen, recording the 450 needed and the
		// car as the reason.
		Assert.StartsWith("location=Currency", Game.run("click moduleUnlock.onButtonClicked", "wait 1"));
		Assert.Equal(450, ui.moduleCurrencyOpen.getLastNeed());
		Assert.Equal(UICurrencyOpen.NeedReason.Car, ui.moduleCurrencyOpen.getLastReason());
		Assert.StartsWith("location=Garage", Game.run("click moduleClose.onClick", "wait 1"));

		Profile.addCoins(500, 0f);
		// On a locked car, play opens the unlock confirm; paying 450 of 500 leaves 50.
		Game.run("click modulePlay.onClick", "wait 1");
		Assert.Equal("450", ui.moduleConfirm.textCoins.text);
		string s = Game.run("click moduleConfirm.onClickYes", "wait 1");
		Assert.StartsWith("location=Garage coins=50", s);
		Assert.DoesNotContain("moduleUnlock", s);
		// The relaunch on the same folder proves the unlock was saved, not only shown.
		Game.start(Game.sPrefs);
		Game.run("wait 6");
		Assert.False(Profile.isLocked(true, 1));
	}

	[Fact]
	public void UpgradesGoUpToTheMaximumAtTheirPrices()
	{
		garage();
		Profile.addCoins(5000, 0f);
		Assert.Equal("0/7", ui.moduleUpgrades.textLevel1.text);
		Assert.Equal("30", ui.moduleUpgrades.textPrice1.text);
		// Eight clicks on seven levels: spending 1770 in all shows the eighth, at full, cost
		// nothing, leaving 5000 - 1770 = 3230.
		for (int i = 0; i < 8; i++) { Game.run("click moduleUpgrades.onClickUpgrade1", "wait 0.5"); }
		Assert.Equal(5000 - 1770, Profile.getCoins());
		Assert.Equal(7, Profile.getCarUpgrade(0, 1).getUpgrade());
		Assert.Equal("7/7", ui.moduleUpgrades.textLevel1.text);
		Assert.Equal(Strings.sFull, ui.moduleUpgrades.textPrice1.text);
		// Upgrade 0, clicked once in garage(), shows its own price.
		Assert.Equal("50", ui.moduleUpgrades.textPrice0.text);
	}

	[Fact]
	public void CustomizeChargesForAChangedColourCancelsAndLacksCoins()
	{
		garage();
		Game.run("click moduleCustomize.onClick", "wait 1", "click moduleCustomizeOpen.onChangedColor1", "wait 1");
		Assert.Equal("100", ui.modulePlay.price.text);
		// With no coins, paying opens the currency screen; closing it returns to customize, and
		// only Cancel goes back to the garage.
		Assert.StartsWith("location=Currency", Game.run("click modulePlay.onClick", "wait 1"));
		Assert.Equal(UICurrencyOpen.NeedReason.CarCustomize, ui.moduleCurrencyOpen.getLastReason());
		Assert.StartsWith("location=Customize", Game.run("click moduleClose.onClick", "wait 1"));
		Assert.StartsWith("location=Garage", Game.run("click moduleCustomizeOpen.onCancel", "wait 1"));
		// The cancelled change stored nothing: the ratio read stays -1.
		Assert.Equal(-1f, Profile.getCarCustomColorSliderRatio(0, 0));

		Profile.addCoins(250, 0f);
		Game.run("click moduleCustomize.onClick", "wait 1");
		// Two changed colours cost 200, 100 each, so the 250 added leaves 50.
		Game.run("slide moduleCustomizeOpen.sliderColor1 500", "slide moduleCustomizeOpen.sliderColor2 999", "wait 1");
		Assert.Equal("200", ui.modulePlay.price.text);
		Assert.StartsWith("location=Garage coins=50", Game.run("click modulePlay.onClick", "wait 1"));
		// The slider's 500 is stored as the ratio 500 / 999 ≈ 0.5005.
		Assert.Equal(500f / 999f, Profile.getCarCustomColorSliderRatio(0, 0), 3);
		Assert.Equal(Color.white, CarManager.pCarLoaded.mCustomColors[1]);

		// Reopened on the saved colours: nothing to pay until a slider moves.
		Game.run("click moduleCustomize.onClick", "wait 1");
		// Nothing has changed on reopening: no price shows, and play keeps the 50 coins.
		Assert.False(ui.modulePlay.containerPrice.gameObject.activeSelf);
		Assert.StartsWith("location=Garage coins=50", Game.run("click modulePlay.onClick", "wait 1"));

		// A car with no colours yet, only the first slider moved: the second colour stays the default.
		Profile.mItemCar[1].unlock();
		Profile.addCoins(1000, 0f);
		Game.run("click moduleNavigation.onClickRight", "wait 1", "click moduleCustomize.onClick", "wait 1", "slide moduleCustomizeOpen.sliderColor1 300", "wait 1");
		// Going to car 0 and back reloads car 1 from what was saved.
		Assert.StartsWith("location=Garage", Game.run("click modulePlay.onClick", "wait 1", "click moduleNavigation.onClickLeft", "wait 1", "click moduleNavigation.onClickRight", "wait 1"));
		Assert.Equal(CarManager.pCarLoaded.mCustomColorsDefault[1], CarManager.pCarLoaded.mCustomColors[1]);
	}

	[Fact]
	public void LevelsShowTheirCardsUnlockAndPlay()
	{
		garage();
		Assert.StartsWith("location=Levels", Game.run("click modulePlay.onClick", "wait 1"));
		UILevel card = ui.moduleLevels.getUILevel(0);
		Assert.Equal(Strings.getLevelName(0, true, true, true, true), card.trackTitle.text);
		// The quit first race left level 0 without a best, shown as --- on its card.
		Assert.Equal("---", card.bestPersonalAmount.text);

		string s = Game.run("click moduleNavigation.onClickRight", "wait 1");
		Assert.Equal(1, ui.moduleLevels.list.getItemIndex());
		Assert.Contains("moduleUnlock", s);
		cup(0, 0);
		Profile.addCoins(450, 0f);
		Game.run("click moduleNavigation.onClickLeft", "wait 1", "click moduleNavigation.onClickRight", "wait 1");
		// The unlock spends exactly the 450 added, so coins reach 0, and selects the new level for
		// play.
		s = Game.run("click moduleUnlock.onButtonClicked", "wait 1");
		Assert.False(Profile.isLocked(false, 1));
		Assert.StartsWith("location=Levels coins=0", s);
		Assert.Equal(1, Profile.getLastValidSelectedLevel());
		Assert.StartsWith("location=InGame", Game.run("click modulePlay.onClick", "wait 1"));
		Assert.Equal(1, Profile.getLastLevelLoaded());
	}

	[Fact]
	public void LevelLeaderboardShowsTheRankAndScoresOnceSignedIn()
	{
		garage();
		Game.run("click modulePlay.onClick", "wait 1");
		// This is the only score posted, so the card and the first leaderboard row both show rank
		// #1.
		PluginGameServices.postScore(0, 1234);
		UILevel card = ui.moduleLevels.getUILevel(0);
		Game.run("click moduleLevels.list.0.onClickWorldRank", "wait 1");
		Assert.Equal(0, ui.moduleLevels.getLevelIndexLeaderboardOpenedFor());
		Assert.Equal("#1", card.worldRank.text);
		Assert.Equal(Util.getDistanceFormatted(1234), ui.moduleLevels.mLeaderboardEntries[0].score.text);
		Assert.Equal("#1", ui.moduleLevels.mLeaderboardEntries[0].position.text);
		// A second click on the same card closes the leaderboard, leaving -1.
		Game.run("click moduleLevels.list.0.onClickWorldRank", "wait 1");
		Assert.Equal(-1, ui.moduleLevels.getLevelIndexLeaderboardOpenedFor());
	}

	[Fact]
	public void CurrencyScreenSendsEveryPurchaseToBillingWhichAnswersUnpaid()
	{
		garage();
		Assert.StartsWith("location=Currency", Game.run("click moduleCurrency.onClickBuy", "wait 1"));
		Assert.True(ui.moduleCurrencyOpen.youHave.enabled);
		Assert.Equal("+5,000", ui.moduleCurrencyOpen.pack0.amountNoSale.text);
		// Called on the pack object directly; the empty run then only reads the status, which
		// shows the purchasing module.
		ui.moduleCurrencyOpen.pack0.onClick();
		Assert.Contains("modulePurchasing", Game.run());
		// Each purchase fails at billing, and its failure message is dismissed with Yes.
		Game.run("wait 1", "click moduleConfirm.onClickYes", "click moduleCurrencyOpen.onClickDoubleCoins", "wait 1", "click moduleConfirm.onClickYes",
			"click moduleCurrencyOpen.onClickNoAds", "wait 1", "click moduleConfirm.onClickYes");
		Assert.StartsWith("location=OfferPackIAP", Game.run("click moduleCurrencyOpen.onClickPack", "wait 1"));
		Game.run("click modulePack.onClickBuy", "wait 1");
		Assert.Equal(Strings.sIAPFailure, ui.moduleConfirm.textMessageAlone.text.Split('\n')[0]);
		foreach (string id in new string[] { "coins1", "doublecoins", "removeads", "starterpack" })
		{
			// Billing's log names each product tried, marked unpaid.
			Assert.Contains(id + " (unpaid)", Game.mLog.ToString());
		}
		Assert.Equal(0, Profile.getCoins());
		// No coins arrived, and the pack is still valid.
		Assert.True(Profile.isPackValid());
		Game.run("click moduleConfirm.onClickYes", "wait 1", "click moduleBack.onClick", "wait 1");
		Assert.StartsWith("location=Garage", Game.run("click moduleClose.onClick", "wait 1"));
	}

	[Fact]
	public void RestoreOnAndroidIsTheInventoryAnswerGivingOwnedItemsOnceAndConsumingCoinPacks()
	{
		Game.startAtMain();
		Game.run("click moduleSettings.onClick", "wait 1", "click moduleSettingsOpen.onClickRestore", "wait 1");
		// Restore hides its button and sends no purchase; items come only from the inventory
		// answers below.
		Assert.False(ui.moduleSettingsOpen.buttonRestorePurchases.gameObject.activeSelf);
		Assert.DoesNotContain("Billing] purchase", Game.mLog.ToString());
		ShopTests.inventory(Profile.mItemNoAds.getIAPID());
		// The same owned item reported twice is given once: one IAP is counted, and static ads are
		// off.
		ShopTests.inventory(Profile.mItemNoAds.getIAPID());
		Game.run("wait 1");
		Assert.False(Profile.mItemNoAds.isLocked());
		Assert.False(Profile.canDisplayStaticAds());
		Assert.Equal(1, Profile.getIAPsMade());
		ShopTests.inventory(Profile.mItemCoinPack[0].getIAPID());
		Game.run("wait 1");
		// A coin pack in the inventory is consumed without adding coins.
		Assert.Contains("consumeProduct: " + Profile.mItemCoinPack[0].getIAPID(), Game.mLog.ToString());
		Assert.Equal(0, Profile.getCoins());
	}
}
