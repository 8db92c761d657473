/*
 * Shows the store-purchase log text held in KitDebugInfo.sIAPLog, lets the user clear it, and can
 * request iOS product data, which adds more log entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDebugIAP : UIBaseModule {

	public Text log;

	public override void updateUI() {
		// The label may be unassigned, so the refresh does nothing in that case.
		if (log == null) {
			return;
		}
		log.text = KitDebugInfo.sIAPLog;
		base.updateUI();
	}

	// Buttons

	public void onClickClose() {
		if (KitAnimationTransitions.isAnimating()) {
			return;
		}
		base.show(false);
	}

	public void onClickClear() {
		if (KitAnimationTransitions.isAnimating()) {
			return;
		}
		// Clears the stored log as well as the label, so the next updateUI does not bring the old
		// text back.
		KitDebugInfo.sIAPLog = string.Empty;
		if (log != null) {
			log.text = string.Empty;
		}
	}

	public void onClickRequest() {
		if (KitAnimationTransitions.isAnimating()) {
			return;
		}
		PluginIAP.requestProductData_iOS();
	}
}
