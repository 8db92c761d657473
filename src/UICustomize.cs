/*
 * Customize button: calls reset on the customize module, then opens its screen, fires the event
 * and plays the click sound. It does none of this during a transition.
 */
using UnityEngine;
using UnityEngine.UI;

// ------------------------------------------------------
public class UICustomize : UIBaseModule
{
	// ---
	public void onClick()
	{
		if (KitAnimationTransitions.isAnimating())
		{
			return;
		}

		UIManager.pThis.moduleCustomizeOpen.reset();
		UIManager.pThis.showScreenCustomize();

		PluginFlurry.Info.onCustomizeShow();

		SoundManager.onButton1();
	}
}
