using UnityEngine.UI;

/// <summary>
/// The achievements screen: each achievement (challenges aside) with its progress, and a button to
/// the game services' own achievements. Opening it asks game services to sync, which calls
/// updateUIAchievements back.
/// </summary>
public class UIAchievementsOpen : UIBaseModule
{
	public Text title;
	public Text progress;
	public Text list;

	public override void initialize()
	{
		KitUtil.enhance(title.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(progress.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1f);
		KitUtil.enhance(list.gameObject, false, false, false, UIManager.pThis.mColorText1, true, 1f);
	}

	public override void updateUI()
	{
		updateUIAchievements();
	}

	public override void show(bool show_)
	{
		if (show_)
		{
			PluginGameServices.requestSynchAchievements();
		}

		base.show(show_);
	}

	public void updateUIAchievements()
	{
		VRAchievement[] all = AchievementsManager.mAllNoChallenges;

		title.text = Strings.sAchievements;
		progress.text = AchievementsManager.getNumAchievementsCompleted(all) + "/" + all.Length;

		string s = string.Empty;
		foreach (VRAchievement a in all)
		{
			s += a.getDescription() + ": " + (a.isCompleted() ? Strings.sCompleted : (int)a.getAmountCompleted() + "/" + (int)a.getAmountRequired()) + "\n";
		}
		list.text = s;

		UIManager.pThis.moduleAchievements.updateUI();
	}

	/// <summary>
	/// Signed in: the game services' achievements. Signed out: signs in (the player asks for it, so
	/// an earlier sign-out is overridden), and the sign-in tells the player.
	/// </summary>
	public void onClickGameServices()
	{
		if (KitAnimationTransitions.isAnimating())
		{
			return;
		}

		SoundManager.onButton1();

		if (PluginGameServices.isAuthenticated())
		{
			GameManager.bPlayServicesWasSignedInOpeningAchievements = true;
			PluginGameServices.showAchievements();
		}
		else
		{
			GameManager.bPlayServicesWasSignedOutOpeningAchievements = true;
			Profile.bUserChoseLogOutOfGoogle = false;
			PluginGameServices.authenticate_Android(false);
		}
	}
}
