using UnityEngine.UI;

/// <summary>
/// The main screen's "more" button: opens the screen showing the studio's other game; back returns
/// to the main screen.
/// </summary>
public class UIMore : UIBaseModule
{
	public Text title;

	public override void initialize()
	{
		KitUtil.enhance(title.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1f);
	}

	public override void updateUI()
	{
		title.text = Strings.sGames;
	}

	public void onClick()
	{
		if (KitAnimationTransitions.isAnimating())
		{
			return;
		}

		UIManager.pThis.showScreenMore(new Delegate_void_void(UIManager.pThis.showScreenMain));

		SoundManager.onButton1();
	}
}
