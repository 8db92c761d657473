/*
 * Picks a graphics preset from the device class at startup, then tunes prop density to the
 * measured frame rate. initialize reads Device.getDeviceType and applies the High, Mid or Low
 * preset, which sets piece counts and lengths, prop chance factors, camera far clip and
 * post-processing, then stores that level in mPropsChance. During play, update re-measures FPS
 * every 4 s and moves mPropsChance one level at a time through the matching changeProps* method.
 * That method rewrites only the prop chance factors, so piece sizes and far clip keep their
 * startup values. reset restarts the evaluation window.
 */
using UnityEngine;

public class GraphicsSettings
{
	public static int nWorldPieces = 0; // (numbers greater or equal to 4 will create same number objects as props and possible specials, bad)
	public static int nLengthCar1FrontGame;
	public static int nWorldEnablePieceMinDistance;
	public static int nWorldPieceLength;
	public static float fChancePropsHighFactor;
	public static float fChancePropsNormalFactor;
	public static float fChancePropsLowFactor;
	public static float fChancePropsZeroFactor;
	public static float fChancePropsMax;

	private const float fTimeEvaluateMax = 4f;
	private const int nFPSLimit1 = 30;
	/// <summary>
	/// Between 30 and 35 FPS nothing changes, so a rate close to one limit does not flip the level
	/// on every evaluation.
	/// </summary>
	private const int nFPSLimit2 = 35;

	private static float fTimeEvaluate;

	/// <summary>
	/// Can climb to High even on a device that started at Mid or Low, because update steps up from
	/// any level below High.
	/// </summary>
	public static Device.Performance mPropsChance;

	private static void enableAntialising(bool enabled_)
	{
		if (enabled_) 
		{
			// Unity's multisample count: 2 samples when enabled and 0 for off; every preset here
			// passes false.
			QualitySettings.antiAliasing = 2;
		}
		else
		{
			QualitySettings.antiAliasing = 0;
		}
	}

	public static void initialize()
	{
		KitDebugInfo.d ("GraphicsSettings.initialize");

		Device.PostProcessing p = Device.PostProcessing.Yes;
		Device.Performance l_max = Device.Performance.High;
		Device.getDeviceType (ref l_max, ref p);
		bool post_processing = (p == Device.PostProcessing.Yes);
		// Any level other than High or Mid falls through to the Low preset.
		if (l_max == Device.Performance.High)
		{
			setGameSettingsHigh (post_processing);
		}
		else if (l_max == Device.Performance.Mid)
		{
			setGameSettingsMid (post_processing);
		}
		else
		{
			setGameSettingsLow (post_processing);
		}

		// This starts at the chosen preset, so the first evaluation under 30 FPS steps down from it.
		mPropsChance = l_max;
	}

	public static void setGameSettingsHigh(bool post_processing_)
	{
		KitDebugInfo.d ("GraphicsSettings.setGameSettingsHigh: bool post_processing_=" + post_processing_);

		nWorldPieces = 4;
		nLengthCar1FrontGame = 85;
		nWorldEnablePieceMinDistance = 80;
		nWorldPieceLength = 35;
		fChancePropsHighFactor = 90;
		fChancePropsNormalFactor = 1;
		fChancePropsLowFactor = 0.15f;
		fChancePropsZeroFactor = 0;
		fChancePropsMax = 90;
		GameCamera.pThis.pCamera.farClipPlane = 600f;

		PluginAmplifyColor.enableEffect(post_processing_);
		
		// let's try to save CPU time without effect on framerate

		enableAntialising(false);
	}

	public static void setGameSettingsMid(bool post_processing_)
	{
		KitDebugInfo.d ("GraphicsSettings.setGameSettingsMid: post_processing_=" + post_processing_);

		nWorldPieces = 3;
		nLengthCar1FrontGame = 44;
		nWorldEnablePieceMinDistance = 39;
		nWorldPieceLength = 27;
		fChancePropsHighFactor = 66.0f;
		fChancePropsNormalFactor = 0.5f;
		fChancePropsLowFactor = 0.1125f;
		fChancePropsZeroFactor = 0;
		fChancePropsMax = 66f;
		GameCamera.pThis.pCamera.farClipPlane = 220f;

		PluginAmplifyColor.enableEffect(post_processing_);

		// let's try to save CPU time without effect on framerate

		enableAntialising(false);
	}

	public static void setGameSettingsLow(bool post_processing_)
	{
		KitDebugInfo.d ("GraphicsSettings.setGameSettingsLow: post_processing_=" + post_processing_);

		nWorldPieces = 3;
		nLengthCar1FrontGame = 44;
		nWorldEnablePieceMinDistance = 39;
		nWorldPieceLength = 25;
		fChancePropsHighFactor = 50.0f;
		fChancePropsNormalFactor = 0.33f;
		fChancePropsLowFactor = 0.075f;
		fChancePropsZeroFactor = 0.0f;
		fChancePropsMax = 50f;
		GameCamera.pThis.pCamera.farClipPlane = 200f;

		PluginAmplifyColor.enableEffect(post_processing_);

		// let's try to save CPU time without effect on framerate

		enableAntialising(false);
	}

	public static void changePropsHigh()
	{
		fChancePropsHighFactor = 90;
		fChancePropsNormalFactor = 1;
		fChancePropsLowFactor = 0.15f;
		fChancePropsZeroFactor = 0;
		fChancePropsMax = 90;
	}

	public static void changePropsMid()
	{
		fChancePropsHighFactor = 66.0f;
		fChancePropsNormalFactor = 0.5f;
		fChancePropsLowFactor = 0.1125f;
		fChancePropsZeroFactor = 0;
		fChancePropsMax = 66f;
	}

	public static void changePropsLow()
	{
		fChancePropsHighFactor = 50.0f;
		fChancePropsNormalFactor = 0.33f;
		fChancePropsLowFactor = 0.075f;
		fChancePropsZeroFactor = 0.0f;
		fChancePropsMax = 50f;
	}

	public static void reset()
	{
		fTimeEvaluate = Time.time;
	}

	public static void update()
	{
		// Example: after a reset at 10 s, the first call past 14 s reads, say, 28 FPS on Mid and
		// moves to Low; the first call past 18 s reads 40 FPS and moves back to Mid.
		if (Time.time - fTimeEvaluate > fTimeEvaluateMax)
		{
			fTimeEvaluate = Time.time;

			int fps = DebugFPS.getFPS ();

			// A low rate while at Low, or a high rate while at High, leaves the level unchanged.
			if (fps < nFPSLimit1)
			{
				if (mPropsChance == Device.Performance.High)
				{
					mPropsChance = Device.Performance.Mid;
					changePropsMid ();
				}
				else if (mPropsChance == Device.Performance.Mid)
				{
					mPropsChance = Device.Performance.Low;
					changePropsLow ();
				}

			}
			else if (fps > nFPSLimit2)
			{
				if (mPropsChance == Device.Performance.Low)
				{
					mPropsChance = Device.Performance.Mid;
					changePropsMid ();
				}
				else if (mPropsChance == Device.Performance.Mid)
				{
					mPropsChance = Device.Performance.High;
					changePropsHigh ();
				}
			}
		}
	}
}
