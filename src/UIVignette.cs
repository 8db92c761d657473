using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dark frame over the scene: one look for the menus, one for the race and one for the main
/// screen's demo. It is left out of the screen transitions, so it switches at once. A hit in the
/// race flashes the hit layer, stronger and longer the harder the hit.
/// </summary>
public class UIVignette : UIBaseModule
{
	public enum Mode
	{
		Menu,
		Game,
		Demo,
	}

	public Image image;
	public Image hit;
	public Sprite spriteMenu;
	public Sprite spriteGame;
	public Sprite spriteDemo;

	private LTDescr pTweenHit;

	public override void initialize()
	{
		setHit(0f);
	}

	public void show(Mode mode_, bool show_)
	{
		if (show_)
		{
			image.sprite = (mode_ == Mode.Game) ? spriteGame : (mode_ == Mode.Demo) ? spriteDemo : spriteMenu;
		}

		if (!show_ || mode_ != Mode.Game)
		{
			stopHit();
		}

		show(show_);
	}

	/// <summary>
	/// ratio_ is the hit's strength, 0 to 1.
	/// </summary>
	public void onHit(float ratio_)
	{
		stopHit();

		ratio_ = Mathf.Clamp01(ratio_);
		float fDuration = Mathf.Lerp(UIDefines.fDamageFlashDurationHealthSoftMin, UIDefines.fDamageFlashDurationHealthHardMax, ratio_);

		pTweenHit = LeanTween.value(gameObject, ratio_, 0f, fDuration);
		pTweenHit.setEase(UIDefines.mDamageFlashEaseTypeHealth);
		pTweenHit.setOnUpdate(setHit);
		pTweenHit.setOnComplete(onHitComplete);
	}

	void setHit(float alpha_)
	{
		Color c = hit.color;
		c.a = alpha_;
		hit.color = c;
	}

	void onHitComplete()
	{
		pTweenHit = null;
		setHit(0f);
	}

	void stopHit()
	{
		if (pTweenHit != null && LeanTween.isTweening(pTweenHit.id))
		{
			LeanTween.cancel(pTweenHit.id, false);
		}
		pTweenHit = null;
		setHit(0f);
	}
}
