using UnityEngine;

/// <summary>
/// Buying: coin items (cars, levels, car colours) pay from Profile's coins at once; money items go
/// through PluginIAP to billing, which answers with onBuySuccess or onBuyIAPFailure.
/// </summary>
public class ShopManager
{
	/// <summary>
	/// Returns null for an id no money item carries.
	/// </summary>
	public static ShopItem getItemByIAPID(string id_)
	{
		foreach (ShopItem item in Profile.mItemCoinPack)
		{
			if (item.getIAPID() == id_)
			{
				return item;
			}
		}

		ShopItem[] mOthers = { Profile.mItemDoubleCoins, Profile.mItemNoAds, Profile.mItemPack };
		foreach (ShopItem item in mOthers)
		{
			if (item.getIAPID() == id_)
			{
				return item;
			}
		}

		return null;
	}

	/// <summary>
	/// With too few coins for a car or level, the currency screen opens showing the shortfall.
	/// </summary>
	public static void buyAttempt(ShopItem item_)
	{
		KitDebugInfo.d("ShopManager.buyAttempt: type=" + item_.getType() + ", id=" + item_.getIAPID());

		if (item_.getCurrencyType() == ShopItem.CurrencyType.Money)
		{
			PluginIAP.buyAttempt(item_);
			return;
		}

		int nPrice = (int)item_.getPriceNumeric();
		int nMissing = nPrice - Profile.getCoins();
		if (nMissing > 0)
		{
			UICurrencyOpen.NeedReason reason = (item_.getType() == ShopItem.Type.UnlockableCar) ?
				UICurrencyOpen.NeedReason.Car : UICurrencyOpen.NeedReason.Level;
			UIManager.pThis.showScreenCurrencyOpen(nMissing, reason, true);
			return;
		}

		Profile.addCoins(-nPrice, UIDefines.fCurrencyDurationIncrementGeneric);

		onBuySuccess(item_);
	}

	/// <summary>
	/// Returns 0 after paying price_, or, paying nothing, the coins missing.
	/// </summary>
	public static int buyCarCustomize(int price_)
	{
		int nMissing = price_ - Profile.getCoins();
		if (nMissing > 0)
		{
			return nMissing;
		}

		Profile.addCoins(-price_, UIDefines.fCurrencyDurationIncrementGeneric);
		return 0;
	}

	/// <summary>
	/// Gives what the item stands for, tells the player and saves. A coin pack on sale gives its
	/// sale amount; the offer pack gives double coins, no ads and the first coin pack's coins.
	/// </summary>
	public static void onBuySuccess(ShopItem item_)
	{
		if (item_ == null)
		{
			KitDebugInfo.e("ShopManager.onBuySuccess: unknown item");
			return;
		}

		KitDebugInfo.d("ShopManager.onBuySuccess: type=" + item_.getType() + ", id=" + item_.getIAPID());

		UIManager ui = UIManager.pThis;
		string sMessage = null;

		switch (item_.getType())
		{
		case ShopItem.Type.UnlockableCar:
			item_.unlock();
			AchievementsManager.onCarUnlocked(Profile.getIndexByShopitem(Profile.mItemCar, item_));
			if (ui.moduleTutorials.bShowingUnlockCar)
			{
				ui.moduleTutorials.flagShownAndHide(true);
			}
			ui.updateUIGarage();
			UIParticles.onBuy(true);
			break;

		case ShopItem.Type.UnlockableLevel:
			item_.unlock();
			AchievementsManager.onLevelUnlocked(Profile.getIndexByShopitem(Profile.mItemLevel, item_));
			if (ui.moduleTutorials.bShowingUnlockLevel)
			{
				ui.moduleTutorials.flagShownAndHide(true);
			}
			ui.moduleLevels.updateUI();
			// The levels screen rebuilds the unlock panel only on another index: play must see the level bought.
			ui.moduleUnlock.updateUI(false, Profile.getIndexByShopitem(Profile.mItemLevel, item_));
			UIParticles.onBuy(true);
			break;

		case ShopItem.Type.CurrencyPack:
			Profile.incCoinsPurchasesTiers(item_);
			int nCoins = Timers.isCoinPackSaleInProgress(item_) ?
				Profile.getCurrencyAmountOnSale(item_) : item_.getCurrencyAmount();
			Profile.addCoins(nCoins, UIDefines.fCurrencyDurationIncrementGeneric);
			sMessage = Strings.getMessagePurchaseSuccessCoins();
			break;

		case ShopItem.Type.DoubleCoins:
			item_.unlock();
			sMessage = Strings.getMessagePurchaseSuccessDoubleCoins();
			break;

		case ShopItem.Type.NoAds:
			item_.unlock();
			sMessage = Strings.getMessagePurchaseSuccessNoAds();
			break;

		case ShopItem.Type.Pack:
			item_.unlock();
			Profile.mItemDoubleCoins.unlock();
			Profile.mItemNoAds.unlock();
			Profile.addCoins(Profile.mItemCoinPack[0].getCurrencyAmount(), UIDefines.fCurrencyDurationIncrementGeneric);
			sMessage = Strings.getMessagePurchaseSuccessPack();
			break;
		}

		if (item_.getCurrencyType() == ShopItem.CurrencyType.Money)
		{
			Profile.incIAPsMade();
			PluginTune.onIAPPurchaseSuccess(item_);
			ui.moduleCurrencyOpen.updateUI();
			ui.moduleResult.updateVisibilityInEarnedContainer();
			ui.moduleConfirm.showConfirm(sMessage, 0, false, null, null, Strings.sOk, string.Empty);
		}

		Storage.saveProfile();
	}

	public static void onBuyIAPFailure(string error_)
	{
		KitDebugInfo.d("ShopManager.onBuyIAPFailure: " + error_);

		UIManager.pThis.moduleConfirm.showConfirm(Strings.sIAPFailure, 0, false, null, null, Strings.sOk, string.Empty);
	}
}
