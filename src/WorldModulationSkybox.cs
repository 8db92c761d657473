using UnityEngine;

/// <summary>
/// The level's sky (WorldProperties.pMaterialSkybox), turning slowly while the world runs.
/// </summary>
public class WorldModulationSkybox
{
	static float fAngle;

	public static void initialize()
	{
		fAngle = 0f;
	}

	public static void reset()
	{
		RenderSettings.skybox = WorldProperties.pMaterialSkybox;
	}

	public static void update()
	{
		fAngle = (fAngle + Time.deltaTime * 0.5f) % 360f;
		RenderSettings.skybox.SetFloat("_Rotation", fAngle);
	}
}
