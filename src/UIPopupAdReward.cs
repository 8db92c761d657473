using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short popup on the result screen for the coins a watched ad gave (the ad service has already
/// added them), hiding itself after UIDefines.fDurationPopupAdReward seconds.
/// </summary>
public class UIPopupAdReward : UIBaseModule
{
	public Text message;
	public Text amount;

	private float fTimeShown;

	public override void initialize()
	{
		KitUtil.enhance(message.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(amount.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1f);
		fTimeShown = -1f;
	}

	public void show(bool show_, int reward_)
	{
		if (show_)
		{
			message.text = Strings.sThankYouWatchRewardCoins;
			amount.text = KitUtil.getNumberFormattedPlus(reward_);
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
		if (fTimeShown >= 0f && Time.time - fTimeShown > UIDefines.fDurationPopupAdReward)
		{
			show(false, 0);
		}
	}
}
