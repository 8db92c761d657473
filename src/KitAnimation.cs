/*
 * Thin LeanTween helpers: both scale overloads use easeInOutQuart and return the tween for
 * chaining, with the float overload scaling only x and y, and jiggle shakes a UI element around a
 * fixed position.
 */
using UnityEngine;

public class KitAnimation
{
	public static LTDescr animateScale(GameObject obj_, float to_, float duration_)
	{
		LTDescr d = LeanTween.scale (obj_, new Vector3(to_, to_, 1), duration_);

		d.setEase (LeanTweenType.easeInOutQuart);

		return d;
	}

	public static LTDescr animateScale(GameObject obj_, Vector3 to_, float duration_)
	{
		LTDescr d = LeanTween.scale (obj_, to_, duration_);

		d.setEase (LeanTweenType.easeInOutQuart);

		return d;
	}

	public static void jiggle(RectTransform t_, Vector2 original_pos_, float factor_)
	{
		float dx = KitRand.randFloat (-KitDefines.fJiggleDeltaX, KitDefines.fJiggleDeltaX * 2f);
		float dy = KitRand.randFloat (-KitDefines.fJiggleDeltaY, KitDefines.fJiggleDeltaY * 2f);
		// Offsets are taken from original_pos_, not from the current position, so repeated calls
		// never drift; with Time.timeScale 0 the element sits exactly at original_pos_.
		t_.localPosition = original_pos_ + new Vector2 (dx, dy) * factor_ * Time.timeScale;
	}
}
