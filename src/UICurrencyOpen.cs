/*
 * Runs the shop screen: six coin-pack tiles, the double-coins and ad-removal purchases, a
 * starter-pack button, and a header showing either the balance or how many coins are missing. show
 * stores the shortfall and its reason before the base class calls updateUI, which rebuilds every
 * part from the profile. initialize ties the tiles to pack indices 0 to 5 and applies the
 * device-dependent scaling once. FixedUpdate keeps the starter-pack timer and at most one sale
 * timer ticking.
 */
using UnityEngine;
using UnityEngine.UI;

// ------------------------------------------------------
public class UICurrencyOpen : UIBaseModule
{
	// ---
	public enum NeedReason
	{
		Car,
		Level,
		Upgrade,
		CarCustomize,
		None
	};

	// ---
	public Text doubleCoinsTitle;
	public Text doubleCoinsDescription;
	public Text doubleCoinsPrice;
	
	public Text noAdsTitle;
	public Text noAdsDescription;
	public Text noAdsPrice;

	// ---
	public Text youHave;
	public Text neededMessage1;
	public Text neededMessage2;
	public Text neededAmount;

	// ---
	public Text starterPack;
	public Text timerPack;

	// ---
	public Image neededCoin;
	public Text coins;
	public Text info;

	// ---
	public Image doubleCoinsBackground;
	public Image noAdsBackground;

	// ---
	public Button doubleCoinsButton;
	public Button noAdsButton;

	public UICoinPack pack0;
	public UICoinPack pack1;
	public UICoinPack pack2;
	public UICoinPack pack3;
	public UICoinPack pack4;
	public UICoinPack pack5;

	public GameObject starterPackButton;

	public RectTransform containerToSize;
	public RectTransform containerToScaleNoAds;
	public RectTransform containerToScaleDoubleCoins;
	public RectTransform containerToScalePack;
	public RectTransform containerCoinsToMove;

	// ---
	private int nNeeded;
	private NeedReason mNeedReason;
	/// <summary>
	/// The sale timer text of the last tile refreshed during a sale. It is null when no tile is on
	/// sale, which stops FixedUpdate writing to it.
	/// </summary>
	private Text timerSale;

	// ---
	public override void initialize()
	{
		// ---
		pack0.initialize( 0 );
		pack1.initialize( 1 );
		pack2.initialize( 2 );
		pack3.initialize( 3 );
		pack4.initialize( 4 );
		pack5.initialize( 5 );

		// ---
		float fSizeSubText = 0.8f;

		// ---
		KitUtil.enhance( coins.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText1, true, 1f );

		// ---
		KitUtil.enhance( doubleCoinsTitle.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText2, true, 1.1f );

		KitUtil.enhance( noAdsTitle.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText2, true, 1.1f );

		KitUtil.enhance( starterPack.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText2, true, 1.1f );

		// ---
		KitUtil.enhance( youHave.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText5, true, 1f );

		KitUtil.enhance( doubleCoinsPrice.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText1, true, fSizeSubText );

		KitUtil.enhance( noAdsPrice.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText1, true, fSizeSubText );

		KitUtil.enhance( info.gameObject,
						 false, true, false,
						 UIManager.pThis.mColorText6, true, 1.5f );

		// ---
		KitUtil.enhance( neededMessage1.gameObject,
						 false, true, true, UIManager.pThis.mColorText3, true, 1f );
	
		KitUtil.enhance( neededMessage2.gameObject,
						 false, true, true, UIManager.pThis.mColorText3, true, 1f );

		KitUtil.enhance( neededAmount.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText1, true, 1f );

		// ---
		KitUtil.enhance( doubleCoinsDescription.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText1, true, fSizeSubText );

		KitUtil.enhance( noAdsDescription.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText1, true, fSizeSubText );

		KitUtil.enhance( timerPack.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText9, true, 1.1f );

		// ---
		nNeeded = 0;
		mNeedReason = NeedReason.None;
		timerSale = null;

		scaleItemsByDevice();
	}

	// ---
	private void scaleItemsByDevice()
	{
		int nSizeSubText;
		float f;
		int nWidthToSet;
		float fXPositionCoins;

		// The first matching ratio check wins. A device that matches none gets the smallest
		// values: scale 0.86, font size 33, width 843, and the coins moved 40 to the left.
		if ( Device.isRatio1_iPhone5() )
		{
			nSizeSubText = 38;
			f = 1f;
			nWidthToSet = 1017;
			fXPositionCoins = 0f;
		}
		else if (Device.isRatio2_GS2())
		{
			nSizeSubText = 38;
			f = 1f;
			nWidthToSet = 1001;
			fXPositionCoins = 0f;
		}
		else if (Device.isRatio3_iPhone4())
		{
			nSizeSubText = 38;
			f = 0.97f;
			nWidthToSet = 948;
			fXPositionCoins = -30f;
		}
		else
		{
			nSizeSubText = 33;
			f = 0.86f;
			nWidthToSet = 843;
			fXPositionCoins = -40f;
		}
		

		// ---
		Vector3 v = new Vector3( f, f, 1f );
		pack0.containerToScale.localScale = v;
		pack1.containerToScale.localScale = v;
		pack2.containerToScale.localScale = v;
		pack3.containerToScale.localScale = v;
		pack4.containerToScale.localScale = v;
		pack5.containerToScale.localScale = v;
		containerToScaleNoAds.localScale = v;
		containerToScaleDoubleCoins.localScale = v;
		containerToScalePack.localScale = v;
		// Adds to the current position instead of setting it, so every call moves the coin display
		// further. initialize is its only caller here.
		containerCoinsToMove.localPosition += new Vector3( fXPositionCoins, 0f, 0f );

		// ---
		neededMessage1.fontSize = nSizeSubText;
		neededMessage2.fontSize = nSizeSubText;
		neededAmount.fontSize = nSizeSubText;
		youHave.fontSize = nSizeSubText;

		// ---
		containerToSize.sizeDelta = new Vector2( nWidthToSet,
												 containerToSize.rect.height );
	}

	// ---
	private void updateUnlockableItem( Text description_,
									   Text price_,
									   Text title_,
									   Image background_,
									   Button button_,
									   bool locked_,
									   string title_str_,
									   string price_amount_,
									   string description_str_ )

	{
		title_.text = title_str_;
		description_.text = description_str_;

		// locked_ means not yet bought: the item shows its price and its button works. Once
		// bought, the price reads as purchased, the button is disabled and the background switches
		// to the off sprite.
		if (locked_)
		{
			price_.text = price_amount_;
			button_.enabled = true;
			title_.color = UIManager.pThis.mColorText2;
			description_.color = UIManager.pThis.mColorText1;
			background_.sprite = UIManager.pThis.spriteUnlockBackgroundOnDark;
		}
		else
		{
			price_.text = Strings.sPurchased;

			button_.enabled = false;
			title_.color = UIManager.pThis.mColorText1;
			description_.color = UIManager.pThis.mColorText1;
			background_.sprite = UIManager.pThis.spriteUnlockBackgroundOff;
		}
	}

	// ---
	public void updateDoubleCoins()
	{
		// Double coins counts as locked while the profile flag is off, whereas ad removal asks its
		// shop item directly.
		updateUnlockableItem( doubleCoinsDescription,
							  doubleCoinsPrice,
							  doubleCoinsTitle,
							  doubleCoinsBackground,
							  doubleCoinsButton,
							  ! Profile.isDoubleCoinsOn(),
							  Strings.s2XCoins,
							  Profile.mItemDoubleCoins.getPriceFormatted(),
							  Strings.sEarn2XCoinsForever );

		updatePackButton();
	}

	// ---
	public void updateNoAds()
	{
		updateUnlockableItem( noAdsDescription,
							  noAdsPrice,
							  noAdsTitle,
							  noAdsBackground,
							  noAdsButton,
							  Profile.mItemNoAds.isLocked(),
							  Strings.sNoAds,
							  Profile.mItemNoAds.getPriceFormatted(),
							  Strings.sRemoveAdsForever );
		
		updatePackButton();
	}

	// ---
	public void updatePackButton()
	{
		// Each call repeats the decision and, when the button shows, fires the pack-available
		// event. A full updateUI reaches this three times.
		bool b = UIManager.pThis.modulePack.decideIfShowCurrencyOpenButton();

		starterPackButton.SetActive( b );

		if (b)
		{
			PluginFlurry.Info.onIAPPackAvailable();
		}
	}

	// ---
	public override void updateUI()
	{
		// ---
		setTimerSale( null );

		// ---
		onUpdateCoins( Profile.getCoins() );

		// ---
		updateDoubleCoins();
		updateNoAds();

		// ---
		updatePackButton();

		// ---
		info.text = Strings.sIAPInfo;
		starterPack.text = Strings.sStarterPack + "!";

		// ---
		if ( nNeeded > 0 )
		{
			string p1 = string.Empty;
			string p2 = string.Empty;
			string p3 = string.Empty;

			// Fills the three header parts from the reason and the amount. In order they go to the
			// first message, the amount and the second message.
			Strings.getYouNeedInfo( ref p1, ref p2, ref p3,
									mNeedReason, nNeeded );

			neededMessage1.text = p1;
			neededAmount.text = p2;
			neededMessage2.text = p3;
				
			// Only one header variant is visible at a time: "you have" is disabled while the
			// shortfall lines and the coin icon show.
			youHave.enabled = false;

			neededMessage1.enabled = true;
			neededMessage2.enabled = true;
			neededAmount.enabled = true;
			neededCoin.enabled = true;
		}
		else
		{
			youHave.text = Strings.sYouHave;

			youHave.enabled = true;
			
			neededMessage1.enabled = false;
			neededMessage2.enabled = false;
			neededAmount.enabled = false;
			neededCoin.enabled = false;
		}

		// The sale timer was cleared at the start of this refresh. Each tile on sale now registers
		// its own timer text in turn, so the last one on sale, in order 0 to 5, keeps the ticking
		// timer.
		pack0.updateUI();
		pack1.updateUI();
		pack2.updateUI();
		pack3.updateUI();
		pack4.updateUI();
		pack5.updateUI();
	}

	// ---
	public void onUpdateCoins( int coins_ )
	{
		coins.text = KitUtil.getNumberFormatted(coins_);
	}

	// ---
	public int getLastNeed()
	{
		// Returns the value from the latest show call, including a call that hid the screen.
		return nNeeded;
	}

	// ---
	public NeedReason getLastReason()
	{
		return mNeedReason;
	}

	// ---
	public void show( bool show_,
					  int needed_, NeedReason reason_ )
	{
		// ---
		mNeedReason = reason_;
		// Stored before base.show so that the updateUI it triggers already sees the new values. A
		// hiding call overwrites them too.
		nNeeded = needed_;

		// ---
		base.show( show_ );
	}

	// ---
	public void onClickDoubleCoins()
	{
		// Like the other purchase buttons, ignored while a transition animates.
		if (KitAnimationTransitions.isAnimating())
		{
			return;
		}

		PluginFlurry.Info.onIAPButtonClicked();

		ShopManager.buyAttempt( Profile.mItemDoubleCoins );
	}

	// ---
	public void onClickNoAds()
	{
		if (KitAnimationTransitions.isAnimating())
		{
			return;
		}

		PluginFlurry.Info.onIAPButtonClicked();

		ShopManager.buyAttempt( Profile.mItemNoAds );
	}

	// ---
	public void onClickPack()
	{
		// Opens the separate pack screen rather than buying directly.
		if (KitAnimationTransitions.isAnimating())
		{
			return;
		}

		PluginFlurry.Info.onIAPPackClicked();

		// ---
		SoundManager.onButton3();

		// ---
		UIManager.pThis.showScreenPack( true );
	}

	// ---
	public void setTimerSale( Text text_ )
	{
		timerSale = text_;
	}

	// ---
	public void FixedUpdate()
	{
		// ---
		timerPack.text = Timers.getTimerStringSuperPack();

		// ---
		if ( timerSale != null )
		{
			// Writes the shared sale countdown into whichever tile text was registered last.
			timerSale.text = Timers.getTimerStringCoinPackSale();
		}
	}
}
