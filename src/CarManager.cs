using UnityEngine;

/// <summary>
/// Scene singleton reached through pThis, which Awake sets. loadCar replaces the loaded car
/// (pCarLoaded) with a new one from its prefab (Defines.sCarPrefabsPath plus the car index), which
/// holds the Car and its collider on a rigidbody. enableCar shows or hides the car,
/// now or after a delay, and a car loaded later takes the same state.
/// </summary>
public class CarManager : MonoBehaviour
{
	public static CarManager pThis;
	public static Car pCarLoaded;

	private bool bEnabled = true;
	private float fTimeEnable = -1f;

	public void Awake()
	{
		pThis = this;
	}

	/// <summary>
	/// Spawns the car at the road point disc_index_. measure_time_ shows the load time
	/// (DebugInfo.onMeasureTimeStart, onMeasureTimeEnd).
	/// </summary>
	public static void loadCar(int car_index_, int disc_index_, bool measure_time_)
	{
		if (measure_time_)
		{
			DebugInfo.onMeasureTimeStart();
		}

		if (DebugInfo.nForceLoadCar != -1)
		{
			car_index_ = DebugInfo.nForceLoadCar;
		}

		if (pCarLoaded != null)
		{
			pCarLoaded.gameObject.SetActive(false);
			Destroy(pCarLoaded.gameObject);
		}

		GameObject obj = (GameObject)Instantiate(Resources.Load<GameObject>(Defines.sCarPrefabsPath + car_index_));
		obj.name = "Car " + car_index_;
		pCarLoaded = obj.GetComponent<Car>();

		Profile.setLastCarLoaded(car_index_);
		pCarLoaded.initialize(car_index_, disc_index_);
		obj.SetActive(pThis.bEnabled);

		KitDebugInfo.d("CarManager.loadCar: car=" + car_index_ + ", disc_index=" + disc_index_);

		if (measure_time_)
		{
			DebugInfo.onMeasureTimeEnd();
		}
	}

	public void enableCar(bool enable_)
	{
		enableCar(enable_, 0f);
	}

	public void enableCar(bool enable_, float delay_)
	{
		bEnabled = enable_;
		fTimeEnable = Time.time + delay_;

		if (delay_ <= 0f)
		{
			applyEnable();
		}
	}

	void applyEnable()
	{
		fTimeEnable = -1f;

		if (pCarLoaded != null)
		{
			pCarLoaded.gameObject.SetActive(bEnabled);
		}
	}

	public void Update()
	{
		if (fTimeEnable >= 0f && Time.time >= fTimeEnable)
		{
			applyEnable();
		}
	}
}
