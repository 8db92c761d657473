using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A row of items (the levels list) inside content, resting on one item at a time: getItemIndex is
/// the item shown. scrollToItem moves content so that item sits at the list's origin, at once or
/// tweened over the given duration; the index changes at once, isStable turns true when the move
/// ends. A click on the list runs the delegate set with setDelegateOnClick.
/// </summary>
public class KitScrollList : MonoBehaviour
{
	public static float fSnapDuration = 0.42f;

	public RectTransform content;

	private List<GameObject> mItems = new List<GameObject>();
	private KitScrollList_DelegateOnCLick mDelegateOnClick;
	private bool bHorizontal;
	private float fPadding;
	private float fSpacing;
	private int nIndex;
	private LTDescr pTween;

	/// <summary>
	/// snap_: the list rests on whole items only (the only way it moves here).
	/// </summary>
	public void initialize(int items_, bool horizontal_, bool snap_, float padding_)
	{
		mItems = new List<GameObject>(items_);
		bHorizontal = horizontal_;
		fPadding = padding_;
		nIndex = 0;
		pTween = null;
	}

	public GameObject addItem(GameObject prefab_)
	{
		GameObject item = Util.attachChild(content, prefab_);
		mItems.Add(item);
		return item;
	}

	public GameObject getItem(int index_)
	{
		if (index_ < 0 || index_ >= mItems.Count)
		{
			return null;
		}
		return mItems[index_];
	}

	public int getItemIndex()
	{
		return nIndex;
	}

	public bool isStable()
	{
		return pTween == null;
	}

	public void setDelegateOnClick(KitScrollList_DelegateOnCLick delegate_)
	{
		mDelegateOnClick = delegate_;
	}

	Vector3 getOffset(float f_)
	{
		return bHorizontal ? new Vector3(f_, 0f, 0f) : new Vector3(0f, -f_, 0f);
	}

	/// <summary>
	/// Lays the items out one item size plus padding apart, then rests on index_ (-1: the current
	/// item).
	/// </summary>
	public void arrangeItems(int index_)
	{
		fSpacing = fPadding;
		if (mItems.Count > 0)
		{
			Rect r = mItems[0].GetComponent<RectTransform>().rect;
			fSpacing += bHorizontal ? r.width : r.height;
		}

		for (int i = 0; i < mItems.Count; i++)
		{
			mItems[i].transform.localPosition = getOffset(i * fSpacing);
		}

		scrollToItem(index_ == -1 ? nIndex : index_, LeanTweenType.linear, false, 0f);
	}

	public void scrollToItem(int index_, LeanTweenType ease_, bool smooth_, float duration_)
	{
		if (mItems.Count == 0)
		{
			return;
		}

		nIndex = Mathf.Clamp(index_, 0, mItems.Count - 1);

		if (pTween != null)
		{
			LeanTween.cancel(pTween.id, false);
			pTween = null;
		}

		float fTo = -nIndex * fSpacing;
		if (!smooth_ || duration_ <= 0f)
		{
			onTweenUpdate(fTo);
			return;
		}

		float fFrom = bHorizontal ? content.localPosition.x : -content.localPosition.y;
		pTween = LeanTween.value(gameObject, fFrom, fTo, duration_);
		pTween.setEase(ease_);
		pTween.setOnUpdate(onTweenUpdate);
		pTween.setOnComplete(onTweenComplete);
	}

	void onTweenUpdate(float f_)
	{
		content.localPosition = getOffset(f_);
	}

	void onTweenComplete()
	{
		pTween = null;
	}

	/// <summary>
	/// Items farther than max_distance_ from reference_ are switched off, the rest on.
	/// </summary>
	public void enableItems(RectTransform reference_, float max_distance_)
	{
		foreach (GameObject item in mItems)
		{
			item.SetActive(Vector3.Distance(item.transform.position, reference_.position) <= max_distance_);
		}
	}

	/// <summary>
	/// A tap on the list (on the item it rests on); ignored while it moves or a screen animates.
	/// </summary>
	public void onClick()
	{
		if (!isStable() || KitAnimationTransitions.isAnimating())
		{
			return;
		}

		if (mDelegateOnClick != null)
		{
			mDelegateOnClick();
		}
	}
}
