using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short popup for a completed challenge ("Completed: ..."), hiding itself after
/// UIDefines.fDurationPopupAchievement seconds.
/// </summary>
public class UIPopupAchievement : UIBaseModule
{
	public Text message;

	private float fTimeShown;

	public override void initialize()
	{
		KitUtil.enhance(message.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1f);
		fTimeShown = -1f;
	}

	public void show(bool show_, VRAchievement a_)
	{
		if (show_)
		{
			message.text = Strings.getRewardMessageChallengeCompleted(a_);
			fTimeShown = Time.time;
		}
		else
		{
			fTimeShown = -1f;
		}

		show(show_);
	}

	public void Update()
	{
		if (fTimeShown >= 0f && Time.time - fTimeShown > UIDefines.fDurationPopupAchievement)
		{
			show(false, null);
		}
	}
}
