using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One car with its cup on a level card: the cup is lit when the car has won it on that level,
/// except while the cup still waits for its explosion on the levels screen.
/// </summary>
public class UIPairCarCup : MonoBehaviour
{
	public Image car;
	public Image cup;

	public void initialize()
	{
		car.color = UIManager.pThis.imagesTint;
	}

	/// <summary>
	/// highlight_ marks the car in the highlight colour; hide_car_ leaves only the cup.
	/// </summary>
	public void updateUI(int level_index_, int car_index_, Sprite sprite_off_, bool highlight_, bool hide_car_)
	{
		bool bOn = Profile.hasCup(level_index_, car_index_) && !UILevels.LevelCupsToExplode.contains(level_index_, car_index_);

		cup.sprite = bOn ? UIManager.pThis.spriteCupMediumOnLevels : sprite_off_;

		car.sprite = UIManager.pThis.getSpriteCar(car_index_);
		car.color = highlight_ ? UIManager.pThis.mColorHighlightCar : UIManager.pThis.imagesTint;
		car.enabled = !hide_car_;
	}
}
