using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ads-explained screen, shown before a race (UIManager.showOffersBeforeGameplay): ads pay for
/// the game; watch one video now to stop them for a while (DefinesRemote's minutes), or buy no ads
/// forever. Closing goes on to the race. It also decides whether an interstitial may show after a
/// death: never with no ads bought, before ads were explained, during the watched ad-free time, or
/// sooner than DefinesRemote's seconds after the last one.
/// </summary>
public class UIAds : UIBaseModule
{
	public Text watchTitle;
	public Text watchPrice;
	public Text buyTitle;
	public Text buyPrice;
	public Text info;

	private float fTimeLastShown;
	private float fTimeLastInterstitial;
	private float fTimeNoAdsUntil;
	private bool bBuyPressed;

	public override void initialize()
	{
		KitUtil.enhance(watchTitle.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1f);
		KitUtil.enhance(watchPrice.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(buyTitle.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1f);
		KitUtil.enhance(buyPrice.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(info.gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1f);

		fTimeLastShown = -1e6f;
		fTimeLastInterstitial = -1e6f;
		fTimeNoAdsUntil = 0f;
	}

	public bool decideIfShowAdsExplained()
	{
		if (DebugInfo.bShowAdsExplainedAlwaysIfNotRemoved)
		{
			return Profile.canDisplayStaticAds();
		}

		return Profile.canDisplayStaticAds() &&
			Profile.getCupsWon() >= DefinesRemote.nAdsExplainedCupsBeforeFirstScreen &&
			Time.time >= fTimeNoAdsUntil &&
			Time.time - fTimeLastShown >= DefinesRemote.getDuration_AdsExplainedBetweenScreen() &&
			GameManager.pThis.getTimeSinceStartApplication() >= DefinesRemote.getDuration_sKeyAdsExplainedBeforeAdsExplained();
	}

	public bool decideIfShowInterstitialAd()
	{
		if (!Profile.canDisplayStaticAds() ||
			Profile.getAdsExplainedShown() == 0 ||
			Time.time < fTimeNoAdsUntil ||
			Time.time - fTimeLastInterstitial < DefinesRemote.getDuration_sKeyAdsExplainedBetweenAds())
		{
			return false;
		}

		fTimeLastInterstitial = Time.time;
		return true;
	}

	public override void updateUI()
	{
		watchTitle.text = Strings.getAdsExplainedWatchTitle();
		watchPrice.text = Strings.sWatchPrice;
		buyTitle.text = Strings.sRemoveAdsForever;
		buyPrice.text = Profile.mItemNoAds.getPriceFormatted();
		info.text = Strings.sAdsInfoBottom;
	}

	/// <summary>
	/// Showing counts in the profile and is marked in progress until a button ends it, so a run
	/// cut short is reported at the next start (GameManager).
	/// </summary>
	public override void show(bool show_)
	{
		if (show_)
		{
			bBuyPressed = false;
			fTimeLastShown = Time.time;

			Profile.incAdsExplainedShown();
			Profile.bAdsExplainedInProgress = true;
			Profile.save();
		}

		base.show(show_);
	}

	void finish(bool watched_, bool closed_)
	{
		Profile.bAdsExplainedInProgress = false;
		Profile.save();

		PluginFuse.event_AdsExplained(Profile.getAdsExplainedShown(), watched_, bBuyPressed, closed_, false);

		UIManager.pThis.finishedShowOffersBeforeGameplay();
	}

	public void onClickWatch()
	{
		if (KitAnimationTransitions.isAnimating())
		{
			return;
		}

		SoundManager.onButton1();

		if (!DebugInfo.bFakeRewardedAdsExplained && !PluginFuse.showAd_Interstitial())
		{
			UIManager.pThis.moduleConfirm.showConfirm(Strings.sWatchNotAvailable, 0, false, null, null, Strings.sOk, string.Empty);
			return;
		}

		fTimeNoAdsUntil = Time.time + DefinesRemote.getDuration_AdsExplainedWithoutAds();
		finish(true, false);
	}

	public void onClickBuy()
	{
		if (KitAnimationTransitions.isAnimating())
		{
			return;
		}

		SoundManager.onButton3();

		bBuyPressed = true;
		ShopManager.buyAttempt(Profile.mItemNoAds);
	}

	public void onClickClose()
	{
		if (KitAnimationTransitions.isAnimating())
		{
			return;
		}

		SoundManager.onButton1();

		finish(false, true);
	}
}
