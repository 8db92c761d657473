/*
 * Base for menu modules: show refreshes content through updateUI only when showing, then runs the
 * shared transition animation in either direction.
 */
using UnityEngine;

// ------------------------------------------------------
public class UIBaseModule : MonoBehaviour
{
	// ---
	public virtual void initialize()
	{
	}

	// ---
	public virtual void updateUI()
	{
	}

	// ---
	public virtual void show( bool show_ )
	{
		if ( show_ )
		{
			updateUI();
		}

		KitAnimationTransitions.animate( gameObject, show_ );
	}
}
