/*
 * Holds shared UI tuning values as statics: tween durations, HUD scales, tutorial timings and
 * per-device layout scales and offsets. initialize() must run before any screen reads the layout
 * fields; UIGameTitle1, for example, reads fScaleGameTitle1 in its own initialize. The getters
 * pick fuel bar widths by device aspect and shorten tutorial timings when
 * DebugInfo.bShortTutorials is set.
 */
using UnityEngine;

public class UIDefines {

	public static float fScaleTitleNormal = 1f;
	public static float fScaleTitleSmaller = 0.8f;

	public static float fDurationPopupAchievement = 3;
	public static float fDurationPopupAdReward = 4;

	// Fuel bar

	public const float fCameraShakeDurationMin = 0.3f;
	public const float fCameraShakeDurationMax = 0.7f;
	/// <summary>
	/// Fuel bar limits for the fake fuel display, separate from the Defines fuel limits used for
	/// bar width.
	/// </summary>
	public static float fFakeFuelMinPossible = 100f;
	public static float fFakeFuelMaxPossible = 240f;
	public static float fHUDDurationFuelUp = 1.5f;
	public static float fHUDDurationCoinsMin = 0.8f;
	public static float fHUDDurationCoinsMax = 1.5f;
	public static float fHUDDurationFuelFlash = 0.175f;

	// HUD

	public static Vector3 mHUDScalePedalOn = new Vector3(0.9f,0.9f,1f);
	/// <summary>
	/// The pedal is drawn at 0.9 scale while pressed and at full size when released.
	/// </summary>
	public static Vector3 mHUDScalePedalOff = new Vector3(1f,1f,1f);
	public static float fHUDPedalPushFactor = 0.2f;

	// Tutorial

	private static float fTutorialDurationPedalsFirstTime = 7f;
	private static float fTutorialDurationPedals = 1.8f;
	private static float fTutorialDurationCup = 4f;

	// Result menu

	public static float fResultIncrementDuration = 2.0f;
	public static LeanTweenType mCoinIncrementEase = LeanTweenType.linear;

	// Currency increment button

	public static float fCurrencyDurationIncrementGeneric = 2.0f;
	/// <summary>
	/// Declared const, unlike most values here, so it cannot be changed at runtime.
	/// </summary>
	public const float fDelayDisableCarLevels = 0.6f;

	// Damage flash

	public static float fDamageFlashDurationHealthHardMin = 1.5f;
	public static float fDamageFlashDurationHealthHardMax = 3f;
	public static float fDamageFlashDurationHealthSoftMin = 0.4f;
	public static float fDamageFlashDurationHealthSoftMax = 0.8f;
	public static LeanTweenType mDamageFlashEaseTypeHealth = LeanTweenType.easeInOutQuad;

	// Cup flash

	public static float fHUDDurationCup = 4f;

	// New best

	public static float fHUDDurationNewBest = 2.5f;

	// Death

	public static float[] mDeathModeDelayDurations = new float[]{
		0.01f,	// initial delay
		0.5f,	// earthquake and smoke
		3.6f,	// earthquake and smoke and insurance and shop and timer
		2.8f,	// explosion and play button (and resume fuel if any)
		0.01f,	// small delay to wait for explosion showing up
	};

	// Overview

	public static Vector3 mMinimapOffset = new Vector3(0f,12f,0f);
	public static float fMinimapThicken = 1f;
	public static bool bMinimapThicken = true;

	// Scales and offsets

	public static float fScaleCurrencyButton;
	/// <summary>
	/// These fields are zero until initialize() runs.
	/// </summary>
	public static float fScaleResultPlayButton;
	public static float fScaleResultInfoArea;
	public static float fScaleGameTitle1;
	public static float fScaleGameTitle2;
	public static float fScaleProgress;
	public static float fDeltaYResultInfoArea;
	public static float fDeltaYProgressResult;
	public static float fDeltaYProgressRest;
	public static float fDeltaYGameTitleResult;
	public static float fDeltaYGameTitleRest;

	/// <summary>
	/// Every field is first set to a neutral value, scale 1 and offset 0, so an aspect that matches
	/// no branch keeps a plain layout. The branches are tested in order, and only the first match
	/// applies.
	/// </summary>
	public static void initialize() {
		fScaleCurrencyButton = 1f;
		fScaleResultPlayButton = 1f;
		fScaleResultInfoArea = 1f;
		fScaleGameTitle1 = 1f;
		fScaleGameTitle2 = 1f;
		fScaleProgress = 1f;
		fDeltaYGameTitleResult = 0f;
		fDeltaYGameTitleRest = 0f;
		fDeltaYProgressResult = 0f;
		fDeltaYProgressRest = 0f;
		fDeltaYResultInfoArea = 0f;
		if (Device.isRatio1_iPhone5()) {
			fScaleCurrencyButton = 1f;
			fScaleResultPlayButton = 0.93f;
			fScaleResultInfoArea = 1f;
			fScaleGameTitle1 = 1.05f;
			fScaleGameTitle2 = 1.09f;
			fScaleProgress = 1f;
		} else if (Device.isRatio2_GS2()) {
			fScaleCurrencyButton = 1f;
			fScaleResultPlayButton = 0.8919494f;
			fScaleResultInfoArea = 0.9327766f;
			fScaleGameTitle1 = 0.9558579f;
			fScaleGameTitle2 = 0.9558579f;
			fScaleProgress = 1.06f;
			fDeltaYGameTitleResult = 0;
			// Offsets come in pairs: one for the result screen and one for all other screens.
			fDeltaYGameTitleRest = 4;
			fDeltaYProgressResult = 0;
			fDeltaYProgressRest = 4;
		} else if (Device.isRatio3_iPhone4()) {
			fScaleCurrencyButton = 0.9f;
			fScaleResultPlayButton = 0.79f;
			fScaleResultInfoArea = 0.87f;
			fScaleGameTitle1 = 0.86f;
			fScaleGameTitle2 = 0.86f;
			fScaleProgress = 1f;
			fDeltaYGameTitleResult = 12;
			fDeltaYGameTitleRest = 10.1f;
			fDeltaYProgressResult = 25;
			fDeltaYProgressRest = 22.9f;
			fDeltaYResultInfoArea = 36f;
		} else if (Device.isRatio4_iPad()) {
			fScaleCurrencyButton = 0.89f;
			fScaleResultPlayButton = 0.7802944f;
			fScaleResultInfoArea = 0.79f;
			fScaleGameTitle1 = 0.72f;
			fScaleGameTitle2 = 0.7518017f;
			fScaleProgress = 0.9017158f;
			fDeltaYGameTitleResult = -12;
			fDeltaYGameTitleRest = 17.8f;
			fDeltaYProgressResult = 15.8f;
			fDeltaYProgressRest = 45.6f;
			fDeltaYResultInfoArea = 40f;
		}
	}

	public static float getFuelBarWidthMin() {
		// The minimum width is the maximum width scaled by the inverse fuel range, then raised by
		// 1.25. For example, on iPad, if the fuel limits were 240 and 100: 1.25 * 600 / 2.4 =
		// 312.5.
		return 1.25f * UIDefines.getFuelBarWidthMax() / (Defines.fFuelMaxPossible / Defines.fFuelMinPossible);
	}

	public static float getFuelBarWidthMax() {
		// Widest bar on the first aspect and narrowest on iPad; every other device gets 700.
		if (Device.isRatio1_iPhone5()) {
			return 900f;
		} else if (Device.isRatio4_iPad()) {
			return 600f;
		}
		return 700f;
	}

	public static float getDurationShowCup() {
		// The debug flag overrides every tutorial duration with 0.1 s.
		if (DebugInfo.bShortTutorials) {
			return 0.1f;
		}
		return fTutorialDurationCup;
	}

	public static float getDurationShowPedals(int times_shown_) {
		if (DebugInfo.bShortTutorials) {
			return 0.1f;
		}
		// The first showing lasts 7 s; every later showing, for any count other than 0, lasts 1.8
		// s.
		if (times_shown_ == 0) {
			return fTutorialDurationPedalsFirstTime;
		}
		return fTutorialDurationPedals;
	}
}
