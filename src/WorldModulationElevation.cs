using UnityEngine;

/// <summary>
/// Hills beside the road rise and fall along it: before World builds a piece, apply scales the
/// level's side camber amplitude by a slow wave, whose phase each run draws anew.
/// </summary>
public class WorldModulationElevation
{
	static float[] fBase;
	static float fPhase;

	public static void initialize()
	{
		fBase = new float[2];
		fPhase = 0f;
	}

	/// <summary>
	/// Call after the level's properties are loaded: keeps their amplitudes as the base.
	/// </summary>
	public static void reset()
	{
		fBase[0] = WorldProperties.fSideCurveCamberAmp[0];
		fBase[1] = WorldProperties.fSideCurveCamberAmp[1];
		fPhase = KitRand.randFloat(0f, 2f * Mathf.PI);
	}

	public static void apply(int disc_index_)
	{
		float f = 1f + 0.5f * Mathf.Sin(disc_index_ * 0.005f + fPhase);
		WorldProperties.fSideCurveCamberAmp[0] = fBase[0] * f;
		WorldProperties.fSideCurveCamberAmp[1] = fBase[1] * f;
	}
}
