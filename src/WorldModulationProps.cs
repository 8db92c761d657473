using UnityEngine;

/// <summary>
/// How thick props grow along the road. Layer 0 takes the high chance of GraphicsSettings, layer 1
/// the normal one, layer 2 the low one and layer 3 the zero one; a slow wave along the road, whose
/// phase each run draws anew, thickens and thins them, up to GraphicsSettings.fChancePropsMax.
/// </summary>
public class WorldModulationProps
{
	static float fPhase;

	public static void initialize()
	{
		fPhase = 0f;
	}

	public static void reset()
	{
		fPhase = KitRand.randFloat(0f, 2f * Mathf.PI);
	}

	/// <summary>
	/// Chance in percent of a prop of the layer at the point.
	/// </summary>
	public static float getChance(int layer_, int disc_index_)
	{
		float f = (layer_ == 0) ? GraphicsSettings.fChancePropsHighFactor :
			((layer_ == 1) ? GraphicsSettings.fChancePropsNormalFactor :
			((layer_ == 2) ? GraphicsSettings.fChancePropsLowFactor : GraphicsSettings.fChancePropsZeroFactor));
		return Mathf.Min(f * (1f + 0.5f * Mathf.Sin(disc_index_ * 0.02f + fPhase)), GraphicsSettings.fChancePropsMax);
	}
}
