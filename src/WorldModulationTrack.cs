using UnityEngine;

/// <summary>
/// The ground beside the track widens and narrows along it: before World builds a piece, apply
/// scales the level's side strip width by a slow wave, whose phase each run draws anew.
/// </summary>
public class WorldModulationTrack
{
	static float[] fBase;
	static float fPhase;

	public static void initialize()
	{
		fBase = new float[2];
		fPhase = 0f;
	}

	/// <summary>
	/// Call after the level's properties are loaded: keeps their strip widths as the base.
	/// </summary>
	public static void reset()
	{
		fBase[0] = WorldProperties.fSideSkewStep[0];
		fBase[1] = WorldProperties.fSideSkewStep[1];
		fPhase = KitRand.randFloat(0f, 2f * Mathf.PI);
	}

	public static void apply(int disc_index_)
	{
		float f = 1f + 0.25f * Mathf.Sin(disc_index_ * 0.003f + fPhase);
		WorldProperties.fSideSkewStep[0] = fBase[0] * f;
		WorldProperties.fSideSkewStep[1] = fBase[1] * f;
	}
}
