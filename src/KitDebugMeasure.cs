/*
 * Records labelled snapshots of real time and managed memory, then formats the change between each
 * pair of consecutive snapshots into one log line; a disabled instance records and reports
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class KitDebugMeasure
{
	private bool bEnabled;

	private string sLabel; // optional

	/// <summary>
	/// Parallel to mTimesSec and mAllocatedKB: index i in each list belongs to the same snapshot
	/// call.
	/// </summary>
	private List<string> mLabels;

	private List<float> mTimesSec;
	private List<float> mAllocatedKB;

	public KitDebugMeasure(string label_, bool enabled_)
	{
		bEnabled = enabled_;

		sLabel = label_;

		mLabels = new List<string>();

		mTimesSec = new List<float>();
		mAllocatedKB = new List<float>();
	}

	private string report(List<float> list_, bool time_)
	{
		if (!bEnabled)
		{
			return string.Empty;
		}

		if (list_ == null)
		{
			return string.Empty;
		}

		float ftotal,
			fdelta;
		string s;
		int i;
		int n = list_.Count;

		if (n <= 1)
		{
			return string.Empty;
		}

		// Example: snapshots "a" at 1.0 s, "b" at 1.5 s and "c" at 3.0 s give a total of 2.0 s and
		// "b-a=25.0%, c-b=75.0%".
		ftotal = list_[n - 1] - list_[0];

		s = "[DebugMeasure: " + sLabel + "]: total=";

		if (time_)
		{
			s += KitUtil.getTimeFormattedMinSecDec(ftotal, true) + "s, ";
		}
		else
		{
			s += KitUtil.getNumberFormatted((int)ftotal) + "K, ";
		}

		for (i = 0; i < n - 1; i++)
		{
			fdelta = list_[i + 1] - list_[i];

			s += mLabels[i + 1] + "-" + mLabels[i] + "=";

			if (time_)
			{
				float percent = 100f * fdelta / ftotal;
				s += (percent).ToString("00.0") + "%";
			}
			else
			{
				s += KitUtil.getNumberFormatted((int)fdelta) + "K";
			}

			if (i < n - 2)
			{
				s += ", ";
			}
		}

		return s;
	}

	public void snapshot(string label_)
	{
		if (!bEnabled)
		{
			return;
		}

		if (mTimesSec == null)
		{
			return;
		}

		mLabels.Add(label_);

		mTimesSec.Add(Time.realtimeSinceStartup);
		// GetTotalMemory returns a long that is divided by 1024 in integer arithmetic, so the
		// stored value is whole kilobytes.
		mAllocatedKB.Add((float)(System.GC.GetTotalMemory(false) / 1024));
	}

	/// <summary>
	/// Indexes are snapshot positions in call order, and there is no range check.
	/// </summary>
	public float getTime(int index1_, int index2_)
	{
		return mTimesSec[index2_] - mTimesSec[index1_];
	}

	public float getMemoryKB(int index1_, int index2_)
	{
		return mAllocatedKB[index2_] - mAllocatedKB[index1_];
	}

	public void reportTime()
	{
		if (!bEnabled)
		{
			return;
		}

		KitDebugInfo.d("\n" + report(mTimesSec, true) + "\n");
	}

	public void reportMemory()
	{
		if (!bEnabled)
		{
			return;
		}

		KitDebugInfo.d("\n" + report(mAllocatedKB, false) + "\n");
	}
}
