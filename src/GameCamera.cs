using UnityEngine;

/// <summary>
/// Scene singleton reached through pThis, which Awake sets; pCamera is the Camera on its object.
/// The camera stays blocked (off) from initialize until deblockCamera, and nFrames counts the fixed
/// steps since then. Each mode frames the loaded car: Game follows behind it, further back the
/// faster it goes (the car's handling camera distances); Demo and Death circle it slowly; Garage
/// circles it at the garage rotate factor, and a drag on the garage stops the turn, which then
/// picks up again.
/// </summary>
public class GameCamera : MonoBehaviour
{
	public enum Mode
	{
		Game,
		Demo,
		Garage,
		Death,
	}

	public static GameCamera pThis;
	public static int nFrames;

	public Camera pCamera;

	private const float fRotateSpeedGarage = 12f;	// degrees per second
	private const float fRotateSpeedDemo = 6f;
	private const float fRotateFactorSlow = 0.25f;
	private const float fFollow = 4f;				// how fast the camera closes on where it should be

	private Mode mMode;
	private bool bBlocked;
	private bool bSnap;
	private float fAngle;
	private float fRotateFactor;
	private float fRotateSpeed;
	private float fOrbitSign;

	public void Awake()
	{
		pThis = this;
	}

	public void initialize()
	{
		if (pCamera == null)
		{
			pCamera = GetComponent<Camera>();
		}
		if (pCamera == null)
		{
			pCamera = gameObject.AddComponent<Camera>();
		}

		bBlocked = true;
		pCamera.enabled = false;
		nFrames = 0;
		mMode = Mode.Demo;
		fRotateFactor = 1f;
		fRotateSpeed = 1f;
		fOrbitSign = 1f;
		bSnap = true;
	}

	/// <summary>
	/// After a level or the garage loaded: the camera jumps to its place instead of moving there.
	/// </summary>
	public void reset()
	{
		bSnap = true;
	}

	public void deblockCamera()
	{
		KitDebugInfo.d("GameCamera.deblockCamera");

		bBlocked = false;
		pCamera.enabled = true;
	}

	/// <summary>
	/// snap_ puts the camera in place at once; orbit_sign_ is the way Demo, Garage and Death circle.
	/// </summary>
	public void setMode(Mode mode_, bool snap_ = false, int orbit_sign_ = 1)
	{
		mMode = mode_;
		bSnap = bSnap || snap_;
		fOrbitSign = orbit_sign_;
	}

	public void setGarageRotateFactorNormal()
	{
		fRotateFactor = 1f;
	}

	public void setGarageRotateFactorSlow()
	{
		fRotateFactor = fRotateFactorSlow;
	}

	public void onGarageDragDown()
	{
		fRotateSpeed = 0f;
	}

	public void FixedUpdate()
	{
		if (!bBlocked)
		{
			nFrames++;
		}
	}

	public void Update()
	{
		Car car = CarManager.pCarLoaded;

		if (car == null)
		{
			return;
		}

		float dt = Time.deltaTime;
		Vector3 target = car.transform.position + Vector3.up;
		Vector3 forward = car.transform.forward;
		Vector3 position;

		if (mMode == Mode.Game)
		{
			CarHandling h = Defines.mCarHandling[Profile.getLastCarLoaded()];
			float distance = Mathf.Lerp(h.fCameraDistanceMin, h.fCameraDistanceMax, Mathf.Abs(car.getCurrentSpeed()) / car.getTopSpeed()) *
				Defines.fDistCarCamFactorGame_Else;
			position = target - forward * distance + Vector3.up * (distance * 0.5f);
		}
		else
		{
			float speed = (mMode == Mode.Garage) ? fRotateSpeedGarage * fRotateFactor * fRotateSpeed : fRotateSpeedDemo;
			fRotateSpeed = Mathf.MoveTowards(fRotateSpeed, 1f, dt * 0.5f);
			fAngle += fOrbitSign * speed * dt;
			position = target + Quaternion.Euler(0f, fAngle, 0f) * (forward * 8f) + Vector3.up * 2.5f;
		}

		Transform t = pCamera.transform;
		if (bSnap)
		{
			bSnap = false;
			t.position = position;
		}
		else
		{
			t.position = Vector3.Lerp(t.position, position, Mathf.Clamp01(fFollow * dt));
		}
		if (target != t.position)
		{
			t.rotation = Quaternion.LookRotation(target - t.position);
		}
	}
}
