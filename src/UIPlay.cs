using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The big play button. Each screen sets what a click does (setDelegate). On the result screen it
/// is scaled by device; animate_scale_ tweens to the new scale when the button may still show at
/// the other one. On the customize screen it applies the colours and shows their price.
/// </summary>
public class UIPlay : UIButtonGeneric
{
	public RectTransform toScale;
	public RectTransform containerPrice;
	public Text price;

	public override void initialize()
	{
		base.initialize();

		KitUtil.enhance(price.gameObject, false, true, false, UIManager.pThis.mColorText2, true, 1f);

		setModeApplyCarCustomize(0);
	}

	public void show(bool show_, bool scale_result_, bool animate_scale_)
	{
		if (show_)
		{
			KitUtil.animateScale(toScale.gameObject, scale_result_ ? UIDefines.fScaleResultPlayButton : 1f, KitAnimationTransitions.fAnimDuration, animate_scale_);
		}
		else
		{
			setModeApplyCarCustomize(0);
		}

		show(show_);
	}

	/// <summary>
	/// A price above 0 shows it on the button; 0 shows the plain button.
	/// </summary>
	public void setModeApplyCarCustomize(int price_)
	{
		containerPrice.gameObject.SetActive(price_ > 0);
		price.text = KitUtil.getNumberFormatted(price_);
	}
}
