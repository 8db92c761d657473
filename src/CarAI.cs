using UnityEngine;

/// <summary>
/// Drives a car without the player (the main screen's demo, DebugInfo.bForceAI): it gases while the
/// car is slower than the road ahead allows and brakes when faster. The road ahead allows, at each
/// point within the braking distance, the speed its curve holds plus what braking wins back
/// before it.
/// </summary>
public class CarAI
{
	static float fSafety;
	static float fGasBelow;

	public static void initialize()
	{
		// Part of the grip and of the brakes the AI counts on, and the part of the allowed speed
		// below which it gases.
		fSafety = 0.8f;
		fGasBelow = 0.95f;
	}

	public static void drive(Car car_, ref bool gas_, ref bool brake_)
	{
		float v = car_.getCurrentSpeed();
		float grip = car_.getGripMax() * fSafety;
		float decel = car_.getBrakeDeceleration() * fSafety;
		float allowed = car_.getTopSpeed();
		int from = car_.getClosestSegPointBodyIndex();
		int ahead = (int)(v * v / (2f * decel) / Defines.fDiscreteLength) + 2;

		for (int k = 0; k <= ahead; k++)
		{
			float c = Car.getCurvature(from + k);
			if (c > 0f)
			{
				allowed = Mathf.Min(allowed, Mathf.Sqrt(grip / c + 2f * decel * k * Defines.fDiscreteLength));
			}
		}

		gas_ = v < allowed * fGasBelow;
		brake_ = v > allowed;
	}
}
