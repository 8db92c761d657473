/*
 * Shows one pop-up with a message, an optional coin amount and one or two buttons, and merges
 * consecutive one-button messages into one. The state is static, so it is shared by every
 * instance. While a one-button message is open, a further one-button message is appended below it
 * with its line breaks flattened. A click runs the button's callback and requests a close; Update
 * hides the pop-up and clears the merged state about 0.12 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

// ------------------------------------------------------
public class UIConfirm : UIBaseModule
{
	// ---
	public RectTransform anchorButtonLeft;
	public RectTransform anchorButtonRight;
	public RectTransform anchorButtonCenter;
	
	// ---
	public Transform buttonYes;
	public Transform buttonNo;

	// ---

	public Text textMessageAlone;
	public Text textMessageWithCoins;
	public Text textCoins;
	public Text textYes;
	public Text textNo;

	// ---
	private static string sLastMessage;
	private static bool bLastMessageWasConfirm;
	private static int nExtraMessages;
	private Delegate_void_void mDelegateYes;
	private Delegate_void_void mDelegateNo;
	
	// ---
	private static float fTimeRequestClose;
	public static bool bShowing;

	// Sizes passed as showConfirm's coins_: not positive, so the message shows alone.
	public static class eConfirmMessageSize { public const int SINGLE_LINE = -1; }

	// ---
	private void requestClose()
	{
		// Keeps only the first click time, so a second click before the close is processed does
		// not push the close back.
		if ( fTimeRequestClose > 0f )
		{
			return;
		}

		fTimeRequestClose = Time.time;
	}

	// ---
	public override void initialize()
	{
		KitUtil.enhance( textMessageWithCoins.gameObject,
						 false, true, false,
						 UIManager.pThis.mColorText1, true, 1.5f );

		KitUtil.enhance( textMessageAlone.gameObject,
						 false, true, false,
						 UIManager.pThis.mColorText1, true, 1.5f );

		KitUtil.enhance( textCoins.gameObject,
						 false, true, false,
						 UIManager.pThis.mColorText2, true, 1.5f );

		KitUtil.enhance( textYes.gameObject,
						 false, true, false,
						 UIManager.pThis.mColorText1, true, 1.5f );

		KitUtil.enhance( textNo.gameObject,
						 false, true, false,
						 UIManager.pThis.mColorText1, true, 1.5f );

		// ---
		sLastMessage = string.Empty;
		bLastMessageWasConfirm = false;
		fTimeRequestClose = 0f;
		nExtraMessages = 0;
		bShowing = false;
	}

	// ---
	public void showConfirm( string message_, int coins_, bool plus_coins_,
							 Delegate_void_void delegate_yes_or_ok_, Delegate_void_void delegate_no_,
							 string button_yes_or_ok_, string button_no_ )
	{
		// ---
		if ( string.IsNullOrEmpty( message_ ) )
		{
			return;
		}
		
		// ---
		bool bOkOnly = ( ! string.IsNullOrEmpty( button_yes_or_ok_ ) &&
									   string.IsNullOrEmpty( button_no_ ) );

		// Merging needs a previous message still marked as one-button and a new one-button
		// request. Otherwise the new message replaces the old one and the extra count goes back to
		// zero.
		if ( ! string.IsNullOrEmpty( sLastMessage ) &&
			 bLastMessageWasConfirm && bOkOnly )
		{
			sLastMessage += "\n\n" + message_;
			nExtraMessages++;

			if (nExtraMessages > 0)
			{
				// The "[x]" placeholder protects paragraph breaks while a single break after "!"
				// becomes a space. For example, "Won!\nGreat\n\nBonus" becomes "Won!
				// Great\n\nBonus".
				sLastMessage = sLastMessage.Replace( "\n\n", "[x]" );
				sLastMessage = sLastMessage.Replace( "!\n", "! " );
				sLastMessage = sLastMessage.Replace( "[x]", "\n\n" );
			}
			
			if (nExtraMessages > 1)
			{
				// From the third merged message on, every remaining single break becomes a space,
				// so each message reads as one paragraph.
				sLastMessage = sLastMessage.Replace( "\n\n", "[x]" );
				sLastMessage = sLastMessage.Replace( "\n", " " );
				sLastMessage = sLastMessage.Replace( "[x]", "\n\n" );
			}
		}
		else
		{
			sLastMessage = message_;
			nExtraMessages = 0;
		}

		bLastMessageWasConfirm = ( ! string.IsNullOrEmpty( button_yes_or_ok_ ) &&
				 				   string.IsNullOrEmpty( button_no_ ) );

		textYes.text = button_yes_or_ok_;
		textNo.text = button_no_;

		// A positive coin amount switches to the layout with the coin label. Zero or less uses the
		// message-only text.
		if ( coins_ > 0 )
		{
			textCoins.text = plus_coins_ ? KitUtil.getNumberFormattedPlus( coins_ ) :
										   KitUtil.getNumberFormatted( coins_ );
			textCoins.gameObject.SetActive(true);
			textMessageWithCoins.enabled = true;
			textMessageWithCoins.text = sLastMessage;

			textMessageAlone.enabled = false;
			textMessageAlone.text = string.Empty;
		}
		else
		{
			textCoins.gameObject.SetActive(false);
			textMessageWithCoins.enabled = false;
			textMessageWithCoins.text = string.Empty;

			textMessageAlone.enabled = true;
			textMessageAlone.text = sLastMessage;
		}

		// A merged message keeps the OK actions of the messages before it.
		mDelegateYes = ( nExtraMessages > 0 ) ? mDelegateYes + delegate_yes_or_ok_ : delegate_yes_or_ok_;
		mDelegateNo = delegate_no_;

		// A No label shows both buttons at the side anchors. An empty or null one centres Yes on its
		// own.
		if ( ! string.IsNullOrEmpty( button_no_ ) )
		{
			buttonYes.localPosition = anchorButtonLeft.localPosition;
			buttonYes.gameObject.SetActive(true);

			buttonNo.localPosition = anchorButtonRight.localPosition;
			buttonNo.gameObject.SetActive(true);
		}
		else
		{
			buttonYes.localPosition = anchorButtonCenter.localPosition;
			buttonYes.gameObject.SetActive(true);

			buttonNo.gameObject.SetActive(false);
		}


		// ---
		fTimeRequestClose = 0f;
		bShowing = true;

		base.show( true );
	}
	
	// ---
	public void onClickYes()
	{
		requestClose();
		
		if ( mDelegateYes != null )
		{
			mDelegateYes();
		}
	}
	
	// ---
	public void onClickNo()
	{
		requestClose();

		if ( mDelegateNo != null )
		{
			mDelegateNo();
		}
	}

	// ---
	public void Update () 
	{
		// Example: a click at 10.00 s hides the pop-up on the first frame after 10.12 s, unless
		// showConfirm ran in between.
		if ( fTimeRequestClose > 0f && ( Time.time - fTimeRequestClose ) > 0.12f )
		{
			sLastMessage = string.Empty;
			fTimeRequestClose = 0f;
			bLastMessageWasConfirm = false;
			nExtraMessages = 0;
			bShowing = false;

			base.show( false );
		}
	}
}
