/*
 * Title banner that is scaled once at initialize by the device value fScaleGameTitle1. On each
 * refresh it shows the end-of-progress subtitle, highlighted and enhanced, only when every cup is
 * won and the progress module reports no blocked cup. Otherwise it shows the plain mid-progress
 * subtitle.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameTitle1 : UIBaseModule {

	public RectTransform toScale;
	public RectTransform toActivate;

	public Text subtitle;

	public override void initialize() {
		KitUtil.enhance(subtitle.gameObject,false,true,true,UIManager.pThis.mColorText7,true,0.7f);
		toScale.localScale = new Vector3(UIDefines.fScaleGameTitle1,UIDefines.fScaleGameTitle1,1);
	}

	public override void updateUI() {
		if (Profile.getCupsWon() == Profile.getCupsTotal() && UIManager.pThis.moduleProgress.noCupBlocked()) {
			subtitle.text = Strings.sProgressEnd;
			subtitle.color = UIManager.pThis.mColorText7;
			KitUtil.enableEnhancements(subtitle.gameObject,true);
		} else {
			subtitle.text = Strings.sProgressMid;
			subtitle.color = UIManager.pThis.mColorText4;
			KitUtil.enableEnhancements(subtitle.gameObject,false);
		}
		base.updateUI();
	}

	public override void show(bool show_) {
		if (show_) {
			// toActivate is reset to unit scale each time the banner is shown, so it always
			// appears at full size.
			toActivate.localScale = new Vector3(1,1,1);
		}
		base.show(show_);
	}
}
