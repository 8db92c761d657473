using UnityEngine;

/// <summary>
/// The colour-grading effect (AmplifyColorEffect) on the game camera: on or off by the graphics
/// settings, and its look-up texture per level and for the garage, loaded from Resources.
/// GameCamera must be initialized first.
/// </summary>
public class PluginAmplifyColor
{
	private const string sPathTextureLevel = "Textures/AmplifyColor/LUT Level ";
	private const string sPathTextureGarage = "Textures/AmplifyColor/LUT Garage";

	private static AmplifyColorEffect pEffect;

	public static void initialize()
	{
		KitDebugInfo.d("PluginAmplifyColor.initialize");

		GameObject camera = GameCamera.pThis.pCamera.gameObject;
		pEffect = camera.GetComponent<AmplifyColorEffect>();
		if (pEffect == null)
		{
			pEffect = camera.AddComponent<AmplifyColorEffect>();
		}
	}

	public static void enableEffect(bool enable_)
	{
		KitDebugInfo.d("PluginAmplifyColor.enableEffect: " + enable_);

		pEffect.enabled = enable_;
	}

	public static bool isEnabledEffect()
	{
		return pEffect.enabled;
	}

	/// level_index_ is zero-based; level 0 loads "LUT Level 1".
	public static void setEffectTextureLevel(int level_index_)
	{
		setTexture(sPathTextureLevel + (level_index_ + 1));
	}

	public static void setEffectTextureGarage()
	{
		setTexture(sPathTextureGarage);
	}

	private static void setTexture(string path_)
	{
		KitDebugInfo.d("PluginAmplifyColor.setTexture: " + path_);

		pEffect.LutTexture = Resources.Load<Texture>(path_);
	}
}
