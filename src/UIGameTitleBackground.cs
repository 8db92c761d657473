/*
 * Shows the title background, resetting toActivate to unit scale and scaling toScale to
 * fScaleGameTitle1 times scale_, for example 0.72 * 0.8 = 0.576 on iPad.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameTitleBackground : UIBaseModule {

	public RectTransform toScale;
	public RectTransform toActivate;

	public void show(bool show_, float scale_) {
		if (show_) {
			toActivate.localScale = new Vector3(1,1,1);
			toScale.localScale = new Vector3(UIDefines.fScaleGameTitle1*scale_,UIDefines.fScaleGameTitle1*scale_,1);
		}
		base.show(show_);
	}
}
