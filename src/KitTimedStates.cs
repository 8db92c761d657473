using UnityEngine;

/// <summary>
/// A row of timed steps: step i lasts mDurations[i] seconds of game time, then its callback runs
/// and the next step starts. The owner calls update() each tick until finished(); stop() ends the
/// row at once, so the remaining callbacks never run.
/// </summary>
public class KitTimedStates
{
	private float[] mDurations;
	private KitTimedStatesDelegateEnd[] mDelegates;

	private int nState;
	private float fTimeStateStart;

	public KitTimedStates(float[] durations_, KitTimedStatesDelegateEnd[] delegates_)
	{
		mDurations = durations_;
		mDelegates = delegates_;
		nState = mDurations.Length;
	}

	public void start()
	{
		nState = 0;
		fTimeStateStart = Time.time;
	}

	public void stop()
	{
		nState = mDurations.Length;
	}

	public bool finished()
	{
		return nState >= mDurations.Length;
	}

	/// <summary>
	/// Runs at most one step's callback per call; the next step is timed from the moment the
	/// previous one was due, so a late tick does not stretch the row.
	/// </summary>
	public void update()
	{
		if (finished() || Time.time - fTimeStateStart < mDurations[nState])
		{
			return;
		}

		fTimeStateStart += mDurations[nState];
		nState++;

		if (mDelegates[nState - 1] != null)
		{
			mDelegates[nState - 1]();
		}
	}
}
