using UnityEngine;

/// <summary>
/// The loaded car (CarManager.pCarLoaded). The engine's physics is a stand-in, so the car moves by
/// its own code along the road's middle line (World.mMiddleDiscrete): fPosition is a point index
/// with a fraction, fSpeed metres per second along the road (negative in reverse). Its handling
/// (Defines.mCarHandling) and upgrades give top speed, acceleration, tank and health. In a race it
/// burns fuel as it goes (more with more gas; a faster car goes further on it), and a curve taken faster than the road's grip
/// allows hits it (Score.onHit). In the garage it stands still; on the main screen CarAI drives it
/// without fuel or damage. At a standstill the brake drives it backwards (Defines.fReverseAccFactor).
/// Where the road bends down faster than gravity pulls the car (a crest taken fast), the car takes
/// off: it flies on at its speed, falls by gravity, and lands where it meets the road again.
/// Its collider on a rigidbody meets the checkpoint and best triggers.
/// </summary>
public class Car : MonoBehaviour
{
	/// <summary>
	/// The pedals: the HUD's (UIHUD.bGasPressed, bBrakePressed) or CarAI's, pressed in by Defines'
	/// pedal steps and let go by their damping, each fixed step.
	/// </summary>
	public class Controller
	{
		bool bInput = true;
		bool bAI;
		public float fGas;
		public float fBrake;

		public void enableInput(bool input_, bool ai_)
		{
			bInput = input_;
			bAI = ai_;
		}

		public void update(Car car_)
		{
			bool gas = false, brake = false;

			if (bAI)
			{
				CarAI.drive(car_, ref gas, ref brake);
			}
			else if (bInput)
			{
				gas = UIHUD.bGasPressed;
				brake = UIHUD.bBrakePressed;
			}

			fGas = gas ? Mathf.Min(1f, fGas + Defines.fPedalPressAccelerateStep) : fGas * Defines.fPedalPressAccelerateDamping;
			fBrake = brake ? Mathf.Min(1f, fBrake + Defines.fPedalPressBrakeStep) : fBrake * Defines.fPedalPressBrakeDamping;
		}
	}

	const float fAccelerationPerTopSpeed = 0.2f;	// full gas from standstill: this part of the top speed each second
	const float fBrakeDeceleration = 22f;			// m/s2 at full brake
	const float fRollingDeceleration = 1.5f;		// m/s2 always
	const float fCoastDeceleration = 4f;			// m/s2 more off the gas (engine braking, air)
	const float fGravity = 9.81f;					// along the slope, and in the air
	const float fGripLateral = 60f;					// times the level's Defines.fTrackGripFactor, and the top speed's part of
													// Defines.fTopSpeedMinPossible: the lateral m/s2 the tyres hold
	const float fDriftRatio = 0.75f;				// above this part of the grip the car drifts
	const float fHitCooldown = 0.5f;				// seconds between hits; meanwhile the car slides at the grip's speed
	const float fFuelPerSecond = 380f;				// at top speed, times the handling's consumption (idle to full gas)

	public Color[] mCustomColorsDefault = { new Color(0.75f, 0.1f, 0.1f), new Color(0.9f, 0.9f, 0.9f) };
	public Color[] mCustomColors;
	public Controller mController;

	CarHandling pHandling;
	float fTopSpeed;
	float fAcceleration;
	float fFuelMax;
	float fFuel;
	float fHealthMax;
	float fHealth;
	float fAntiroll;
	float fGripMax;
	float fSpeed;
	float fPosition;
	float fPositionStart;
	float fTimeHit = -1f;
	bool bGarage;
	bool bMain;
	bool bDead;
	bool bDrifting;
	bool bAirborne;
	float fHeight;									// while airborne: the car's height and its vertical speed
	float fSpeedY;

	static float getUpgradeRatio(int car_index_, CarUpgrade.Type type_)
	{
		return Profile.mItemCar[car_index_].mUpgrades[(int)type_].getUpgrade() / (float)Defines.nMaxCarUpgrades;
	}

	/// <summary>
	/// Turn of the road in radians per metre at the point, over 8 m either side.
	/// </summary>
	public static float getCurvature(int disc_index_)
	{
		Vector3 d0 = World.mMiddleDiscrete.get(disc_index_) - World.mMiddleDiscrete.get(disc_index_ - 2);
		Vector3 d1 = World.mMiddleDiscrete.get(disc_index_ + 2) - World.mMiddleDiscrete.get(disc_index_);
		d0.y = 0f;
		d1.y = 0f;
		float l = (d0.magnitude + d1.magnitude) * 0.5f;
		return (l > 0f) ? Vector3.Angle(d0, d1) * Mathf.Deg2Rad / l : 0f;
	}

	/// <summary>
	/// Rise per metre of the road from the point to the next one.
	/// </summary>
	static float getSlope(int disc_index_)
	{
		Vector3 d = World.mMiddleDiscrete.get(disc_index_ + 1) - World.mMiddleDiscrete.get(disc_index_);
		float l = new Vector2(d.x, d.z).magnitude;
		return (l > 0f) ? d.y / l : 0f;
	}

	public void initialize(int car_index_, int disc_index_)
	{
		pHandling = Defines.mCarHandling[car_index_];
		mController = new Controller();
		mCustomColors = new Color[2];

		fTopSpeed = Mathf.Lerp(pHandling.fTopSpeedMin, pHandling.fTopSpeedMax, getUpgradeRatio(car_index_, CarUpgrade.Type.Top_Speed));
		fAcceleration = fTopSpeed * fAccelerationPerTopSpeed *
			Mathf.Lerp(1f, pHandling.fAccelerationMax / pHandling.fAccelerationMin, getUpgradeRatio(car_index_, CarUpgrade.Type.Acceleration));
		fFuelMax = Mathf.Lerp(pHandling.fFuelMin, pHandling.fFuelMax, getUpgradeRatio(car_index_, CarUpgrade.Type.Handling));
		fFuel = fFuelMax * Defines.fFuelStartRatio;
		fHealthMax = Mathf.Lerp(pHandling.fDamageMin, pHandling.fDamageMax, getUpgradeRatio(car_index_, CarUpgrade.Type.Stability));
		fHealth = fHealthMax;
		fAntiroll = Mathf.Lerp(Defines.fAntirollTopSpeedMinPossible, Defines.fAntirollTopSpeedMaxPossible,
			Mathf.InverseLerp(Defines.fTopSpeedMinPossible, Defines.fTopSpeedMaxPossible, fTopSpeed));
		fGripMax = fGripLateral * Defines.fTrackGripFactor[Profile.getLastLevelLoaded()] * DefinesRemote.fCarAmplifyGrip * fTopSpeed / Defines.fTopSpeedMinPossible;

		fPosition = fPositionStart = disc_index_;
		fSpeed = 0f;
		bAirborne = false;
		place();

		CarCustomize.applyColorsFromUserProfile(this, car_index_);
	}

	void place()
	{
		if (World.mMiddleDiscrete.numPoints() < 2)
		{
			return;
		}

		int i = (int)fPosition;
		Vector3 a = World.mMiddleDiscrete.get(i), b = World.mMiddleDiscrete.get(i + 1);

		transform.position = Vector3.Lerp(a, b, fPosition - i);
		if (bAirborne)
		{
			transform.position = new Vector3(transform.position.x, fHeight, transform.position.z);
		}
		if (b != a)
		{
			transform.rotation = Quaternion.LookRotation(b - a);
		}
	}

	void onHit(float over_)
	{
		// Twice the grip or more is the strongest hit.
		float ratio = Mathf.Clamp01(over_ - 1f);
		bool hard = ratio >= 0.5f;

		if (!DebugInfo.bNoDamage)
		{
			fHealth -= DefinesRemote.fCarImpactHealthMax * Mathf.Lerp(0.3f, 1f, ratio) * (hard ? 1f : Defines.fImpactHealthReductionFactorSoftDamage);
		}
		fSpeed *= Mathf.Lerp(1f, hard ? Defines.fSpeedReductionFactorAtSpeedMaxHard : Defines.fSpeedReductionFactorAtSpeedMaxSoft, fSpeed / fTopSpeed);
		fTimeHit = Time.time;

		Score.onHit(ratio, hard);
	}

	public void FixedUpdate()
	{
		int n = World.mMiddleDiscrete.numPoints();

		// A car CarManager has not loaded (initialize) stands still.
		if (bGarage || pHandling == null || n < 2)
		{
			return;
		}

		float dt = Time.fixedDeltaTime;
		int i = (int)fPosition;
		float slope = getSlope(i);
		float curvature = getCurvature(i);

		mController.update(this);

		bool engine = bMain || fFuel > 0f;
		float gas = (engine && !bDead) ? mController.fGas : 0f;
		float brake = bDead ? 1f : mController.fBrake;

		// In the air no pedal acts and the car keeps its speed.
		if (!bAirborne)
		{
			float a = gas * ((fSpeed >= -0.5f) ? fAcceleration * (1f - fSpeed / fTopSpeed) : fBrakeDeceleration) - fGravity * slope;
			float drive = gas;

			if (fSpeed > 0.5f || !engine || bDead)
			{
				fSpeed = Mathf.MoveTowards(fSpeed, 0f, brake * fBrakeDeceleration * dt);
			}
			else
			{
				// reverse: the brake drives the car backwards, the engine braking is off
				a -= brake * fAcceleration * Defines.fReverseAccFactor * (1f + fSpeed / Defines.fReverseMaxSpeed);
				drive = Mathf.Max(gas, brake);
			}
			fSpeed = Mathf.MoveTowards(fSpeed + a * dt, 0f, (fRollingDeceleration + fCoastDeceleration * (1f - drive)) * dt);
		}

		// the curve
		float lateral = fSpeed * fSpeed * curvature;
		bDrifting = !bAirborne && lateral > fDriftRatio * fGripMax;
		if (!bAirborne && lateral > fGripMax)
		{
			if (!bMain && !bDead && (fTimeHit < 0f || Time.time - fTimeHit > fHitCooldown))
			{
				onHit(lateral / fGripMax);
			}
			fSpeed = Mathf.Sign(fSpeed) * Mathf.Min(Mathf.Abs(fSpeed), Mathf.Sqrt(fGripMax / curvature));
		}

		if (!bMain && !bDead)
		{
			fFuel -= dt * Mathf.Abs(fSpeed) / fTopSpeed * Mathf.Lerp(pHandling.fFuelConsumptionMin, pHandling.fFuelConsumptionMax, gas) *
				fFuelPerSecond * Defines.fFuelStatConsume[Profile.getLastLevelLoaded()] * DebugInfo.fForceFuelConsumption;
			fFuel = Mathf.Max(fFuel, 0f);
		}

		// Along the road, from the wall behind the built road (InvisibleWall) to its end.
		float l = Vector3.Distance(World.mMiddleDiscrete.get(i + 1), World.mMiddleDiscrete.get(i));
		fPosition += fSpeed * dt / Mathf.Max(l, 0.1f);
		float min = World.nDiscIndexFirst + 2, max = n - 1;
		if (fPosition < min || fPosition > max)
		{
			fPosition = Mathf.Clamp(fPosition, min, max);
			fSpeed = 0f;
		}

		fly(i);
		place();
	}

	/// <summary>
	/// Past a point where the road bends down faster than gravity pulls at this speed, the car
	/// takes off along the slope it came up; in the air it falls and lands on the road below it.
	/// </summary>
	void fly(int disc_index_before_)
	{
		int i = (int)fPosition;

		if (!bAirborne)
		{
			if (i > disc_index_before_ && fSpeed * fSpeed * (getSlope(i) - getSlope(i - 1)) / Defines.fDiscreteLength < -fGravity)
			{
				bAirborne = true;
				fSpeedY = fSpeed * getSlope(i - 1);
				fHeight = World.mMiddleDiscrete.get(i).y + getSlope(i - 1) * (fPosition - i) * Defines.fDiscreteLength;
			}
			return;
		}

		float road = Vector3.Lerp(World.mMiddleDiscrete.get(i), World.mMiddleDiscrete.get(i + 1), fPosition - i).y;
		float dt = Time.fixedDeltaTime;
		fSpeedY -= fGravity * dt;
		fHeight += fSpeedY * dt;
		if (fHeight <= road || fSpeed <= 0f)
		{
			bAirborne = false;
		}
	}

	public void OnTriggerEnter(Collider other_)
	{
		if (bGarage || bMain || bDead)
		{
			return;
		}

		if (other_.gameObject.tag == Defines.sTagCheckpoint)
		{
			WorldSpecials.onCheckpoint(other_.gameObject);
		}
		else if (other_.gameObject.tag == Defines.sTagBest)
		{
			WorldSpecials.onNewBest(other_.gameObject);
		}
	}

	public void refuel(float fuel_)
	{
		fFuel = Mathf.Min(fFuel + fuel_, fFuelMax);
	}

	public float getCurrentSpeed()
	{
		return fSpeed;
	}

	public float getTopSpeed()
	{
		return fTopSpeed;
	}

	public float getBrakeDeceleration()
	{
		return fBrakeDeceleration;
	}

	public float getGripMax()
	{
		return fGripMax;
	}

	/// <summary>
	/// Metres along the road from where the car was spawned.
	/// </summary>
	public float getDistance()
	{
		return (fPosition - fPositionStart) * Defines.fDiscreteLength;
	}

	public float getFuel()
	{
		return fFuel;
	}

	public float getFuelMax()
	{
		return fFuelMax;
	}

	public float getHealth()
	{
		return fHealth;
	}

	public float getHealthMax()
	{
		return fHealthMax;
	}

	public bool isDrifting()
	{
		return bDrifting;
	}

	public bool isAirborne()
	{
		return bAirborne;
	}

	public float getAntiroll()
	{
		return fAntiroll;
	}

	public Vector3 getBodyCenter()
	{
		return transform.position + Vector3.up * 0.5f;
	}

	public int getClosestSegPointBodyIndex()
	{
		return Mathf.RoundToInt(fPosition);
	}

	public void onEnterGarage()
	{
		bGarage = true;
		fSpeed = 0f;
	}

	public void onExitGarage()
	{
		bGarage = false;
	}

	public void onEnterMain()
	{
		bMain = true;
		mController.enableInput(false, true);
	}

	public void onExitMain()
	{
		bMain = false;
		mController.enableInput(true, false);
	}

	/// <summary>
	/// The run is over: no more pedals, the car brakes to a stop.
	/// </summary>
	public void onDeath()
	{
		bDead = true;
	}
}
