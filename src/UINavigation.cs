using UnityEngine;

/// <summary>
/// The left and right arrows. In the garage they switch the loaded car to the previous or next
/// one; on the levels screen they scroll the levels list by one. startSelectLastValid goes back to
/// the last car or level the player may use. While the list scrolls, navigation counts as
/// animating, which blocks the other buttons (KitAnimationTransitions.isAnimating).
/// </summary>
public class UINavigation : UIBaseModule
{
	public enum Mode
	{
		CarUnlocked,
		LevelUnlocked,
	}

	private bool bGarage;

	public KitScrollList levels
	{
		get { return UIManager.pThis.moduleLevels.list; }
	}

	public override void initialize()
	{
		bGarage = true;
	}

	public void setModeGarage()
	{
		bGarage = true;
	}

	public void setModeLevels()
	{
		bGarage = false;
	}

	public bool isAnimating()
	{
		return !bGarage && levels != null && !levels.isStable();
	}

	/// <summary>
	/// Loads the car delta_ places away (clamped to the ten cars) into the garage.
	/// </summary>
	public void onClickGarage(int delta_)
	{
		int nCar = Mathf.Clamp(Profile.getLastCarLoaded() + delta_, 0, Defines.nCars - 1);

		if (nCar == Profile.getLastCarLoaded())
		{
			return;
		}

		Profile.setLastCarLoaded(nCar);
		CarManager.loadCar(nCar, World.getInitialCarSpawnIndexGarage(nCar), false);
		CarManager.pCarLoaded.onEnterGarage();

		UIManager.pThis.updateUIGarage();
	}

	void onClickLevels(int delta_)
	{
		levels.scrollToItem(levels.getItemIndex() + delta_, LeanTweenType.easeInOutExpo, true, KitScrollList.fSnapDuration);
	}

	void onClickArrow(int delta_)
	{
		if (KitAnimationTransitions.isAnimating())
		{
			return;
		}

		if (bGarage)
		{
			// The garage tutorials hold the player on the hinted car.
			if (UIManager.pThis.moduleTutorials.blockGarageDrag())
			{
				return;
			}
			onClickGarage(delta_);
		}
		else
		{
			onClickLevels(delta_);
		}

		SoundManager.onButton1();
	}

	public void onClickLeft()
	{
		onClickArrow(-1);
	}

	public void onClickRight()
	{
		onClickArrow(1);
	}

	/// <summary>
	/// Back from a car or level the player cannot use yet to the last valid one.
	/// </summary>
	public void startSelectLastValid(Mode mode_)
	{
		if (mode_ == Mode.CarUnlocked)
		{
			onClickGarage(Profile.getLastValidSelectedCar() - Profile.getLastCarLoaded());
		}
		else
		{
			levels.scrollToItem(Profile.getLastValidSelectedLevel(), LeanTweenType.easeInOutExpo, true, KitScrollList.fSnapDuration);
		}
	}
}
