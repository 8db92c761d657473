/*
 * Reusable button that, when clicked, runs up to two assigned callbacks and then the click sound.
 * Clicks are ignored while a screen transition animates.
 */
using UnityEngine;

// ------------------------------------------------------
public class UIButtonGeneric : UIBaseModule
{
	// ---
	protected Delegate_void_void mDelegate1;
	protected Delegate_void_void mDelegate2;
	protected Delegate_void_void mDelegateSound;

	// ---
	public override void initialize ()
	{
		mDelegate1 = null;
		mDelegate2 = null;
		// initialize clears both callbacks, so setDelegate has to come after it. The sound set
		// here plays on every accepted click, even with no callback assigned.
		mDelegateSound = SoundManager.onButton1;
	}

	// ---
	public void setDelegate( Delegate_void_void delegate_ )
	{
		mDelegate1 = delegate_;
		mDelegate2 = null;
	}

	// ---
	public void setDelegate( Delegate_void_void delegate1_, Delegate_void_void delegate2_ )
	{
		mDelegate1 = delegate1_;
		mDelegate2 = delegate2_;
	}


	// ---
	public virtual void onClick()
	{
		if (KitAnimationTransitions.isAnimating())
		{
			return;
		}

		if ( mDelegate1 != null )
		{
			mDelegate1();
		}

		if ( mDelegate2 != null )
		{
			mDelegate2();
		}

		if (mDelegateSound != null)
		{
			mDelegateSound();
		}
	}
}
