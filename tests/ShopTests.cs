// The rules under the garage and shop: prices, locks, sale amounts, and what billing's answers do. Billing
// always answers unpaid; a paid answer is faked here alone, by invoking the billing manager's events.
using System;
using System.Collections.Generic;
using System.IO;
using Prime31;
using Xunit;

public class ShopTests
{
	static UIManager ui { get { return UIManager.pThis; } }

	/// Billing's inventory answer holding an owned purchase of id_.
	public static void inventory(string id_)
	{
		GoogleIABManager.queryInventorySucceededEvent(new List<GooglePurchase> { new GooglePurchase { productId = id_ } }, new List<GoogleSkuInfo>());
	}

	static void paid(ShopItem item_, bool consumed_)
	{
		GooglePurchase p = new GooglePurchase { productId = item_.getIAPID(), developerPayload = item_.isConsumable() ? "consume" : "nonconsume" };
		if (consumed_) { GoogleIABManager.consumePurchaseSucceededEvent(p); } else { GoogleIABManager.purchaseSucceededEvent(p); }
	}

	[Fact]
	public void PaidPurchasesGiveWhatTheItemStandsFor()
	{
		GarageTests.garage();
		Game.run("click moduleCurrency.onClickBuy", "wait 1");
		paid(Profile.mItemDoubleCoins, false);
		Assert.True(Profile.isDoubleCoinsOn());
		Assert.Equal(Strings.sPurchased, ui.moduleCurrencyOpen.doubleCoinsPrice.text);
		Assert.Equal(Strings.getMessagePurchaseSuccessDoubleCoins(), ui.moduleConfirm.textMessageAlone.text);
		Assert.False(Profile.isPackValid());

		// A paid coin pack is consumed before it counts: the stand-in owns nothing, so the consume fails.
		paid(Profile.mItemCoinPack[1], false);
		Game.run("wait 1");
		Assert.Equal(0, Profile.getCoins());
		Assert.Contains(Strings.sIAPFailure, ui.moduleConfirm.textMessageAlone.text);
		paid(Profile.mItemCoinPack[1], true);
		Assert.Equal(15000, Profile.getCoins());

		paid(Profile.mItemPack, false);
		Assert.False(Profile.mItemNoAds.isLocked());
		Assert.Equal(20000, Profile.getCoins());
		Assert.Equal(3, Profile.getIAPsMade());
		Game.start(Game.sPrefs);
		Game.run("wait 6");
		Assert.False(Profile.canDisplayStaticAds());
	}

	[Fact]
	public void RemoteSaleBoostsOnePackUntilItsTimeRunsOutAndOnlyANewCounterStartsTheNext()
	{
		GarageTests.garage();
		string file = Path.Combine(Game.sPrefs, "remote.txt");
		// A later launch whose remote configuration holds a sale of pack 2 under counter_.
		void launch(string counter_)
		{
			Game.start(Game.sPrefs);
			File.WriteAllLines(file, new string[] { "saleCounter=" + counter_, "salePackIndex=2", "salePercentExtra=25", "saleDurationMinutes=1" });
			Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", file);
			Game.run("wait 6");
		}
		launch("1");
		Game.run("click modulePlay.onClick", "wait 1", "click moduleCurrency.onClickBuy", "wait 1");
		UICoinPack pack = ui.moduleCurrencyOpen.pack2;
		Assert.True(ui.moduleCurrency.saleContainer.gameObject.activeSelf);
		Assert.Equal("+63,000", pack.amountSaleNew.text);
		Assert.False(ui.moduleCurrencyOpen.pack1.saleContainer.gameObject.activeSelf);
		Assert.StartsWith("00:5", pack.saleTimer.text);
		paid(Profile.mItemCoinPack[2], true);
		Assert.Equal(63000, Profile.getCoins());

		Game.run("wait 60", "click moduleClose.onClick", "wait 1", "click moduleCurrency.onClickBuy", "wait 1");
		Assert.False(pack.saleContainer.gameObject.activeSelf);
		paid(Profile.mItemCoinPack[2], true);
		Assert.Equal(113000, Profile.getCoins());

		// The same counter again starts no sale; a new one does.
		foreach (string counter in new string[] { "1", "2" })
		{
			launch(counter);
			Assert.Equal(counter == "2", Timers.isCoinPackSaleInProgress());
		}
	}

	[Fact]
	public void LockedItemsRefuseUpgradesAndPlayGoesBackToTheLastValidOne()
	{
		GarageTests.garage();
		Profile.addCoins(1000, 0f);
		Game.run("click moduleNavigation.onClickRight", "wait 1", "click moduleUpgrades.onClickUpgrade0", "wait 1");
		Assert.Equal(0, Profile.getCarUpgrade(1, 0).getUpgrade());
		Assert.Equal(1000, Profile.getCoins());
		// Still short of cups: play goes back to the last car the player may drive.
		Game.run("click modulePlay.onClick", "wait 1");
		Assert.Equal(0, Profile.getLastCarLoaded());
		// With the cup but short of coins: play goes back as well, the unlock button opens the currency screen.
		GarageTests.cup(0, 0);
		Profile.addCoins(-800, 0f);
		Game.run("click moduleNavigation.onClickRight", "wait 1", "click modulePlay.onClick", "wait 1");
		Assert.Equal(0, Profile.getLastCarLoaded());
		Assert.True(Profile.isLocked(true, 1));
	}
}
