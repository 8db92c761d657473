/*
 * Fades a full-screen Image between transparent and a target alpha with a LeanTween value tween
 * that ignores time scale. Each fade starts from the last alpha reached, so an interrupted fade
 * carries on from where it stopped. A fade to zero deactivates the object when it ends, and hide
 * cuts straight to hidden.
 */
using UnityEngine;
using UnityEngine.UI;

// ------------------------------------------------------
public class UIBackground : UIBaseModule
{
	// ---
	public const float fAlpha1 = 0.6f;
	public const float fAlpha2 = 0.8f;

	private const float fDuration = 1.3f;

	// ---
	private LTDescr pTween;
	private bool bGoingTo0;
	public Image background;

	// ---
	private float fAlpha;
	private float fAlphaTarget;

	// ---
	private void onTweenUpdate( float f_ )
	{
		fAlpha = f_;
		background.color = new UnityEngine.Color(background.color.r, background.color.g, background.color.b, f_);
	}

	// ---
	private void onTweenComplete()
	{
		if (bGoingTo0)
		{
			gameObject.SetActive(false);
		}
		pTween = null;
	}

	// ---
	private void stopTween()
	{
		if (pTween != null)
		{
			// Passing false skips the old tween's onTweenComplete, so a cancelled fade-out does not
			// deactivate the object under the fade that replaces it.
			LeanTween.cancel( pTween.id, false );
		}
		pTween = null;
	}

	// ------------------------------------------------------
	// ---
	public void hide()
	{
		fAlpha = 0f;
		stopTween();
		gameObject.SetActive(false);
	}

	// ---
	public void showTween(bool show_, float alpha_target_)
	{
		stopTween();

		bGoingTo0 = !show_;

		if ( show_ )
		{
			fAlphaTarget = alpha_target_;
			gameObject.SetActive( true );
			pTween = LeanTween.value( gameObject, fAlpha, fAlphaTarget, fDuration );
		}
		else
		{
			pTween = LeanTween.value( gameObject, fAlpha, 0f, fDuration );
		}

		pTween.setEase( LeanTweenType.easeOutExpo );
		pTween.setOnUpdate( onTweenUpdate );
		pTween.setOnComplete( onTweenComplete );
		pTween.setIgnoreTimeScale( true );
	}
}
