/*
 * Runs the one-time tutorial hints and the recurring tips of the menus and the run. Callers first
 * ask the shouldShow… predicates, which read the profile and may store a car or level index in the
 * static selection fields. They then pass the answers to show, which writes texts, adds coins so
 * the hinted purchase is affordable, starts hovers and animates each panel. flagShownAndHide ends
 * whichever hints are up, counts them in the profile and opens the next screen, while
 * cancelShowing only clears them; FixedUpdate runs the timed parts: a deferred level-list scroll
 * and the auto-hiding of the pedal and cup hints.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Random = UnityEngine.Random;

public class UITutorials : UIBaseModule {

	public RectTransform tipChallenge;
	public Text tipChallengeText;
	public Text tipChallengeTextSizer;

	public RectTransform tipCup;
	public Text tipCupText;
	public Text tipCupTextSizer;

	public RectTransform pedalLeft;
	public RectTransform pedalRight;

	public Text pedalLeftText;
	public Text pedalRightText;

	public UIBackground backgroundUnlock;
	public UIBackground backgroundUpgrade;

	public RectTransform upgrade;
	public Text upgradeText;

	public Text autoSelectCarOrLevelText;
	public Text autoSelectCarOrLevelTextSizer;

	public RectTransform upgradeArrowLeft;
	public RectTransform upgradeArrowRight;

	public RectTransform autoSelectCarOrLevelContainer;
	public RectTransform autoSelectCarOrLevelContainerToScale;

	public Image upgradeArrowLeftImage;
	public Image upgradeArrowRightImage;

	public RectTransform cup;
	public Text cupMessage;

	public RectTransform unlock;
	public Text unlockMessage;

	/// <summary>
	/// Arrow taps made during the current upgrade hint; the second tap ends the hint.
	/// </summary>
	private int nUpgradesMade;
	/// <summary>
	/// Set when the unlock-car hint is shown so that shouldShowUnlockLevel skips its hint after the
	/// same run; onPlay clears it.
	/// </summary>
	private bool bShownCarTutorialAfterLastRun;
	/// <summary>
	/// These two keep each auto-select banner to once per run; show sets them and onPlay clears
	/// them.
	/// </summary>
	private bool bAutoSelectedCarAfterLastRun;
	private bool bAutoSelectedLevelAfterLastRun;

	/// <summary>
	/// Each flag is set by show and cleared by flagShownAndHide or cancelShowing; they are public
	/// so other modules can read which hints are up.
	/// </summary>
	public bool bShowingCup;
	public bool bShowingUnlockCar;
	public bool bShowingUnlockLevel;
	public bool bShowingUpgrade;
	public bool bShowingTipCup;
	public bool bShowingTipChallenge;
	public bool bShowingAutoSelectCar;
	public bool bShowingAutoSelectLevel;
	public bool bShowingPedals;

	/// <summary>
	/// After an upgrade arrow has been tapped, later showings of the upgrade hint do not restart
	/// that arrow's hover.
	/// </summary>
	private bool bAlreadyShownUpgradeArrowLeft;
	private bool bAlreadyShownUpgradeArrowRight;

	public KitHover hoverUpgradeArrowLeft;
	public KitHover hoverUpgradeArrowRight;
	public KitHover hoverUnlock;

	/// <summary>
	/// Time.time of a pending level-list scroll request; 0 means none is pending, and FixedUpdate
	/// acts on the request 0.4 s later.
	/// </summary>
	static float fTimeRequestSelectLevel;
	/// <summary>
	/// Targets chosen by the shouldShow… predicates and used by show and FixedUpdate; -1 means no
	/// target. They are static, so every instance shares them.
	/// </summary>
	static int nLevelToSelect;
	static int nCarToSelect;
	/// <summary>
	/// Banner text chosen together with the targets by the auto-select predicates.
	/// </summary>
	static string sAutoSelectMessage;

	/// <summary>
	/// Shrinks the object to zero scale over 0.42 s, after which onComplete deactivates it, so a
	/// tapped arrow is switched off instead of being left active at zero scale.
	/// </summary>
	void animateScaleDown(GameObject obj_) {
		LTDescr tween = LeanTween.scale(obj_, new Vector3(0f,0f,0f), KitAnimationTransitions.fAnimDuration);
		tween.setEase(LeanTweenType.easeInOutQuart);
		tween.setOnComplete(onComplete, obj_);
	}

	void onComplete(object obj_) {
		GameObject obj = (GameObject)obj_;
		obj.SetActive(false);
	}

	/// <summary>
	/// Adds coins up to the cost of the upgrades still needed to finish the hint, each one priced
	/// at the first upgrade cost. Example: no upgrades made, a cost of 100 and 150 coins held give
	/// a price of 200, so 50 coins are added. When coins already cover the price, nothing changes,
	/// because coins are never taken away.
	/// </summary>
	void ensureEnoughCoinsFirstUpgrades() {
		int price = (2 - nUpgradesMade) * Prices.mCarUpgrades[0,0];
		int delta = price - Profile.getCoins();
		if (delta > 0) {
			Profile.addCoins(delta,
				UIDefines.fCurrencyDurationIncrementGeneric);
		}
	}

	/// <summary>
	/// Same top-up for the target car's price; index_ must be a valid index into Prices.mCars.
	/// </summary>
	void ensureEnoughCoinsCar(int index_) {
		int price = Prices.mCars[index_];
		int delta = price - Profile.getCoins();
		if (delta > 0) {
			Profile.addCoins(delta,
				UIDefines.fCurrencyDurationIncrementGeneric);
		}
	}

	/// <summary>
	/// Same top-up for a level price read from Prices.mLevels.
	/// </summary>
	void ensureEnoughCoinsLevel(int index_) {
		int price = Prices.mLevels[index_];
		int delta = price - Profile.getCoins();
		if (delta > 0) {
			Profile.addCoins(delta,
				UIDefines.fCurrencyDurationIncrementGeneric);
		}
	}

	/// <summary>
	/// Called once per arrow tap; the second tap closes the hint and saves the profile.
	/// </summary>
	void onUpgradeMade() {
		++nUpgradesMade;
		if (nUpgradesMade == 2)
		{
			flagShownAndHide(true);
		}
	}

	/// <summary>
	/// Moves the garage by the offset from the loaded car to the target car. Example: target 1 with
	/// car 0 loaded gives +1; an offset of zero makes no call.
	/// </summary>
	void selectCar() {
		int delta = nCarToSelect - Profile.getLastCarLoaded();
		if (delta != 0) {
			UIManager.pThis.moduleNavigation.onClickGarage(delta);
		}
	}

	/// <summary>
	/// Styles the texts once, then resets every flag and static target to its idle value: -1 for
	/// the indices and 0 for the scroll timer.
	/// </summary>
	public override void initialize() {
		KitUtil.enhance(pedalLeftText.gameObject, false, true, true,
		                UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(pedalRightText.gameObject, false, true, true,
		                UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(upgradeText.gameObject, false, true, true,
		                UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(cupMessage.gameObject, false, true, true,
		                UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(unlockMessage.gameObject, false, true, true,
		                UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(tipChallengeText.gameObject, false, false, false,
		                UIManager.pThis.mColorText4, true, 1f);
		KitUtil.enhance(tipCupText.gameObject, false, false, false,
		                UIManager.pThis.mColorText4, true, 1f);
		KitUtil.enhance(autoSelectCarOrLevelText.gameObject, false, true, true,
		                UIManager.pThis.mColorText1, true, 1.2f);
		nUpgradesMade = 0;
		bShowingPedals = false;
		bShowingCup = false;
		bShowingUnlockCar = false;
		bShowingUnlockLevel = false;
		bShowingUpgrade = false;
		bShowingAutoSelectCar = false;
		bShowingAutoSelectLevel = false;
		bAlreadyShownUpgradeArrowLeft = false;
		bAlreadyShownUpgradeArrowRight = false;
		bShownCarTutorialAfterLastRun = false;
		bAutoSelectedCarAfterLastRun = false;
		bAutoSelectedLevelAfterLastRun = false;
		bShowingTipCup = false;
		bShowingTipChallenge = false;
		UITutorials.fTimeRequestSelectLevel = 0f;
		UITutorials.nLevelToSelect = -1;
		UITutorials.nCarToSelect = -1;
		UITutorials.sAutoSelectMessage = string.Empty;
	}

	/// <summary>
	/// Clears the per-run flags and targets so the post-run checks can choose again; tutorial
	/// counters in the profile are left alone.
	/// </summary>
	public void onPlay() {
		bShownCarTutorialAfterLastRun = false;
		bAutoSelectedCarAfterLastRun = false;
		bAutoSelectedLevelAfterLastRun = false;
		UITutorials.nCarToSelect = -1;
		UITutorials.nLevelToSelect = -1;
	}

	public bool shouldShowUpgrades() {
		return Profile.nTutorialShownUpgrades == 0;
	}

	/// <summary>
	/// Always true; how long the pedal hint stays up still depends on how often it has been shown
	/// (see FixedUpdate).
	/// </summary>
	public bool shouldShowPedals() {
		return true;
	}

	/// <summary>
	/// The cup hint appears only after the first run and only until it has been shown once.
	/// </summary>
	public bool shouldShowCups() {
		return Profile.nTutorialShownCup == 0 && Profile.getRunsPlayed() > 0;
	}

	/// <summary>
	/// Sets car_ to the first locked index in 0..9 and leaves it unchanged when none is locked, so
	/// callers preset it to -1 to detect that case.
	/// </summary>
	void getFirstLockedCar(ref int car_) {
		int length = Defines.nCars;
		for (int i = 0; i != length; ++i) {
			if (Profile.isLocked(true, i) == true) {
				car_ = i;
				return;
			}
		}
	}

	/// <summary>
	/// Same scan for levels.
	/// </summary>
	void getFirstLockedLevel(ref int level_) {
		int length = Defines.nLevels;
		for (int i = 0; i != length; ++i) {
			if (Profile.isLocked(false, i) == true) {
				level_ = i;
				return;
			}
		}
	}

	/// <summary>
	/// Searches cars in order, then levels, for the first unlocked car paired with an unlocked
	/// level where that car has no cup; both stay -1 when every unlocked pair already has a cup.
	/// hasCup takes the level index first.
	/// </summary>
	void getFirstCarLevelUnlockedNoCup(ref int car_, ref int level_) {
		car_ = -1;
		level_ = -1;
		int lengthCars = Defines.nCars;
		for (int i = 0; i != lengthCars; ++i) {
			if (Profile.isLocked(true, i) == true) {
				continue;
			}
			int lengthLevels = Defines.nLevels;
			for (int j = 0; j != lengthLevels; ++j) {
				if (Profile.isLocked(false, j) == true) {
					continue;
				}
				if (Profile.hasCup(j,i) == false) {
					car_ = i;
					level_ = j;
					return;
				}
			}
		}
	}

	/// <summary>
	/// Fires once, after at least two runs and one cup while only one car is unlocked. As a side
	/// effect it sets the target car index to 1 for show.
	/// </summary>
	public bool shouldShowUnlockCar() {
		if (Profile.nTutorialShownUnlockCar == 0 &&
			Profile.getCupsWon() > 0 &&
			Profile.getUnlockedCars() == 1 &&
			Profile.getRunsPlayed() > 1) {
			UITutorials.nCarToSelect = 1;
			return true;
		}
		return false;
	}

	/// <summary>
	/// After a run that won a cup, and once both unlock hints have been seen, this first targets an
	/// unlocked car and level pair that still has no cup, and otherwise the first locked car with
	/// no level. It returns false when neither exists or when it has already fired since the last
	/// onPlay.
	/// </summary>
	public bool shouldShowAutoSelectCar() {
		if (bAutoSelectedCarAfterLastRun == false) {
			if (Profile.nTutorialShownUnlockCar > 0 &&
				Profile.nTutorialShownUnlockLevel > 0 &&
				Score.hasWonCupThisRun()) {
				int car = -1;
				int level = -1;
				getFirstCarLevelUnlockedNoCup(ref car, ref level);
				if (car != -1 && level != -1) {
					UITutorials.nCarToSelect = car;
					UITutorials.nLevelToSelect = level;
					UITutorials.sAutoSelectMessage = Strings.sAutoSelectMessageCombo;
					return true;
				}
				// car is -1 here because the search above reset it, so the check below detects
				// when no car is locked.
				getFirstLockedCar(ref car);
				if (car != -1) {
					UITutorials.nCarToSelect = car;
					UITutorials.nLevelToSelect = -1;
					UITutorials.sAutoSelectMessage = Strings.sAutoSelectMessageCar;
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Called when the unlock panel navigates back; it dismisses an auto-select banner without
	/// saving.
	/// </summary>
	public void onNavigateToLastValid() {
		if (bShowingAutoSelectCar || bShowingAutoSelectLevel) {
			flagShownAndHide(false);
		}
	}

	/// <summary>
	/// Works like the car hint but needs two cups and a single unlocked level, and never fires
	/// after a run that already showed the car hint. It sets the target level index to 1.
	/// </summary>
	public bool shouldShowUnlockLevel() {
		if (bShownCarTutorialAfterLastRun == false &&
			Profile.nTutorialShownUnlockLevel == 0 &&
			Profile.getCupsWon() > 1 &&																		
			Profile.getUnlockedLevels() == 1 &&																		
			Profile.getRunsPlayed() > 1) {
			UITutorials.nLevelToSelect = 1;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Reuses the pair already chosen by shouldShowAutoSelectCar when both targets are set. The
	/// locked-level step runs only when the no-cup search finds nothing, so the method returns
	/// false when such a pair exists.
	/// </summary>
	public bool shouldShowAutoSelectLevel() {

		if (bAutoSelectedLevelAfterLastRun == false) {
			if (Profile.nTutorialShownUnlockCar > 0 &&
				Profile.nTutorialShownUnlockLevel > 0) {
				// First we check for car and level pair for auto selection
				if (UITutorials.nCarToSelect != -1 &&
					UITutorials.nLevelToSelect != -1) {
					UITutorials.sAutoSelectMessage = Strings.sAutoSelectMessageCombo;
					return true;
				}
				int car = -1;
				int level = -1;
				// Second we check for a combination that still has no cup in it
				getFirstCarLevelUnlockedNoCup(ref car, ref level);
				if (car == -1 && level == -1) {
					// Third and last we check for a locked level for auto selection
					getFirstLockedLevel(ref level);
					if (level != -1) {
						UITutorials.nCarToSelect = -1;
						UITutorials.nLevelToSelect = level;
						UITutorials.sAutoSelectMessage = Strings.sAutoSelectMessageLevel;
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Never true before the first run. With show_won_ true, a cup already won on the last car and
	/// level also shows the tip; otherwise the tip shows only while that cup is still missing and
	/// the cup hint has been seen. Example: cup missing and nTutorialShownCup at 0 give false.
	/// </summary>
	public bool shouldShowTipCup(bool show_won_) {
		if (Profile.getRunsPlayed() == 0) {
			return false;
		}
		int car = Profile.getLastCarLoaded();
		int level = Profile.getLastValidSelectedLevel();
		bool cup = Profile.hasCup(level, car);
		if (show_won_ == true && cup == true) {
			return true;
		}
		return !cup && Profile.nTutorialShownCup > 0;
	}

	public bool shouldShowTipChallenge() {
		return ChallengeManager.isChallengeNotYetCompleted();
	}

	/// <summary>
	/// The upgrade hint and the two unlock hints are handled as exclusive through else-if. Each one
	/// stops its hover, counts itself in the profile, opens its screen and reports its tutorial
	/// step, and save_ decides only whether these three save the profile. The other hints are
	/// cleared independently, and the closing show call with all arguments false hides every panel.
	/// </summary>
	public void flagShownAndHide(bool save_) {
		if (bShowingUpgrade == true) {
			KitDebugInfo.d("UITutorials.flagShownAndHide: bShowingUpgrade");
			hoverUpgradeArrowLeft.stopHover();
			hoverUpgradeArrowRight.stopHover();
			bShowingUpgrade = false;
			++Profile.nTutorialShownUpgrades;
			UIManager.pThis.showScreenGarage();
			Profile.tutorialStepCompleted(PluginFuse.TutorialStep.Step_0002UpgradeFirstCar, false);
			if (save_ == true) {
				Storage.saveProfile();
			}
			// A login to game services is requested only after the upgrade hint.
			UIManager.requestLoginGameServices();
		}
		else if (bShowingUnlockCar == true) {
			KitDebugInfo.d("UITutorials.flagShownAndHide: bShowingUnlockCar");
			hoverUnlock.stopHover();
			bShowingUnlockCar = false;
			++Profile.nTutorialShownUnlockCar;
			UIManager.pThis.showScreenGarage();
			Profile.tutorialStepCompleted(PluginFuse.TutorialStep.Step_0004UnlockedSecondCar, false);
			if (save_ == true) {
				Storage.saveProfile();
			}
		}
		else if (bShowingUnlockLevel == true) {
			KitDebugInfo.d("UITutorials.flagShownAndHide: bShowingUnlockLevel");
			hoverUnlock.stopHover();
			bShowingUnlockLevel = false;
			++Profile.nTutorialShownUnlockLevel;
			UIManager.pThis.showScreenLevels();
			Profile.tutorialStepCompleted(PluginFuse.TutorialStep.Step_0006UnlockedSecondLevel, false);
			if (save_ == true) {
				Storage.saveProfile();
			}
		}
		if (bShowingCup == true) {
			KitDebugInfo.d("UITutorials.flagShownAndHide: bShowingCup");
			bShowingCup = false;
			++Profile.nTutorialShownCup;
		}
		if (bShowingPedals == true) {
			KitDebugInfo.d("UITutorials.flagShownAndHide: bShowingPedals");
			bShowingPedals = false;
			++Profile.nTutorialShownPedals;
			// Ending the pedal hint brings the HUD back, with the tips decided at this moment.
			UIManager.pThis.moduleHUD.show(true, true, true, true, true, true,
			                               shouldShowTipCup(true),
			                               shouldShowTipChallenge());
		}
		if (bShowingTipCup == true) {
			KitDebugInfo.d("UITutorials.flagShownAndHide: bShowingTipCup");
			bShowingTipCup = false;
		}
		if (bShowingTipChallenge == true) {
			KitDebugInfo.d("UITutorials.flagShownAndHide: bShowingTipChallenge");
			bShowingTipChallenge = false;
		}
		if (bShowingAutoSelectCar == true) {
			KitDebugInfo.d("UITutorials.flagShownAndHide: bShowingAutoSelectCar");
			bShowingAutoSelectCar = false;
			// Clears the targets so that a later check starts fresh.
			UITutorials.nCarToSelect = -1;
			UITutorials.nLevelToSelect = -1;
		}
		if (bShowingAutoSelectLevel == true) {
			bShowingAutoSelectLevel = false;
			KitDebugInfo.d("UITutorials.flagShownAndHide: bShowingAutoSelectLevel");
		}
		show(false, false, false, false, false, false, false, false, false);
	}

	/// <summary>
	/// Stops the garage list from being dragged away from the hinted car while the upgrade or
	/// unlock-car hint is up.
	/// </summary>
	public bool blockGarageDrag() {
		return bShowingUpgrade || bShowingUnlockCar;
	}

	/// <summary>
	/// Ignored during transitions or when no upgrade hint is up. It marks the arrow so that a later
	/// showing does not restart its hover.
	/// </summary>
	public void onUpgradeLeft() {
		if (KitAnimationTransitions.isAnimating() == true) {
			return;
		}
		if (bShowingUpgrade == false) {
			return;
		}
		animateScaleDown(upgradeArrowLeft.gameObject);
		bAlreadyShownUpgradeArrowLeft = true;
		onUpgradeMade();
	}

	public void onUpgradeRight() {
		if (KitAnimationTransitions.isAnimating() == true) {
			return;
		}
		if (bShowingUpgrade == false) {
			return;
		}
		animateScaleDown(upgradeArrowRight.gameObject);
		bAlreadyShownUpgradeArrowRight = true;
		onUpgradeMade();
	}

	/// <summary>
	/// Passes the tap to the unlock panel's button, which buys the item when coins suffice; show
	/// has already added coins up to the price.
	/// </summary>
	public void onClickForceCloseUnlock() {
		if (KitAnimationTransitions.isAnimating() == true) {
			return;
		}
		if (bShowingUnlockCar == false &&
		    bShowingUnlockLevel == false) {
			return;
		}
		UIManager.pThis.moduleUnlock.onButtonClicked();
	}

	/// <summary>
	/// Ends the upgrade hint early and saves, the same way the second arrow tap does.
	/// </summary>
	public void onClickForceCloseUpgrades() {
		if (KitAnimationTransitions.isAnimating() == true) {
			return;
		}
		if (bShowingUpgrade == false) {
			return;
		}
		flagShownAndHide(true);
	}

	/// <summary>
	/// Unlike flagShownAndHide, this clears the flags without counting, saving or changing screen,
	/// so the hints can appear again. It returns early when nothing is up, so show is not called.
	/// </summary>
	public void cancelShowing() {
		if (bShowingUpgrade == false &&
		    bShowingUnlockCar == false &&
		    bShowingUnlockLevel == false &&
		    bShowingCup == false &&
		    bShowingPedals == false &&
		    bShowingTipCup == false &&
		    bShowingTipChallenge == false &&
		    bShowingAutoSelectCar == false &&
		    bShowingAutoSelectLevel == false) {
			return;
		}
		bShowingUpgrade = false;
		bShowingUnlockCar = false;
		bShowingUnlockLevel = false;
		bShowingCup = false;
		bShowingPedals = false;
		bShowingTipCup = false;
		bShowingTipChallenge = false;
		bShowingAutoSelectCar = false;
		bShowingAutoSelectLevel = false;
		show(false, false, false, false, false, false, false, false, false);
	}

	/// <summary>
	/// Fills the challenge tip: &lt;1&gt; becomes the drift word for Drift and the jump word for
	/// every other type, and &lt;2&gt; becomes the required amount truncated to an int, so 12.7
	/// gives "12".
	/// </summary>
	static string getTipChallenge(VRAchievement a_) {
		string tip = Strings.sTipChallenge;
		string what;
		if (a_.getType() == VRAchievement.Type.Drift)
		{
			what = Strings.sDrift;
		}
		else
		{
			what = Strings.sJump;
		}
		string how_many = ((int)a_.getAmountRequired()).ToString();
		tip = tip.Replace("<1>", what);
		tip = tip.Replace("<2>", how_many);
		return tip;
	}

	/// <summary>
	/// Turns on each hint whose argument is true and animates every panel to match. Flags for hints
	/// passed false stay as they are, so hiding goes through flagShownAndHide or cancelShowing.
	/// base.show gets true if any argument is true.
	/// </summary>
	public void show(bool pedals_, bool upgrade_, bool cup_, bool unlock_cars_,
	                 bool unlock_levels_,
	                 bool show_tip_cup_, bool show_tip_challenge_,
	                 bool show_auto_select_car_, bool show_auto_select_level_)
	{
		int car = Profile.getLastCarLoaded();
		int level = Profile.getLastValidSelectedLevel();
		bool unlock = unlock_cars_ || unlock_levels_;
		bool show = pedals_ || upgrade_ || cup_ || unlock ||
			show_tip_cup_ || show_tip_challenge_ ||
			show_auto_select_car_ || show_auto_select_level_;

		// The cup distance is the one for the last loaded car and the last valid level.
		if (show_tip_cup_ == true) {
			string sFormatted =	Strings.getCupMessage(
				(int)DefinesRemote.getDistanceRequiredForCup(level, car), false);
			tipCupTextSizer.text = sFormatted;
			tipCupText.text = sFormatted;
			bShowingTipCup = true;

		}

		// Nothing is written and the flag stays false when there is no active challenge.
		if (show_tip_challenge_ == true) {
			VRAchievement achievement = ChallengeManager.getActiveChallenge();
			if (achievement != null) {
				string sFormatted = getTipChallenge(achievement);
				tipChallengeTextSizer.text = sFormatted;
				tipChallengeText.text = sFormatted;
				bShowingTipChallenge = true;
			}
		}

		if (pedals_ == true) {
			pedalLeftText.text = Strings.sTutorialBrake;
			pedalRightText.text = Strings.sTutorialGas;
			bShowingPedals = true;
		}

		// Coins are added before the hint appears so that both upgrades are affordable.
		if (upgrade_ == true) {
			SoundManager.onShowTutorialUpgrade();
			ensureEnoughCoinsFirstUpgrades();
			upgradeText.text = Strings.sTutorialUpgrades;
			bShowingUpgrade = true;
			if (bAlreadyShownUpgradeArrowLeft == false) {
				hoverUpgradeArrowLeft.startHover();
			}
			if (bAlreadyShownUpgradeArrowRight == false) {
				hoverUpgradeArrowRight.startHover();
			}
		}

		// When that cup is already won, the cup hint counts as shown and stays hidden, because the
		// cup panel follows bShowingCup rather than cup_.
		if (cup_ == true) {
			if (Profile.hasCup(level, car) == false) {
				string sDistance = Util.getDistanceFormattedKM(
					DefinesRemote.getDistanceRequiredForCup(level, car), false);
				cupMessage.text = Strings.sTutorialCup.Replace("<1>", sDistance);
				bShowingCup = true;
			}
			else {
				++Profile.nTutorialShownCup;
				bShowingCup = false;
			}
		}

		// The target comes from shouldShowUnlockCar. The flag set below blocks the level hint for
		// this run, and selectCar moves the garage to the target car.
		if (unlock_cars_ == true) {
			bShowingUnlockCar = true;
			ensureEnoughCoinsCar(nCarToSelect);
			unlockMessage.text = Strings.sTutorialUnlockCar;
			hoverUnlock.startHover();
			bShownCarTutorialAfterLastRun = true;
			selectCar();
		}

		// Records the time instead of scrolling at once; FixedUpdate scrolls the level list 0.4 s
		// later.
		if (unlock_levels_ == true) {
			bShowingUnlockLevel = true;
			ensureEnoughCoinsLevel(nLevelToSelect);
			unlockMessage.text = Strings.sTutorialUnlockLevel;
			hoverUnlock.startHover();
			fTimeRequestSelectLevel = Time.time;
		}

		// Shows the banner at full scale and selects the target car. The level variant below sets
		// the banner's y scale to 0 and delays the level scroll in the same way.
		if (show_auto_select_car_ == true) {
			bShowingAutoSelectCar = true;
			autoSelectCarOrLevelTextSizer.text = UITutorials.sAutoSelectMessage;
			autoSelectCarOrLevelText.text = UITutorials.sAutoSelectMessage;
			bAutoSelectedCarAfterLastRun = true;
			selectCar();
			autoSelectCarOrLevelContainerToScale.localScale = new Vector3(1f, 1f, 1f);
		}

		if (show_auto_select_level_ == true) {
			bShowingAutoSelectLevel = true;
			autoSelectCarOrLevelTextSizer.text = UITutorials.sAutoSelectMessage;
			autoSelectCarOrLevelText.text = UITutorials.sAutoSelectMessage;
			bAutoSelectedLevelAfterLastRun = true;
			fTimeRequestSelectLevel = Time.time;
			autoSelectCarOrLevelContainerToScale.localScale = new Vector3(1f, 0f, 1f);
		}

		// The dimmed backgrounds appear only behind the unlock hints or the upgrade hint.
		backgroundUnlock.gameObject.SetActive(unlock && show);
		backgroundUpgrade.gameObject.SetActive(upgrade_ && show);
		KitAnimationTransitions.animate(pedalLeft.gameObject, pedals_);
		KitAnimationTransitions.animate(pedalRight.gameObject, pedals_);
		KitAnimationTransitions.animate(upgrade.gameObject, upgrade_);
		KitAnimationTransitions.animate(cup.gameObject, bShowingCup);
		KitAnimationTransitions.animate(this.unlock.gameObject, unlock);
		KitAnimationTransitions.animate(tipCup.gameObject, show_tip_cup_);
		KitAnimationTransitions.animate(tipChallenge.gameObject, show_tip_challenge_);
		KitAnimationTransitions.animate(autoSelectCarOrLevelContainer.gameObject,
		                                show_auto_select_car_ || show_auto_select_level_);

		base.show(show);
	}

	public void FixedUpdate() {
		// Delayed scroll: once 0.4 s have passed since the request, the level list scrolls to the
		// target and the timer is cleared, so the scroll runs once.
		if (UITutorials.fTimeRequestSelectLevel > 0f && Time.time - UITutorials.fTimeRequestSelectLevel > 0.4f) {
			UIManager.pThis.moduleNavigation.levels.scrollToItem
				(UITutorials.nLevelToSelect, LeanTweenType.easeInOutExpo,
				 true, KitScrollList.fSnapDuration);
			fTimeRequestSelectLevel = 0f;
		}
		// The pedal hint waits while the cup hint is up, then hides once the run has lasted the
		// duration set for this showing count, or 0.5 s in short-tutorial debug mode. Time is
		// measured from Score.fTimePlayStart, and nothing happens while that value is 0.
		if (bShowingPedals == true && bShowingCup == false) {
			float duration = UIDefines.getDurationShowPedals(Profile.nTutorialShownPedals);
			if (DebugInfo.bShortTutorials == true) {
				duration = 0.5f;
			}
			if (Score.fTimePlayStart > 0f && Time.time - Score.fTimePlayStart > duration) {
				// The argument is true only on the first showing, because it is read before
				// flagShownAndHide increments the counter.
				flagShownAndHide(Profile.nTutorialShownPedals == 0);
			}
		}
		// The first cup hint closes itself after its duration and saves the profile; later
		// showings have no timer here.
		if (bShowingCup == true &&
			Profile.nTutorialShownCup == 0) {
			float duration = UIDefines.getDurationShowCup();
			if (DebugInfo.bShortTutorials == true) {
				duration = 0.5f;
			}
			if (Score.fTimePlayStart > 0f && Time.time - Score.fTimePlayStart > duration) {
				flagShownAndHide(true);
			}
		}
	}
}
