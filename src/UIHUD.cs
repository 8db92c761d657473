using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The race HUD. Its element groups, in show's order: the gas and brake pedals, the fuel bar, the
/// distance with speed and coins earned, the pause button, the minimap (when the profile's setting
/// is on), the damage bar, the cup tip and the challenge tip. The pedals set bGasPressed and
/// bBrakePressed, which the car's controller reads each step. Update follows the loaded car and
/// Score: the fuel bar is as wide as the car's tank and refills visibly, flashes when empty; the
/// damage bar shows the health left and flashes on hits; a cup won or a challenge completed in the
/// run shows in its tip; a checkpoint and a new best show for a moment.
/// </summary>
public class UIHUD : UIBaseModule
{
	public static bool bGasPressed;
	public static bool bBrakePressed;

	private const float fDurationCheckpoint = 1.5f;

	public RectTransform pedals;
	public Image pedalGas;
	public Image pedalBrake;
	public Text textGas;
	public Text textBrake;

	public RectTransform fuel;
	public RectTransform fuelBar;
	public Image fuelBarImage;

	public RectTransform distance;
	public Text textDistance;
	public Text textSpeed;
	public Text textCoins;

	public RectTransform pause;

	public RectTransform damage;
	public RectTransform damageBar;
	public Image damageBarImage;

	public RectTransform cup;
	public Text textCup;

	public RectTransform challenge;
	public Text textChallenge;

	public RectTransform newBest;
	public Text textNewBest;

	public RectTransform checkpoint;

	private VRAchievement pChallenge;
	private bool bChallengeCompleted;

	private float fCupDistance;
	private bool bCupBefore;
	private bool bCupWon;

	private float fFuelShown;
	private float fCoinsShown;
	private float fCoinsSpeed;

	private float fTimeFlashFuel;
	private float fTimeNewBest;
	private float fTimeCheckpoint;
	private float fTimeCup;

	private LTDescr pTweenDamage;

	void setPedal(Image pedal_, bool on_)
	{
		pedal_.rectTransform.localScale = on_ ? UIDefines.mHUDScalePedalOn : UIDefines.mHUDScalePedalOff;
		pedal_.color = on_ ? UIManager.pThis.mHUDPedalColorOn : UIManager.pThis.mHUDPedalColorOff;
	}

	void releasePedals()
	{
		bGasPressed = false;
		bBrakePressed = false;
		setPedal(pedalGas, false);
		setPedal(pedalBrake, false);
	}

	public override void initialize()
	{
		KitUtil.enhance(textGas.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(textBrake.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(textDistance.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(textSpeed.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(textCoins.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1f);
		KitUtil.enhance(textCup.gameObject, false, false, false, UIManager.pThis.mColorText4, true, 1f);
		KitUtil.enhance(textChallenge.gameObject, false, false, false, UIManager.pThis.mColorText4, true, 1f);
		KitUtil.enhance(textNewBest.gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1.2f);

		textGas.text = Strings.sAcc;
		textBrake.text = Strings.sBrake;
		textNewBest.text = Strings.sNewBest;

		pChallenge = null;
		onPlay();
	}

	/// <summary>
	/// The tint given to all images is taken back from the pedals: they keep their own colours.
	/// </summary>
	public void onTintDone()
	{
		releasePedals();
	}

	/// <summary>
	/// A new run: the car and level about to race, nothing pressed, flashed or shown yet.
	/// </summary>
	public void onPlay()
	{
		int nLevel = Profile.getLastValidSelectedLevel();
		int nCar = Profile.getLastValidSelectedCar();

		releasePedals();

		fCupDistance = DefinesRemote.getDistanceRequiredForCup(nLevel, nCar);
		bCupBefore = Profile.hasCup(nLevel, nCar);
		bCupWon = false;
		bChallengeCompleted = false;

		fFuelShown = -1f;
		fCoinsShown = 0f;
		fCoinsSpeed = 0f;
		textCoins.text = "0";

		fTimeFlashFuel = -1f;
		fTimeNewBest = -1f;
		fTimeCheckpoint = -1f;
		fTimeCup = -1f;

		fuelBarImage.enabled = true;
		textCup.text = Strings.getCupMessage((int)fCupDistance, Profile.getCupsWon() == 0);
	}

	public void show(bool pedals_, bool fuel_, bool distance_, bool pause_, bool minimap_, bool damage_,
					 bool tip_cup_, bool tip_challenge_)
	{
		bool bShow = pedals_ || fuel_ || distance_ || pause_ || minimap_ || damage_ || tip_cup_ || tip_challenge_;

		if (!pedals_)
		{
			releasePedals();
		}

		KitAnimationTransitions.animate(pedals.gameObject, pedals_);
		KitAnimationTransitions.animate(fuel.gameObject, fuel_);
		KitAnimationTransitions.animate(distance.gameObject, distance_);
		KitAnimationTransitions.animate(pause.gameObject, pause_);
		KitAnimationTransitions.animate(damage.gameObject, damage_);
		KitAnimationTransitions.animate(cup.gameObject, tip_cup_ || (bShow && fTimeCup >= 0f));
		KitAnimationTransitions.animate(challenge.gameObject, tip_challenge_ && pChallenge != null);
		if (!bShow)
		{
			KitAnimationTransitions.animate(newBest.gameObject, false);
			KitAnimationTransitions.animate(checkpoint.gameObject, false);
		}

		Minimap.pThis.show(minimap_ && Profile.bMinimap);

		base.show(bShow);
	}

	public bool isPauseButtonVisible()
	{
		return KitAnimationTransitions.isShown(pause.gameObject);
	}

	public void onClickPause()
	{
		if (UIManager.pThis.getLocation() != UILocation.InGame)
		{
			return;
		}

		releasePedals();

		GameManager.pThis.setGameStatePause(true);

		SoundManager.onButton1();
	}

	// Pedals: pressed only while they are shown.

	void pressPedal(bool gas_, bool on_)
	{
		if (on_ && !KitAnimationTransitions.isShown(pedals.gameObject))
		{
			return;
		}

		if (gas_)
		{
			bGasPressed = on_;
		}
		else
		{
			bBrakePressed = on_;
		}
		setPedal(gas_ ? pedalGas : pedalBrake, on_);
	}

	public void onPressGas()
	{
		pressPedal(true, true);
	}

	public void onReleaseGas()
	{
		pressPedal(true, false);
	}

	public void onPressBrake()
	{
		pressPedal(false, true);
	}

	public void onReleaseBrake()
	{
		pressPedal(false, false);
	}

	// Race events

	/// <summary>
	/// ratio_ is the hit's strength, 0 to 1; a hard hit flashes the damage bar longer.
	/// </summary>
	public void onHit(float ratio_, bool hard_)
	{
		if (pTweenDamage != null && LeanTween.isTweening(pTweenDamage.id))
		{
			LeanTween.cancel(pTweenDamage.id, false);
		}

		ratio_ = Mathf.Clamp01(ratio_);
		float fDuration = hard_ ?
			Mathf.Lerp(UIDefines.fDamageFlashDurationHealthHardMin, UIDefines.fDamageFlashDurationHealthHardMax, ratio_) :
			Mathf.Lerp(UIDefines.fDamageFlashDurationHealthSoftMin, UIDefines.fDamageFlashDurationHealthSoftMax, ratio_);

		pTweenDamage = LeanTween.value(gameObject, 1f, 0f, fDuration);
		pTweenDamage.setEase(UIDefines.mDamageFlashEaseTypeHealth);
		pTweenDamage.setOnUpdate(onTweenDamage);
	}

	void onTweenDamage(float f_)
	{
		damageBarImage.color = Color.Lerp(Color.white, Color.red, f_);
	}

	public void onCheckpoint()
	{
		fTimeFlashFuel = -1f;
		fuelBarImage.enabled = true;

		fTimeCheckpoint = Time.time;
		KitAnimationTransitions.animate(checkpoint.gameObject, true);
	}

	public void onNewBest()
	{
		fTimeNewBest = Time.time;
		KitAnimationTransitions.animate(newBest.gameObject, true);
	}

	/// <summary>
	/// The run's challenge, null when none applies.
	/// </summary>
	public void onChallengeStarted(VRAchievement a_)
	{
		pChallenge = a_;
		textChallenge.text = (a_ != null) ? a_.getDescription() : string.Empty;
	}

	public void startFlashEmptyFuel()
	{
		if (fTimeFlashFuel < 0f)
		{
			fTimeFlashFuel = Time.time;
		}
	}

	bool isOver(float time_, float duration_)
	{
		return time_ >= 0f && Time.time - time_ > duration_;
	}

	public void Update()
	{
		if (isOver(fTimeNewBest, UIDefines.fHUDDurationNewBest))
		{
			fTimeNewBest = -1f;
			KitAnimationTransitions.animate(newBest.gameObject, false);
		}

		if (isOver(fTimeCheckpoint, fDurationCheckpoint))
		{
			fTimeCheckpoint = -1f;
			KitAnimationTransitions.animate(checkpoint.gameObject, false);
		}

		if (fTimeFlashFuel >= 0f)
		{
			fuelBarImage.enabled = ((int)((Time.time - fTimeFlashFuel) / UIDefines.fHUDDurationFuelFlash) % 2) == 0;
		}

		updateScore();
		updateCar();
	}

	void updateScore()
	{
		if (UIManager.pThis.getLocation() != UILocation.InGame)
		{
			return;
		}

		float fDistance = Score.getDistance();
		textDistance.text = Util.getDistanceFormatted(fDistance);

		// The coins earned count up, a bigger gain over a longer time.
		float fCoins = Score.getEarnedInRun();
		if (fCoins != fCoinsShown)
		{
			if (fCoinsSpeed == 0f)
			{
				float fDelta = Mathf.Abs(fCoins - fCoinsShown);
				fCoinsSpeed = fDelta / Mathf.Lerp(UIDefines.fHUDDurationCoinsMin, UIDefines.fHUDDurationCoinsMax, Mathf.Clamp01(fDelta / 100f));
			}
			fCoinsShown = Mathf.MoveTowards(fCoinsShown, fCoins, fCoinsSpeed * Time.deltaTime);
			textCoins.text = KitUtil.getNumberFormatted((int)fCoinsShown);
		}
		else
		{
			fCoinsSpeed = 0f;
		}

		if (!bCupBefore && !bCupWon && fDistance >= fCupDistance)
		{
			bCupWon = true;
			fTimeCup = Time.time;
			textCup.text = Strings.sNewCup;
			KitAnimationTransitions.animate(cup.gameObject, true);
		}
		if (isOver(fTimeCup, UIDefines.fHUDDurationCup))
		{
			fTimeCup = -1f;
			KitAnimationTransitions.animate(cup.gameObject, false);
		}

		if (pChallenge != null && !bChallengeCompleted && pChallenge.isCompleted())
		{
			bChallengeCompleted = true;
			textChallenge.text = Strings.getRewardMessageChallengeCompleted(pChallenge);
		}
	}

	void updateCar()
	{
		Car car = CarManager.pCarLoaded;
		if (car == null)
		{
			return;
		}

		textSpeed.text = ((int)(car.getCurrentSpeed() * Defines.fFakeSpeedFactor)).ToString();

		// The bar's full width follows the tank size; its fill refills visibly, empties at once.
		float fTank = car.getFuelMax();
		float fRatio = (fTank > 0f) ? Mathf.Clamp01(car.getFuel() / fTank) : 0f;
		fFuelShown = (fFuelShown < 0f || fRatio < fFuelShown) ? fRatio : Mathf.Min(fRatio, fFuelShown + Time.deltaTime / UIDefines.fHUDDurationFuelUp);

		float fWidth = Mathf.Lerp(UIDefines.getFuelBarWidthMin(), UIDefines.getFuelBarWidthMax(), Mathf.InverseLerp(Defines.fFuelMinPossible, Defines.fFuelMaxPossible, fTank));
		fuelBar.sizeDelta = new Vector2(fWidth * fFuelShown, fuelBar.sizeDelta.y);
		fuelBarImage.color = (fFuelShown < 0.2f) ? Defines.pThis.mFuelBarColor0 : (fFuelShown < 0.5f) ? Defines.pThis.mFuelBarColor1 : Defines.pThis.mFuelBarColor2;

		float fHealthMax = car.getHealthMax();
		damageBar.localScale = new Vector3((fHealthMax > 0f) ? Mathf.Clamp01(car.getHealth() / fHealthMax) : 0f, 1f, 1f);
	}
}
