/*
 * Sends a tap on the garage drag area to the game camera's drag-down handler, and ignores it while
 * a transition animates.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDraggable : UIBaseModule {

	// Buttons

	public void onClick() {
		if (KitAnimationTransitions.isAnimating()) {
			return;
		}
		GameCamera.pThis.onGarageDragDown();
	}
}
