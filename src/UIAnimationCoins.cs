using UnityEngine;

/// <summary>
/// Counts the coin labels (the currency button and the currency screen) from the old balance to
/// the new one when Profile.addCoins asks for an animation. Only one count runs: a new one starts
/// from where the balance was, and stopping shows the balance at once.
/// </summary>
public class UIAnimationCoins
{
	private static LTDescr pTween;

	public static void initialize()
	{
		pTween = null;
	}

	public static void animate(int from_, int to_, float duration_)
	{
		stopTween();

		setCoins(from_);

		pTween = LeanTween.value(UIManager.pThis.gameObject, from_, to_, duration_);
		pTween.setEase(UIDefines.mCoinIncrementEase);
		pTween.setOnUpdate(onUpdate);
		pTween.setOnComplete(onComplete);
	}

	/// <summary>
	/// Ends a running count; the labels show the profile's balance.
	/// </summary>
	public static void stopTween()
	{
		if (pTween != null && LeanTween.isTweening(pTween.id))
		{
			LeanTween.cancel(pTween.id, false);
		}
		onComplete();
	}

	static void onUpdate(float f_)
	{
		setCoins((int)f_);
	}

	static void onComplete()
	{
		pTween = null;
		setCoins(Profile.getCoins());
	}

	static void setCoins(int coins_)
	{
		if (UIManager.pThis == null)
		{
			return;
		}

		UIManager.pThis.moduleCurrency.onUpdateCoins(coins_);
		UIManager.pThis.moduleCurrencyOpen.onUpdateCoins(coins_);
	}
}
