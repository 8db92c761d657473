/*
 * Shows the second title banner, scaling it to fScaleGameTitle2 times the caller's scale_; hiding
 * leaves the last scale in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameTitle2 : UIBaseModule {

	public RectTransform toScale;

	public void show(bool show_, float scale_) {
		if (show_) {
			toScale.localScale = new Vector3(UIDefines.fScaleGameTitle2*scale_,UIDefines.fScaleGameTitle2*scale_,1);
		}
		base.show(show_);
	}
}
