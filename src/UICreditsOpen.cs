/*
 * Credits screen. initialize styles the text fields once, and updateUI fills them from Strings and
 * a fixed build label on each show. The details button asks for confirmation through the shared
 * confirm pop-up before opening a web page.
 */
using UnityEngine;
using UnityEngine.UI;

// ------------------------------------------------------
public class UICreditsOpen : UIBaseModule
{
	// ---
	public Text info;
	public Text infoBuild;
	public Text credits11;
	public Text credits12;
	public Text credits21;
	public Text credits22;
	public Text attribution;
	public Text details;

	// ---
	public override void initialize()
	{
		KitUtil.enhance( info.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText1,
						 true, 1f );

		// ---
		KitUtil.enhance( credits11.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText2, true, 1f );

		KitUtil.enhance( credits21.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText2, true, 1f );

		// ---
		KitUtil.enhance( credits12.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText5, true, 1f );
		
		KitUtil.enhance( credits22.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText5, true, 1f );
		
		KitUtil.enhance( attribution.gameObject,
						 false, true, true,
						 UIManager.pThis.mColorText1, true, 1f );

		KitUtil.enhance( details.gameObject,
						 false, false, false,
						 UIManager.pThis.mColorText4, true, 1f );
	}

	// ---
	public override void updateUI()
	{
		info.text = Strings.sCreditsInfo;
		attribution.text = Strings.sAttribution;
		details.text = Strings.sDetails;
		infoBuild.text = Defines.sCurrentBuildInfo;
	}

	// ---
	public void onClickDetails()
	{
		// Ignored while a transition animates, so neither the sound nor the pop-up happens.
		if (KitAnimationTransitions.isAnimating())
		{
			return;
		}

		SoundManager.onButton1();
		
		// Passing null for the No callback means declining only closes the pop-up. The page opens
		// only through onConfirmOpenDetails.
		UIManager.pThis.moduleConfirm.
			showConfirm( Strings.sOpenBrowser,
						 0, false,
						 onConfirmOpenDetails, null,
						 Strings.sYes, Strings.sNo );
	}
	
	// ---
	public void onConfirmOpenDetails()
	{
		// Runs as the pop-up's Yes callback. The pop-up then closes on its own shortly after the
		// click.
		KitUtil.openURL("http://elvimex.com/vertigo_racing/credits");
	}
}
