using UnityEngine;

/// <summary>
/// Shakes one UI element for a moment around its place, the shake fading out, then puts it back.
/// One instance shakes one element at a time: a new start first settles the previous one.
/// </summary>
public class UIAnimationJiggle
{
	private const float fDuration = 0.5f;
	private const float fFactor = 8f;

	private RectTransform pTarget;
	private Vector2 mPosition;
	private LTDescr pTween;

	public void startJiggle(RectTransform t_)
	{
		if (t_ == null)
		{
			return;
		}

		stopJiggle();

		pTarget = t_;
		mPosition = t_.localPosition;

		pTween = LeanTween.value(t_.gameObject, 1f, 0f, fDuration);
		pTween.setOnUpdate(onUpdate);
		pTween.setOnComplete(onComplete);
	}

	void onUpdate(float f_)
	{
		if (pTarget != null)
		{
			KitAnimation.jiggle(pTarget, mPosition, f_ * fFactor);
		}
	}

	void onComplete()
	{
		pTween = null;
		stopJiggle();
	}

	void stopJiggle()
	{
		if (pTween != null && LeanTween.isTweening(pTween.id))
		{
			LeanTween.cancel(pTween.id, false);
		}
		pTween = null;

		if (pTarget != null)
		{
			pTarget.localPosition = mPosition;
			pTarget = null;
		}
	}
}
