using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Discrete points along a road line. World fills the middle line from cubic Bezier curves, one
/// point each Defines.fDiscreteLength of curve length, and the edges as offsets of it. get clamps
/// the index, so reading one point past either end (as WorldPiece does) gives the end point.
/// </summary>
public class BezierDiscretization
{
	List<Vector3> mPoints;
	float fWalked; // curve length walked since the last point

	public bool isNull()
	{
		return mPoints == null;
	}

	public int numPoints()
	{
		return (mPoints == null) ? 0 : mPoints.Count;
	}

	public Vector3 get(int index_)
	{
		return mPoints[Mathf.Clamp(index_, 0, mPoints.Count - 1)];
	}

	public void add(Vector3 point_)
	{
		if (mPoints == null)
		{
			mPoints = new List<Vector3>();
		}
		mPoints.Add(point_);
	}

	/// <summary>
	/// Appends the cubic Bezier p0_..p3_ (p1_ and p2_ are the control handles). It walks the curve in
	/// Defines.fDiscreteLengthStep steps of t and adds a point each time the walked length reaches
	/// Defines.fDiscreteLength; the rest carries into the next curve. The first curve adds p0_ too.
	/// </summary>
	public void addCurve(Vector3 p0_, Vector3 p1_, Vector3 p2_, Vector3 p3_)
	{
		if (mPoints == null)
		{
			add(p0_);
			fWalked = 0;
		}
		int      n = (int)(1f / Defines.fDiscreteLengthStep + 0.5f);
		Vector3  last = p0_, v;
		for (int i = 1; i <= n; i++)
		{
			float t = (float)i / n, u = 1 - t;
			v = u * u * u * p0_ + 3 * u * u * t * p1_ + 3 * u * t * t * p2_ + t * t * t * p3_;
			fWalked += (v - last).magnitude;
			last = v;
			if (fWalked >= Defines.fDiscreteLength)
			{
				mPoints.Add(v);
				fWalked -= Defines.fDiscreteLength;
			}
		}
	}

	/// <summary>
	/// Becomes a copy of the points index_start_..index_end_ (both included) of from_.
	/// </summary>
	public void copyFrom(BezierDiscretization from_, int index_start_, int index_end_)
	{
		mPoints = from_.mPoints.GetRange(index_start_, index_end_ - index_start_ + 1);
	}

	/// <summary>
	/// Moves every point across the line in the XZ plane by step_: positive to the left of the
	/// direction of travel, negative to the right. The direction at a point runs from its previous
	/// to its next point; the first and last points, which have no neighbour here, use
	/// left_diff_ and right_diff_.
	/// </summary>
	public void skewPointsXZ(float step_, Vector3 left_diff_, Vector3 right_diff_)
	{
		int        n = mPoints.Count;
		Vector3[]  d = new Vector3[n];
		for (int i = 0; i < n; i++)
		{
			Vector3 t = (i == 0) ? left_diff_ : ((i == n - 1) ? right_diff_ : mPoints[i + 1] - mPoints[i - 1]);
			d[i] = new Vector3(-t.z, 0, t.x).normalized * step_;
		}
		for (int i = 0; i < n; i++)
		{
			mPoints[i] += d[i];
		}
	}
}
