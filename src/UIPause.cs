/// <summary>
/// The pause screen of a race (its play button resumes, see UIManager.showScreenPause): resume goes
/// back to the race, quit hides the screen and ends the run as a quit death, which leads to the
/// result.
/// </summary>
public class UIPause : UIBaseModule
{
	public void onClickResume()
	{
		if (!KitAnimationTransitions.isShown(gameObject))
		{
			return;
		}

		GameManager.pThis.onResume();
	}

	public void onClickQuit()
	{
		if (KitAnimationTransitions.isAnimating() || !KitAnimationTransitions.isShown(gameObject))
		{
			return;
		}

		SoundManager.onButton1();

		show(false);
		UIManager.pThis.modulePlay.show(false, false, false);

		Score.onQuit();
	}
}
