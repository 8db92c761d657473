/// <summary>
/// Opens the settings screen on a button press, ignored while a transition animates.
/// </summary>
public class UISettings : UIBaseModule {

	public void onClick() {

		if( KitAnimationTransitions.isAnimating() ) return;

		UIManager.pThis.showScreenSettings();

		SoundManager.onButton1();
	}
}
