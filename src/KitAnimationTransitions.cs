using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows and hides UI objects by tweening the scale of their children. It counts running tweens so
/// isAnimating can report busy. initialize must run before anything else, because it creates the
/// collections.
/// </summary>
public class  KitAnimationTransitions
{
	public const LeanTweenType mEase = LeanTweenType.easeInOutQuart;
	public const float fAnimDuration = 0.42f;

	private const float fTimeIntervalCheckBlocked = 1f;

	private static List<string> debug_mObjectsAnimating;

	/// <summary>
	/// Holds the last requested state (true means shown), not the object's active flag.
	/// </summary>
	private static Dictionary<GameObject, bool> mObjectStates;
	private static Dictionary<GameObject, LTDescr> mObjectTweens;
	private static List<GameObject> mObjectIgnore;
	private static Vector3 mScale0 = new Vector3 (0, 0, 1);
	private static Vector3 mScale1 = new Vector3 (1, 1, 1);

	private static int nAnimating;
	private static float fTimeLastincAnimating;

	public static void debug_printAnimatingObjects()
	{
		KitDebugInfo.e ("debug_printAnimatingObjects START");

		foreach (string s in debug_mObjectsAnimating)
		{
			KitDebugInfo.e ("---: " + s);
		}

		KitDebugInfo.e ("debug_printAnimatingObjects END");
	}

	private static void incAnimating(int sign_, string debug_name_)
	{
		nAnimating += sign_;

		if (nAnimating < 0)
		{
			KitDebugInfo.e ("nAnimating is negative: " + nAnimating);
			// The count is clamped at 0, so extra decrements cannot make isAnimating wrongly
			// report false later.
			nAnimating = 0;
		}

		if (sign_ == 1)
			debug_mObjectsAnimating.Add (debug_name_);
		else
			debug_mObjectsAnimating.Remove (debug_name_);

		// Every change resets the stall timer that update checks.
		fTimeLastincAnimating = Time.time;
	}

	private static void onComplete(object obj_, bool in_)
	{
		GameObject obj = (GameObject)obj_;

		// enable or disable of alpha depending on mode

		obj.SetActive (in_);

		// animating with scale

		incAnimating (-1, obj.name);

		if (mObjectTweens.ContainsKey (obj))
		{
			// The entry stays with null, meaning no tween is running for this object.
			mObjectTweens [obj] = null;
		}

		if (!in_)
		{
			// Hiding a parent also cancels the tweens running on its direct children.
			cancelChildTweens (obj);	
		}
	}

	private static void cancelChildTweens(GameObject obj_)
	{
		foreach (Transform c in obj_.transform)
		{
			cancelTween (c.gameObject);
		}
	}

	private static void cancelTween(GameObject obj_)
	{
		if (obj_ == null)
		{
			return;
		}
		
		if (!mObjectTweens.ContainsKey (obj_))
		{
			return;
		}

		LTDescr t = mObjectTweens [obj_];
		if (t == null)
		{
			return;
		}

		LeanTween.cancel (t.id, true);
		incAnimating (-1, obj_.name);
		mObjectTweens [obj_] = null;

		// A cancelled tween always leaves its object inactive.
		obj_.SetActive(false);
	}

	private static void onCompleteIn(object obj_)
	{
		onComplete (obj_, true);
	}

	private static void onCompleteOut(object obj_)
	{
		onComplete (obj_, false);
	}

	private static Vector3 getFirstChildScale(GameObject obj_)
	{
		RectTransform t = obj_.GetComponent<RectTransform> ();

		// mmm this is needed becasue previous (not childs) code used button with Animator attached (which has no Rect Transform)
		
		if (t == null)
		{
			return mScale0;
		}

		// Returns the first child's scale. With no children, it returns scale 0.
		foreach (RectTransform c in t)
		{
			return c.localScale;
		}

		return mScale0;
	}

	private static void setChildrenScale(GameObject obj_, Vector3 scale_)
	{
		RectTransform t = obj_.GetComponent<RectTransform> ();

		// mmm this is needed because previous (not childs) code used button with Animator attached (which has no Rect Transform)

		if (t == null)
		{
			return;
		}

		foreach (RectTransform c in t)
		{
			c.localScale = scale_;
		}
	}

	private static void onUpdate(Vector3 f_, object param)
	{
		GameObject obj = (GameObject)param;
		setChildrenScale (obj, f_);
	}

	private static void animateChildrenScales(GameObject obj_, bool in_, float duration_)
	{
		Vector3 s1, s2;
		if (in_)
		{
			s1 = mScale0;
			s2 = mScale1;
		}
		else
		{
			s1 = mScale1;
			s2 = mScale0;
		}

		if (!mObjectTweens.ContainsKey (obj_))
		{
			mObjectTweens.Add (obj_, null);
		}

		if (mObjectTweens [obj_] != null)
		{
			cancelTween (obj_);
			// still on screen: the new tween takes over from the cancelled one
			obj_.SetActive (true);

			// reset: continue scaling from previous

			s1 = getFirstChildScale (obj_);
		}

		LTDescr descr = LeanTween.value (obj_, s1, s2, duration_);
		descr.setEase (LeanTweenType.easeInOutQuart);
		// Runs on unscaled time, so transitions still play at time scale 0.
		descr.setIgnoreTimeScale (true);
		descr.setOnUpdate (onUpdate, obj_);
		descr.setOnUpdateParam (obj_);

		if (in_)
			descr.setOnComplete (onCompleteIn, obj_);
		else
			descr.setOnComplete (onCompleteOut, obj_);

		mObjectTweens [obj_] = descr;

		incAnimating (1, obj_.name);

		// turn active, so it can deal with the animation

		if (in_)
			obj_.SetActive(true);
	}

	public static void initialize()
	{
		mObjectStates = new Dictionary<GameObject, bool>();
		mObjectTweens = new Dictionary<GameObject, LTDescr>();
		mObjectIgnore = new List<GameObject>();
		debug_mObjectsAnimating = new List<string> ();

		nAnimating = 0;
		fTimeLastincAnimating = 0;
	}

	public static void setIgnore(GameObject obj_)
	{
		if (obj_ == null)
		{
			return;
		}

		if (!mObjectIgnore.Contains (obj_))
		{
			mObjectIgnore.Add (obj_);
		}
	}

	public static bool isAnimating()
	{
		// Also busy while navigation is animating.
		return nAnimating > 0 || UIManager.pThis.moduleNavigation.isAnimating ();
	}

	public static bool isShown(GameObject obj_)
	{
		if (!mObjectStates.ContainsKey(obj_))
		{
			return false;
		}

		return mObjectStates[obj_];
	}

	public static void animate(GameObject obj_, bool in_)
	{
		animate (obj_, in_, fAnimDuration);
	}

	public static void animate(GameObject obj_, bool in_, float duration_)
	{
		bool shown;

		bool ignore = mObjectIgnore.Contains(obj_);

		if (!mObjectStates.ContainsKey(obj_))
		{
			// On first sight, the state is seeded from activeSelf.
			mObjectStates.Add(obj_, obj_.activeSelf);

			// init as exiting, scaled to 0
			if (!in_ && !ignore)
			{
				// The children are preset to scale 0, so a later show grows from nothing.
				setChildrenScale (obj_, mScale0);
			}
		}
		// A request equal to the current state is ignored.
		shown = mObjectStates[obj_];

		// ignore opening while opening and closing while closing

		if (shown == in_)
		{
			// code should be more smart than this: showing while showing.
			// this is normal, if pressed twice with no animation playing on animation ended receiving and script returning quickly (as it's quick to compute (and now that we process just once every time and not use Update (i.e. multiple calls per frame)))
			return;
		}

		// Updated before the tween starts, so isShown reports the target state at once.
		mObjectStates[obj_] = in_;

		if (ignore)
		{
			// Ignored objects toggle instantly and never change the animation count.
			obj_.SetActive (in_);
		}
		else
		{
			animateChildrenScales(obj_, in_, duration_);
		}
	}

	/// <summary>
	/// If the count is nonzero and unchanged for more than 1 s, it is forced to 0. A duration above
	/// 1 s can therefore be cleared while it is still running. The debug name list is not cleared.
	/// </summary>
	public static void update()
	{
		// check if a blocking devastation is happened, probably by using timeScale or something. enough to force a liberation.
		// blocking means a call to animate opening and mean nAnimating > 0, but no call to animate closing.
		// 3-6 times more than the longest animation (now at 0.42f) we can assume something is wrong
		if (Time.time - fTimeLastincAnimating > fTimeIntervalCheckBlocked && nAnimating != 0)
		{
			nAnimating = 0;

			KitDebugInfo.e("KitAnimationTransitions.update: deblocking UI by forcing nAnimating = 0");
			debug_printAnimatingObjects ();
		}
	}
}
