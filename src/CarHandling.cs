using UnityEngine;

/// <summary>
/// One car's handling, built by Defines.Awake (Defines.mCarHandling[car]). Each Min/Max pair is the
/// range an upgrade moves the car through, from no upgrade (Min) to Defines.nMaxCarUpgrades (Max):
/// top speed (CarUpgrade.Type.Top_Speed), fuel (Handling), acceleration (Acceleration) and damage
/// the car takes before it explodes (Stability). mLights are the car's five stat lamps.
/// </summary>
public class CarHandling
{
	public float fCameraDistanceMin;		// camera distance behind the car, slow
	public float fCameraDistanceMax;		// and at top speed
	public float fCenterOfMassZ;			// centre of mass offset on the ground
	public float fCenterOfMassY;
	public float fCenterOfMassAirborneZ;	// and while airborne
	public float fCenterOfMassAirborneY;
	public float fWeightShiftZ;				// shift forward of the weight when braking
	public float fSideGripFront;			// sideways grip of the wheels
	public float fSideGripRear;
	public float fForwardGripFront;			// forward grip of the wheels
	public float fForwardGripRear;
	public float fMotorFront;				// share of the motor on each axle (0 or 1)
	public float fBrakeFront;				// share of the brakes on each axle (0 or 1)
	public float fMotorRear;
	public float fBrakeRear;
	public float fTopSpeedMin;				// top speed, units per second
	public float fTopSpeedMax;
	public float fAccelerationMin;			// motor force
	public float fAccelerationMax;
	public float fFuelConsumptionMin;		// fuel burned per unit driven
	public float fFuelConsumptionMax;
	public float fFuelMin;					// tank size (Defines.fFuelMinPossible..fFuelMaxPossible)
	public float fFuelMax;
	public float fBrakeMin;					// brake force
	public float fBrakeMax;
	public float fDamageMin;				// health (Defines.fDamageMinPossible..fDamageMaxPossible)
	public float fDamageMax;
	public float fDownforceAirborne;		// force pulling the car down while airborne
	public float fFuelRangePercent;			// width of the fuel stat window, percent
	public float fDownforceGround;			// force pulling the car down on the ground
	public Lamps[] mLights;

	public CarHandling(float camera_distance_min_, float camera_distance_max_,
		float center_of_mass_z_, float center_of_mass_y_, float center_of_mass_airborne_z_, float center_of_mass_airborne_y_,
		float weight_shift_z_, float side_grip_front_, float side_grip_rear_, float forward_grip_front_, float forward_grip_rear_,
		float motor_front_, float brake_front_, float motor_rear_, float brake_rear_,
		float top_speed_min_, float top_speed_max_, float acceleration_min_, float acceleration_max_,
		float fuel_consumption_min_, float fuel_consumption_max_, float fuel_min_, float fuel_max_,
		float brake_min_, float brake_max_, float damage_min_, float damage_max_,
		float downforce_airborne_, float fuel_range_percent_, float downforce_ground_)
	{
		fCameraDistanceMin = camera_distance_min_;
		fCameraDistanceMax = camera_distance_max_;
		fCenterOfMassZ = center_of_mass_z_;
		fCenterOfMassY = center_of_mass_y_;
		fCenterOfMassAirborneZ = center_of_mass_airborne_z_;
		fCenterOfMassAirborneY = center_of_mass_airborne_y_;
		fWeightShiftZ = weight_shift_z_;
		fSideGripFront = side_grip_front_;
		fSideGripRear = side_grip_rear_;
		fForwardGripFront = forward_grip_front_;
		fForwardGripRear = forward_grip_rear_;
		fMotorFront = motor_front_;
		fBrakeFront = brake_front_;
		fMotorRear = motor_rear_;
		fBrakeRear = brake_rear_;
		fTopSpeedMin = top_speed_min_;
		fTopSpeedMax = top_speed_max_;
		fAccelerationMin = acceleration_min_;
		fAccelerationMax = acceleration_max_;
		fFuelConsumptionMin = fuel_consumption_min_;
		fFuelConsumptionMax = fuel_consumption_max_;
		fFuelMin = fuel_min_;
		fFuelMax = fuel_max_;
		fBrakeMin = brake_min_;
		fBrakeMax = brake_max_;
		fDamageMin = damage_min_;
		fDamageMax = damage_max_;
		fDownforceAirborne = downforce_airborne_;
		fFuelRangePercent = fuel_range_percent_;
		fDownforceGround = downforce_ground_;
	}

	public void setLights(Lamps l1_, Lamps l2_, Lamps l3_, Lamps l4_, Lamps l5_)
	{
		mLights = new Lamps[] { l1_, l2_, l3_, l4_, l5_ };
	}
}
