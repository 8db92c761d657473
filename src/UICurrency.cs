/*
 * Coin counter shown on menu screens. It displays the profile's coin total, shows a sale badge
 * while any coin-pack sale runs, and opens the shop when clicked. onUpdateCoins changes only the
 * number, without a full refresh.
 */
using UnityEngine;
using UnityEngine.UI;

// ------------------------------------------------------
public class UICurrency : UIBaseModule
{
	// ---
	public RectTransform toScale;
	public Text amount;
	public Text sale;
	public RectTransform saleContainer;

	// ---
	public override void initialize()
	{
		KitUtil.enhance( amount.gameObject,
						 false, true, false,
						 UIManager.pThis.mColorText2, true, 1f );

		KitUtil.enhance( sale.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText2, true, 1f );
	}
	
	// ---
	public override void updateUI()
	{
		onUpdateCoins( Profile.getCoins() );

		if ( Timers.isCoinPackSaleInProgress() )
		{
			saleContainer.gameObject.SetActive(true);

			sale.text = Strings.sSale + "!";
		}
		else
		{
			saleContainer.gameObject.SetActive(false);
		}
	}

	// ---
	public void onUpdateCoins( int coins_ )
	{
		amount.text = KitUtil.getNumberFormatted(coins_);
	}

	// ---
	public void onClickBuy()
	{
		if (KitAnimationTransitions.isAnimating())
		{
			return;
		}

		SoundManager.onButton3();
		
		PluginFlurry.Info.onIAPOpened();

		// Opens the shop with a shortfall of 0 and NeedReason.None, so its header shows the plain
		// balance rather than the "you need" lines.
		UIManager.pThis.showScreenCurrencyOpen( 0,
											    UICurrencyOpen.NeedReason.None,
											    true );

		PluginFlurry.logIAPButtonConversion();
	}

	// ---
	public void show( bool show_, bool scale_by_device_, bool animate_scale_by_device_ )
	{
		if (show_)
		{
			// The scale is 1 unless device scaling is asked for. Only the showing path touches
			// scale; hiding keeps the current one.
			float s = 1f;

			if ( scale_by_device_ )
			{
				s = UIDefines.fScaleCurrencyButton;
			}

			KitUtil.animateScale( toScale.gameObject, s,
								  KitAnimationTransitions.fAnimDuration, animate_scale_by_device_ );
		}

		base.show( show_ );
	}
}
