/*
 * Builds a row of page-indicator dots from a prefab. About every 0.05 seconds it asks the supplied
 * delegate for the selected index and swaps sprites so that only that dot uses bulletOn. Mode
 * picks the layout arguments for KitUtil.arrangeChildren. Until initialize sets the delegate,
 * updateUI returns early.
 */
using UnityEngine;
using UnityEngine.UI;

// ------------------------------------------------------
// Uses: 'Container', 'prefabBullet', 'bulletOn', 'bulletOff'
public class UIBullets : UIBaseModule
{
	// ---
	public enum Mode
	{
		Cars,
		Levels,
		Achievements,
	}

	// ---
	public GameObject prefabBullet;
	public RectTransform container;
	public Sprite bulletOn;
	public Sprite bulletOff;

	// ---
	private int nBullets;
	/// <summary>
	/// Called with no arguments; its int result is taken as the selected index and passed as both
	/// ends of the "on" range.
	/// </summary>
	private Delegate_int_void mDelegateGetSelectedIndex;

	private float fUpdateUILast;
	private static float fUpdateUIFrequency = 0.05f;

	// ---
	public void initialize( int n_, Delegate_int_void delegate_, Mode mode_ )
	{
		initialize();

		nBullets = n_;
		mDelegateGetSelectedIndex = delegate_;

		// Each call adds n more children to container, so a second initialize stacks another row
		// on top of the existing one.
		for (int i = 0; i < nBullets; i++)
		{
			// ---
			Util.attachChild( container, prefabBullet );
		}

		if ( mode_ == Mode.Cars )
		{
			KitUtil.arrangeChildren( container,
									 0f, -85f,
									 450f, 115f,
									 24f,
									 true, 0, nBullets - 1 );
		}
		else if ( mode_ == Mode.Levels )
		{
			KitUtil.arrangeChildren( container,
									 0f, -48f,
									 450f, 75f,
									 24f,
									 true, 0, nBullets - 1 );
		}
		else 
		{
			KitUtil.arrangeChildren( container,
									 0f, 0f,
									 0, nBullets - 1, 50f);
		}
			


		fUpdateUILast = Time.time;
	}
	
	// ---
	public override void updateUI()
	{
		if ( mDelegateGetSelectedIndex == null )
		{
			return;
		}
		
		int n = mDelegateGetSelectedIndex();
		
		KitUtil.enableRankBars( 0, nBullets - 1, n, n,
								container,
								bulletOn, bulletOff );
		
		base.updateUI();
	}
	
	// ---
	public void Update()
	{
		// Polls on a timer rather than waiting for a change. With 0.05 s that is at most about 20
		// refreshes per second.
		if ( Time.time - fUpdateUILast > fUpdateUIFrequency )
		{
			updateUI();
			fUpdateUILast = Time.time;
		}
	}
}
