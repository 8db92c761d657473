using UnityEngine.UI;

/// <summary>
/// The main screen's achievements button, with the count completed. It shows only when game
/// services were started (over the age limit); otherwise UIManager puts the more button in its
/// place.
/// </summary>
public class UIAchievements : UIBaseModule
{
	public Text title;
	public Text count;

	public override void initialize()
	{
		KitUtil.enhance(title.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(count.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1f);
	}

	/// <summary>
	/// Once startup is done (the age answer known, the profile loaded) the count is right.
	/// </summary>
	public void onAllInitialized()
	{
		updateUI();
	}

	public override void updateUI()
	{
		title.text = Strings.sAchievements;
		count.text = AchievementsManager.getNumAchievementsCompleted(AchievementsManager.mAllNoChallenges) + "/" + AchievementsManager.mAllNoChallenges.Length;
	}

	public override void show(bool show_)
	{
		base.show(show_ && PluginGameServices.isInitialized());
	}

	public void onClick()
	{
		if (KitAnimationTransitions.isAnimating())
		{
			return;
		}

		UIManager.pThis.showAchievements();

		SoundManager.onButton1();
	}
}
