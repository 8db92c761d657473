using UnityEngine.UI;

/// <summary>
/// The "more" screen: the studio's other free game; its button opens the game's store page.
/// </summary>
public class UIMoreOpen : UIBaseModule
{
	public Text title;

	public override void initialize()
	{
		KitUtil.enhance(title.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1f);
	}

	public override void updateUI()
	{
		title.text = Strings.sMoreTitle;
	}

	public void onClick()
	{
		if (KitAnimationTransitions.isAnimating())
		{
			return;
		}

		SoundManager.onButton1();

		KitUtil.openURL(Defines.sURLAbyssAttackStore);
	}
}
