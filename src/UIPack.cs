using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The offer pack (double coins, no ads and a coin pack in one purchase, for a limited time). It is
/// offered before the garage after enough cups and runs (DefinesRemote) while the pack timer is on
/// and none of its parts is owned; the currency screen shows its button under the same timer.
/// Buying goes to billing through ShopManager.
/// </summary>
public class UIPack : UIBaseModule
{
	public Text title;
	public Text limited;
	public Text timer;
	public Text discount;
	public Text contents;
	public Text buy;
	public Image background;

	public bool bPressedBuy;

	public override void initialize()
	{
		KitUtil.enhance(title.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1.1f);
		KitUtil.enhance(limited.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(timer.gameObject, false, true, true, UIManager.pThis.mColorText9, true, 1.1f);
		KitUtil.enhance(discount.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1f);
		KitUtil.enhance(contents.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(buy.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1f);
	}

	/// <summary>
	/// The pack's background takes the menus' tint like the tinted images.
	/// </summary>
	public void onTintDone()
	{
		background.color = UIManager.pThis.imagesTint;
	}

	public bool decideIfShowCurrencyOpenButton()
	{
		return Profile.isPackValid() && Timers.isSuperPackOn();
	}

	public bool decideIfShow()
	{
		if (!decideIfShowCurrencyOpenButton())
		{
			return false;
		}

		if (DebugInfo.bShowPackOfferAlwaysIfValid)
		{
			return true;
		}

		if (Profile.getCupsWon() < DefinesRemote.nPackCupsBeforeFirstShow)
		{
			return false;
		}

		return Profile.nPackNumberTimesShown == 0 ||
			Profile.getRunsPlayed() - Profile.nPackRunsWhenLastShown >= DefinesRemote.nPackRunsBetweenShowings;
	}

	public override void updateUI()
	{
		title.text = Strings.sStarterPack;
		limited.text = Strings.sLimited;
		discount.text = Strings.sPackDiscount;
		contents.text = Strings.s2XCoins + "\n" + Strings.sNoAds + "\n" + KitUtil.getNumberFormattedPlus(Profile.mItemCoinPack[0].getCurrencyAmount());
		buy.text = Strings.sGetAllNowFor + " " + Profile.mItemPack.getPriceFormatted();
		timer.text = Timers.getTimerStringSuperPack();
	}

	/// <summary>
	/// Offered on its own (not opened from the currency screen), the showing counts for the
	/// spacing between offers.
	/// </summary>
	public override void show(bool show_)
	{
		if (show_)
		{
			bPressedBuy = false;

			if (UIManager.pThis.getLocation() == UILocation.OfferPackIndependent)
			{
				Profile.nPackNumberTimesShown++;
				Profile.nPackRunsWhenLastShown = Profile.getRunsPlayed();
				Profile.save();
			}
		}

		base.show(show_);
	}

	public void onClickBuy()
	{
		if (KitAnimationTransitions.isAnimating())
		{
			return;
		}

		SoundManager.onButton3();

		bPressedBuy = true;
		PluginFlurry.Info.onIAPButtonClicked();

		ShopManager.buyAttempt(Profile.mItemPack);
	}

	public void FixedUpdate()
	{
		timer.text = Timers.getTimerStringSuperPack();
	}
}
