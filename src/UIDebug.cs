/*
 * Developer debug menu that flips static DebugInfo flags and plugin states. Each handler ignores
 * clicks while a screen transition animates, changes one setting, and then calls updateUI so the
 * labels show the new value. Other handlers delete the profile, reset iOS achievements, clear the
 * cloud save, or open the store-purchase log screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDebug : UIBaseModule {

	public Text textButtonReset;
	public Text textButtonConsumption;
	public Text textLabel;
	public Text textCupLocking;
	public Text textFPS;
	public Text textResetAchievements;
	public Text textClearCloud;
	public Text textIapLog;

	public override void initialize() {
		KitUtil.enhance(textButtonReset.gameObject,false,true,true,UIManager.pThis.mColorText1,true,1f);
		KitUtil.enhance(textButtonConsumption.gameObject,false,true,true,UIManager.pThis.mColorText1,true,1f);
		KitUtil.enhance(textLabel.gameObject,false,true,true,UIManager.pThis.mColorText1,true,1f);
		KitUtil.enhance(textCupLocking.gameObject,false,true,true,UIManager.pThis.mColorText1,true,1f);
		KitUtil.enhance(textFPS.gameObject,false,true,true,UIManager.pThis.mColorText1,true,1f);
		KitUtil.enhance(textResetAchievements.gameObject,false,true,true,UIManager.pThis.mColorText1,true,1f);
		KitUtil.enhance(textClearCloud.gameObject,false,true,true,UIManager.pThis.mColorText1,true,1f);
		KitUtil.enhance(textIapLog.gameObject,false,true,true,UIManager.pThis.mColorText1,true,1f);
	}

	public override void updateUI() {
		// Reads Off only when the forced consumption is exactly 0; any other value reads On.
		textButtonConsumption.text = "Fuel consumption: " + (DebugInfo.fForceFuelConsumption == 0 ? "Off" : "On");
		// The flag turns locking off, so the label reads On while the flag is false.
		textCupLocking.text = "Cars and levels locked by cups: " + (DebugInfo.bNoCupLocking ? "Off" : "On");
		textButtonReset.text = "Reset game";
		textLabel.text = "Debug Menu";
		textFPS.text = "Show FPS: " + (DebugInfo.bShowFPS ? "On" : "Off");
	}

	public override void show(bool show_) {
		base.show(show_);
	}

	// Buttons

	public void onClickReset() {
		if (KitAnimationTransitions.isAnimating()) {
			return;
		}
		// Deletes the saved profile and then quits; the label text only stays visible where the
		// quit call has no effect, such as in the editor.
		Storage.deleteProfile();
		textLabel.text = "Reset done, please restart the game";
		Application.Quit();
	}

	public void onClickConsumption() {
		if (KitAnimationTransitions.isAnimating()) {
			return;
		}
		// Toggles between 0 and 1; any non-zero value, not only 1, switches back to 0.
		if (DebugInfo.fForceFuelConsumption == 0) {
			DebugInfo.fForceFuelConsumption = 1;
		} else {
			DebugInfo.fForceFuelConsumption = 0;
		}
		updateUI();
	}

	public void onClickVintage() {
		if (KitAnimationTransitions.isAnimating()) {
			return;
		}
		PluginAmplifyColor.enableEffect(!PluginAmplifyColor.isEnabledEffect());
		updateUI();
	}

	public void onClickCupLocking() {
		if (KitAnimationTransitions.isAnimating()) {
			return;
		}
		DebugInfo.bNoCupLocking = !DebugInfo.bNoCupLocking;
		updateUI();
	}

	public void onClickFPS() {
		if (KitAnimationTransitions.isAnimating()) {
			return;
		}
		DebugInfo.bShowFPS = !DebugInfo.bShowFPS;
		// The manager is told about the change so the FPS display follows the new flag value.
		UIManager.pThis.debug_updateShowFPS();
		updateUI();
	}

	public void onClickResetAchievements() {
		if (KitAnimationTransitions.isAnimating()) {
			return;
		}
		PluginGameServices.resetAchievements_iOS();
	}

	public void onClickClearCloud() {
		if (KitAnimationTransitions.isAnimating()) {
			return;
		}
		PluginCloudSave.debug_clearCloudSave();
	}

	public void onClickIAPLog() {
		if (KitAnimationTransitions.isAnimating()) {
			return;
		}
		// Opens the purchase log module on its own; this menu is not hidden.
		UIManager.pThis.moduleDebugIAP.show(true);
	}
}
