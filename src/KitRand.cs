using UnityEngine;

/// <summary>
/// Random numbers through the engine's generator.
/// </summary>
public class KitRand
{
	/// <summary>
	/// A percentage roll in [0, 100): randChance() &lt; 60f holds 60% of the time.
	/// </summary>
	public static float randChance()
	{
		return Random.Range(0f, 100f);
	}

	/// <summary>
	/// A value in [from_, from_ + range_]: randFloat(-1f, 2f) lies within -1 and 1.
	/// </summary>
	public static float randFloat(float from_, float range_)
	{
		return from_ + Random.Range(0f, range_);
	}
}
