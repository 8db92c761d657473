/*
 * On each physics step, applies opposite forces at the two wheels of an axle in proportion to the
 * difference in their suspension travel. It does nothing below a speed cutoff or when a wheel is
 * unassigned.
 */
using UnityEngine;

public class AntirollBar : MonoBehaviour
{
	public Car car;
	public WheelCollider WheelL;
	public WheelCollider WheelR;

	WheelHit hit;

	float travelL;
	float travelR;

	bool groundedL = false;
	bool groundedR = false;

	public void FixedUpdate() {
		if (WheelL == null || WheelR == null) { return; }

		if (Mathf.Abs(car.getCurrentSpeed()) < Defines.fAntirollMinSpeedCutoff) { return; }

		groundedL = WheelL.GetGroundHit (out hit);
		// Travel is measured as a fraction of the suspension distance. A wheel off the ground
		// keeps its last computed value.
		if (groundedL) { travelL = (-WheelL.transform.InverseTransformPoint(hit.point).y - WheelL.radius) / WheelL.suspensionDistance; }

		groundedR = WheelR.GetGroundHit (out hit);
		if (groundedR) { travelR = (-WheelR.transform.InverseTransformPoint(hit.point).y - WheelR.radius) / WheelR.suspensionDistance; }

		// For example, travel of 0.6 against 0.2 with antiroll 5000 gives 2000. The left wheel is
		// then pushed down and the right wheel up.
		float antiRollForce = (travelL - travelR) * CarManager.pCarLoaded.getAntiroll();

		if (groundedL) { rigidbody.AddForceAtPosition(WheelL.transform.up * -antiRollForce, WheelL.transform.position); }
		if (groundedR) { rigidbody.AddForceAtPosition(WheelR.transform.up * antiRollForce, WheelR.transform.position); }
	}
} // AntirollBar
