/*
 * Shows a popup with one or two reward rows, each with a message and either a coin amount with a
 * coin icon or a fallback text, and runs a callback when OK is pressed. initialize() styles the
 * texts once. showReward() fills both rows, picks the one-row or two-row layout and shows the
 * module. onClickYes() hides it and then invokes the stored callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIReward : UIBaseModule {

	public Text         textRewardMessage1;
	public Text         textRewardCoin1;
	public Text         textRewardNoCoin1;

	public Text         textRewardMessage2;
	public Text         textRewardCoin2;
	public Text         textRewardNoCoin2;

	public RectTransform anchorOneReward;
	public RectTransform anchorTwoRewards1;
	public RectTransform anchorTwoRewards2;
	public RectTransform containerReward1;
	public RectTransform containerReward2;
	public RectTransform containerToScale;

	public Text         textTitle;
	public Text         textYes;
	public Image        coin1;
	public Image        coin2;

	private Delegate_void_void mDelegateYes;

	public override void initialize() {

		KitUtil.enhance( textRewardMessage1.gameObject,  false, true, false, UIManager.pThis.mColorText1, true, 1.5f );
		KitUtil.enhance( textRewardCoin1   .gameObject,  false, true, false, UIManager.pThis.mColorText2, true, 1.5f );
		KitUtil.enhance( textRewardNoCoin1 .gameObject , false, true, false, UIManager.pThis.mColorText2, true, 1.5f );

		KitUtil.enhance( textRewardMessage2.gameObject,  false, true, false, UIManager.pThis.mColorText1, true, 1.5f );
		KitUtil.enhance( textRewardCoin2   .gameObject,  false, true, false, UIManager.pThis.mColorText2, true, 1.5f );
		KitUtil.enhance( textRewardNoCoin2 .gameObject , false, true, false, UIManager.pThis.mColorText2, true, 1.5f );

		KitUtil.enhance( textTitle   .gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1.0f );
		KitUtil.enhance( textYes     .gameObject, false, true, false, UIManager.pThis.mColorText1, true, 1.5f );
	}

	public void showReward(
							string               message1_,
							int                  coins1_,
							string               no_coins1_,
							string               message2_,
							int                  coins2_,
							string               no_coins2_,
							Delegate_void_void   delegate_ok_
						) {

		textTitle.text = Strings.sReward;

		textYes.text = Strings.sOk;

		textRewardMessage1.text = message1_;
		// A positive amount shows the signed, formatted amount and the coin icon. Zero or a
		// negative amount hides both and shows no_coins1_ instead.
		if( coins1_ > 0 ) {

			textRewardCoin1.text = KitUtil.getNumberFormattedPlus( coins1_ );
			coin1.enabled = true;
			textRewardCoin1  .gameObject.SetActive( true );
			textRewardNoCoin1.gameObject.SetActive( false );
		}
		else {
			textRewardNoCoin1.text = no_coins1_;
			coin1.enabled = false;
			textRewardCoin1  .gameObject.SetActive( false );
			textRewardNoCoin1.gameObject.SetActive( true );
		}

		textRewardMessage2.text = message2_;
		// Same rule as the first row, applied to coins2_ and no_coins2_.
		if( coins2_ > 0 ) {

			textRewardCoin2.text = KitUtil.getNumberFormattedPlus( coins2_ );
			coin2.enabled = true;
			textRewardCoin2  .gameObject.SetActive( true );
			textRewardNoCoin2.gameObject.SetActive( false );
		}
		else {
			textRewardNoCoin2.text = no_coins2_;
			coin2.enabled = false;
			textRewardCoin2  .gameObject.SetActive( false );
			textRewardNoCoin2.gameObject.SetActive( true );
		}

		// The layout depends only on whether message2_ is empty, not on coins2_. One row sits at
		// the single anchor at full scale. Two rows move to their own anchors, and the whole block
		// shrinks to 90% so both fit.
		if( string.IsNullOrEmpty( message2_ ) ) {

			containerReward1.gameObject.SetActive( true );
			containerReward2.gameObject.SetActive( false );

			containerReward1.localPosition = anchorOneReward.localPosition;

			containerToScale.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		}
		else {
			containerReward1.gameObject.SetActive( true );
			containerReward2.gameObject.SetActive( true );

			containerReward1.localPosition = anchorTwoRewards1.localPosition;
			containerReward2.localPosition = anchorTwoRewards2.localPosition;

			containerToScale.localScale = new Vector3( 0.9f, 0.9f, 1.0f );
		}

		// Kept until onClickYes. Each call replaces the earlier callback, and null is allowed.
		mDelegateYes = delegate_ok_;

		show( true );
	}

	public void onClickYes() {

		// Hides first, so the callback runs with the popup already closed.
		show( false );

		if( mDelegateYes != null ) {
			mDelegateYes();
		}
	}
}
