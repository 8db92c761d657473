// Stands in for the LeanTween tween library (LeanTween, LTDescr, LeanTweenType): value and scale
// tweens with the eases the game uses, advanced at the end of each engine frame on scaled time (or
// unscaled time with setIgnoreTimeScale). A tween whose GameObject was destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Value and scale tweens are held in one static list that a frame-end callback, registered by the
/// first add, advances each frame and drops on completion. This enum holds only seven eases, while
/// LeanTween's own LeanTweenType has many more, such as easeOutQuad and easeInSine.
/// </summary>
public enum LeanTweenType
{
	linear, easeInBack, easeInCubic, easeInOutExpo, easeInOutQuad, easeInOutQuart, easeOutExpo
}

public class LTDescr
{
	public int id;
	internal GameObject pObj;
	internal Vector3 mFrom, mTo;
	internal float fTime, fPassed;
	internal bool bScale, bStarted, bIgnoreTimeScale;
	internal LeanTweenType mEase = LeanTweenType.linear;
	internal Action<float> pOnUpdate;
	internal Action<Vector3, object> pOnUpdateVector;
	internal object pOnUpdateParam;
	internal Action pOnComplete;
	internal Action<object> pOnCompleteParam;
	internal object pCompleteParam;

	public LTDescr setEase(LeanTweenType ease_) { mEase = ease_; return this; }
	public LTDescr setIgnoreTimeScale(bool ignore_) { bIgnoreTimeScale = ignore_; return this; }
	public LTDescr setOnUpdate(Action<float> on_update_) { pOnUpdate = on_update_; return this; }
	public LTDescr setOnUpdate(Action<Vector3, object> on_update_, object param_) { pOnUpdateVector = on_update_; pOnUpdateParam = param_; return this; }
	public LTDescr setOnUpdateParam(object param_) { pOnUpdateParam = param_; return this; }
	public LTDescr setOnComplete(Action on_complete_) { pOnComplete = on_complete_; return this; }
	public LTDescr setOnComplete(Action<object> on_complete_, object param_) { pOnCompleteParam = on_complete_; pCompleteParam = param_; return this; }

	internal void complete()
	{
		if (pOnComplete != null) pOnComplete();
		if (pOnCompleteParam != null) pOnCompleteParam(pCompleteParam);
	}

	internal void apply(float t_)
	{
		float e = LeanTween.ease(mEase, t_);
		Vector3 v = mFrom + (mTo - mFrom) * e;
		if (bScale) pObj.transform.localScale = v;
		if (pOnUpdate != null) pOnUpdate(v.x);
		if (pOnUpdateVector != null) pOnUpdateVector(v, pOnUpdateParam);
	}
}

public static class LeanTween
{
	static List<LTDescr> mTweens = new List<LTDescr>();
	static int nLastId;
	static readonly Action pTick = tick;

	public static LTDescr value(GameObject obj_, float from_, float to_, float time_)
	{
		return add(obj_, new Vector3(from_, 0f, 0f), new Vector3(to_, 0f, 0f), time_, false);
	}

	public static LTDescr value(GameObject obj_, Vector3 from_, Vector3 to_, float time_)
	{
		return add(obj_, from_, to_, time_, false);
	}

	/// Tweens localScale from its value when the tween starts.
	public static LTDescr scale(GameObject obj_, Vector3 to_, float time_)
	{
		return add(obj_, Vector3.zero, to_, time_, true);
	}

	/// Drops the tween; when call_on_complete_, its parameterless onComplete runs (as the library does, not the one
	/// set with a parameter).
	public static void cancel(int id_, bool call_on_complete_)
	{
		LTDescr d = mTweens.Find(t => t.id == id_);
		if (d == null) return;
		mTweens.Remove(d);
		if (call_on_complete_ && d.pOnComplete != null) d.pOnComplete();
	}

	public static bool isTweening(int id_)
	{
		return mTweens.Exists(t => t.id == id_);
	}

	static LTDescr add(GameObject obj_, Vector3 from_, Vector3 to_, float time_, bool scale_)
	{
		if (!EngineHost.onFrameEnd.Contains(pTick))
		{
			EngineHost.onFrameEnd.Add(pTick);
		}
		LTDescr d = new LTDescr();
		d.id = ++nLastId;
		d.pObj = obj_;
		d.mFrom = from_;
		d.mTo = to_;
		d.fTime = time_;
		d.bScale = scale_;
		mTweens.Add(d);
		return d;
	}

	static void tick()
	{
		foreach (LTDescr d in mTweens.ToArray())
		{
			// a callback of an earlier tween may have cancelled this one
			if (!mTweens.Contains(d)) continue;
			if (d.pObj == null)
			{
				mTweens.Remove(d);
				continue;
			}
			if (!d.bStarted)
			{
				d.bStarted = true;
				if (d.bScale) d.mFrom = d.pObj.transform.localScale;
			}
			d.fPassed += d.bIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
			float t = (d.fTime <= 0f) ? 1f : Mathf.Min(d.fPassed / d.fTime, 1f);
			d.apply(t);
			if (t >= 1f && mTweens.Remove(d))
			{
				d.complete();
			}
		}
	}

	internal static float ease(LeanTweenType ease_, float t_)
	{
		switch (ease_)
		{
		case LeanTweenType.easeInBack: return t_ * t_ * (2.70158f * t_ - 1.70158f);
		case LeanTweenType.easeInCubic: return t_ * t_ * t_;
		case LeanTweenType.easeInOutExpo:
			if (t_ <= 0f || t_ >= 1f) return t_;
			return t_ < 0.5f ? 0.5f * Mathf.Pow(2f, 20f * t_ - 10f) : 1f - 0.5f * Mathf.Pow(2f, 10f - 20f * t_);
		case LeanTweenType.easeInOutQuad: return t_ < 0.5f ? 2f * t_ * t_ : 1f - 2f * (1f - t_) * (1f - t_);
		case LeanTweenType.easeInOutQuart: return t_ < 0.5f ? 8f * t_ * t_ * t_ * t_ : 1f - 8f * Mathf.Pow(1f - t_, 4f);
		case LeanTweenType.easeOutExpo: return t_ >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t_);
		}
		return t_;
	}
}
