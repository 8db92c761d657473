/*
 * Drives one coin-pack tile in the shop, chosen by an index into Profile.mItemCoinPack given to
 * initialize. initialize styles the texts once. updateUI chooses between the plain amount and a
 * sale layout with the old and boosted amounts and a tilted badge. onClick starts a purchase of
 * that pack. During a sale the tile hands its timer text to the shop screen, which rewrites it on
 * every fixed update.
 */
using UnityEngine;
using UnityEngine.UI;

// ------------------------------------------------------
public class UICoinPack : MonoBehaviour
{
	// ---
	private const float fRotationSaleContainer = 7f;

	// ---
	public Text prefix;
	public Text amountNoSale;
	public Text amountSaleOld;
	public Text amountSaleNew;
	public Text price;
	public Text saleText1;
	public Text saleText2;
	public Text saleTimer;

	// ---
	public RectTransform saleContainer;
	public RectTransform anchorSaleContainerLeft;
	public RectTransform anchorSaleContainerRight;
	public RectTransform containerToScale;
	public Image background;

	// ---
	private int nItemCoinPackIndex;

	// ---
	public void initialize( int index_ )
	{
		// ---
		nItemCoinPackIndex = index_;

		// ---
		KitUtil.enhance( amountNoSale.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText2, true, 1.1f );
		
		KitUtil.enhance( amountSaleOld.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText2*0.95f, true, 1.1f );

		KitUtil.enhance( amountSaleNew.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText2, true, 1.1f );
		
		KitUtil.enhance( price.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText1, true, 0.8f );
		
		KitUtil.enhance( prefix.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText1, true, 0.8f );

		KitUtil.enhance( saleText1.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText2, true, 1.1f );
		
		KitUtil.enhance( saleText2.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText2, true, 1.1f );

		KitUtil.enhance( saleTimer.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText9, true, 2.2f );

		// ---
		background.color = UIManager.pThis.imagesTint;
	}

	// ---
	public void updateUI()
	{
		ShopItem item = Profile.mItemCoinPack[ nItemCoinPackIndex ];
		
		// ---
		if ( Timers.isCoinPackSaleInProgress( item ) )
		{
			amountNoSale.gameObject.SetActive( false );

			amountSaleOld.gameObject.SetActive( true );
			amountSaleNew.gameObject.SetActive( true );
			saleContainer.gameObject.SetActive( true );
			
			saleText1.text = Strings.sSale;
			saleText2.text = "+" + Profile.nCurrentCoinPackSalePercentExtra + "%";
			amountSaleOld.text = KitUtil.getNumberFormatted(item.getCurrencyAmount());
			amountSaleNew.text = KitUtil.getNumberFormattedPlus( Profile.getCurrencyAmountOnSale( item ) );

			saleContainer.localRotation = Quaternion.identity;
			// Even indices put the sale badge on the left, tilted +7 degrees; odd ones go on the
			// right, tilted -7. For example, pack 3 uses the right anchor. Resetting the rotation
			// first stops repeated refreshes from adding up the tilt.
			if ( nItemCoinPackIndex % 2 == 0 )
			{
				saleContainer.localPosition = anchorSaleContainerLeft.localPosition;
				saleContainer.Rotate( 0f, 0f, fRotationSaleContainer );
			}
			else
			{
				saleContainer.localPosition = anchorSaleContainerRight.localPosition;
				saleContainer.Rotate( 0f, 0f, -fRotationSaleContainer );
			}

			// The shop screen holds a single timer reference, so each tile on sale replaces the
			// previous tile's registration.
			UIManager.pThis.moduleCurrencyOpen.setTimerSale( saleTimer );
		}
		else
		{
			amountNoSale.gameObject.SetActive( true );

			amountSaleOld.gameObject.SetActive( false );
			amountSaleNew.gameObject.SetActive( false );
			saleContainer.gameObject.SetActive( false );
			
			amountNoSale.text = KitUtil.getNumberFormattedPlus(item.getCurrencyAmount());
		}

		// ---
		prefix.text = Strings.sGet;
		price.text = item.getPriceFormatted();
	}

	// ---
	public void onClick()
	{
		// Clicks during a transition animation are dropped before the event call and the purchase
		// attempt.
		if (KitAnimationTransitions.isAnimating())
		{
			return;
		}

		PluginFlurry.Info.onIAPButtonClicked();
		
		ShopManager.buyAttempt( Profile.mItemCoinPack[ nItemCoinPackIndex ] );
	}
}
