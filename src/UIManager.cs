/*
 * Drives the game's whole UI from one scene object: it holds the UI modules, moves between screens
 * and routes plugin callbacks into them. Awake stores the instance in pThis and turns the UI
 * cameras off. initialize must run next to set up the modules, and onBooterDestroyed turns the
 * cameras back on. Most showScreen methods call hideAll, record the new UILocation through
 * setLocation, point the shared Play, Back and Close buttons at the next step, then show what that
 * screen needs. Delayed actions such as logins, the post-death delay, the interstitial watchdog
 * and the ad reward popup store a Time.time stamp that Update or FixedUpdate checks against a
 * duration.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//////////////////////////////////////////////////////////////////
//////////////////////////////////////////////////////////////////
//////////////////////////////////////////////////////////////////

public class UIManager : MonoBehaviour
{
	private const bool	bScaleCurrencyButtonInGarageAndLevels = true;

	/// <summary>
	/// Set in Awake. The static entry points return early while it is null, so they can be called
	/// before this object exists.
	/// </summary>
	public static UIManager			pThis;

	/// <summary>
	/// Current screen. It starts at Loading until the first setLocation, and the Escape handling in
	/// Update switches on it.
	/// </summary>
	private UILocation				mLocation = UILocation.Loading;
	/// <summary>
	/// Screen that was current before the last setLocation. setLocation uses it to count entries
	/// only on a real change and to tell which screen opened the currency screen.
	/// </summary>
	private UILocation				mLocationPrevious;

	/// <summary>
	/// Time.time when the post-death delay began. Any value at or below zero means no delay is
	/// running: stopTimeDeathDelay writes -1, and the field starts at 0.
	/// </summary>
	private float					fTimeDeathDelayStarts;
	/// <summary>
	/// Seconds to wait after fTimeDeathDelayStarts before FixedUpdate asks for the interstitial ad.
	/// It is taken from UIDefines per death mode.
	/// </summary>
	private float					fTimeDeathDelayDuration;

	/// <summary>
	/// Time.time of a pending FB login request, or -1 when none is pending. Static, so the pending
	/// state is shared across instances.
	/// </summary>
	private static float			fRequestFBLoginTime = -1f;
	/// <summary>
	/// Update starts the FB login once a request is older than this many seconds.
	/// </summary>
	private const float				fRequestFBLoginTimeMax = 0.25f;

	/// <summary>
	/// Level index last passed to moduleUnlock.updateUI by updateLockedLevels. Setting it to -1
	/// makes the next call refresh whatever its index is.
	/// </summary>
	private int						nUpdateLockedLevelsLastIndex;
	
	/// <summary>
	/// When it equals a level index, onGameServicesGetRankMe for that level also fetches a page of
	/// scores around the player's rank, then resets it. -1 means no level is waiting.
	/// </summary>
	public static int				nLevelAlsoGetScoresAfterRankMe = -1;

	/// <summary>
	/// True from showInterstitialAd until finishedShowInterstitialAd. It blocks a second ad and
	/// makes the finish step run only once.
	/// </summary>
	private static bool 			bShowingInterstitialAd;
	/// <summary>
	/// Time.time when the current interstitial started, used by Update's watchdog. Zero switches
	/// the watchdog off.
	/// </summary>
	private static float			fShowingInterstitialAdTimeSafeCheck;
	/// <summary>
	/// Watchdog limit in seconds. It is given its value (40) only in initialize.
	/// </summary>
	private static float 			fShowingInterstitialAdTimeSafeCheckMax;	
	/// <summary>
	/// Time.time of a pending ad reward popup request, 0 when none. hideAll clears it, which drops
	/// a pending popup on any screen change.
	/// </summary>
	private static float 			fTimeRequestShowPopupAdReward;
	/// <summary>
	/// Delay in seconds between showPopupAdReward and the popup actually being shown by Update.
	/// </summary>
	private static float 			fTimeRequestShowPopupAdRewardMax = 0.6f;
	/// <summary>
	/// Reward amount stored by showPopupAdReward and passed to the popup when Update shows it.
	/// </summary>
	private static int 				nShowPopupAdRewardReward;

	public TextAsset				textFile;
	/// <summary>
	/// Every non-null entry gets the imagesTint color in giveTintToTextures during initialize.
	/// </summary>
	public Image[]					imagesToTint;
	public Color					imagesTint;
			
	public Color 					mHUDPedalColorOn;
	public Color 					mHUDPedalColorOff;

	public Color					mColorLeaderboardEntryOn;
	public Color					mColorLeaderboardEntryOff;
	
	public Color					mColorText1;
	public Color					mColorText2;
	public Color					mColorText3;
	public Color					mColorText4;
	public Color					mColorText5;		
	public Color					mColorText6;	
	public Color					mColorText7;	
	public Color					mColorText8;	
	public Color					mColorText9;	

	public Color					mColorHighlightCar;	
	
	public Sprite 					spriteLightRed;
	public Sprite 					spriteLightYellow;
	public Sprite 					spriteLightGreen;
	public Sprite 					spriteLightCyan;
	public Sprite 					spriteLightWhite;
	public Sprite 					spriteLightGreenOff;

	public Sprite 					spriteUnlockBackgroundOnLight;
	public Sprite 					spriteUnlockBackgroundOnDark;
	public Sprite 					spriteUnlockBackgroundOff;

	public Sprite 					spriteCupBigOn;
	public Sprite 					spriteCupBigOff;
	public Sprite 					spriteCupMediumOn;
	public Sprite 					spriteCupMediumOnLevels;
	public Sprite 					spriteCupMediumOff;
	public Sprite 					spriteCupSmallOn;
	public Sprite 					spriteCupSmallOff;

	public Sprite 					spriteUpgrade2;
	public Sprite 					spriteUpgrade3;
	
	/// <summary>
	/// Car thumbnails returned by getSpriteCar for indices 0 to 9.
	/// </summary>
	public Sprite					spriteCar0;
	public Sprite					spriteCar1;
	public Sprite					spriteCar2;
	public Sprite					spriteCar3;
	public Sprite					spriteCar4;
	public Sprite					spriteCar5;
	public Sprite					spriteCar6;
	public Sprite					spriteCar7;
	public Sprite					spriteCar8;
	public Sprite					spriteCar9;
	/// <summary>
	/// Level pictures returned by getSpriteLevelPicture for indices 0 to 9.
	/// </summary>
	public Sprite					spriteLvlPic0;
	public Sprite					spriteLvlPic1;
	public Sprite					spriteLvlPic2;
	public Sprite					spriteLvlPic3;
	public Sprite					spriteLvlPic4;
	public Sprite					spriteLvlPic5;
	public Sprite					spriteLvlPic6;
	public Sprite					spriteLvlPic7;
	public Sprite					spriteLvlPic8;
	public Sprite					spriteLvlPic9;
	/// <summary>
	/// Smaller level pictures returned by getSpriteLevelPictureSmall for indices 0 to 9.
	/// </summary>
	public Sprite					spriteLvlPicSmall0;
	public Sprite					spriteLvlPicSmall1;
	public Sprite					spriteLvlPicSmall2;
	public Sprite					spriteLvlPicSmall3;
	public Sprite					spriteLvlPicSmall4;
	public Sprite					spriteLvlPicSmall5;
	public Sprite					spriteLvlPicSmall6;
	public Sprite					spriteLvlPicSmall7;
	public Sprite					spriteLvlPicSmall8;
	public Sprite					spriteLvlPicSmall9;

	public Sprite					leaderboardProfileEmpty;

	public Text						debug_FPSText;
	public Text						debug_MeasureTime;

	/// <summary>
	/// Module references set in the inspector. initialize calls each one's initialize, and hideAll
	/// hides most of them; moduleConfirm and moduleReward are not hidden there.
	/// </summary>
	public UIUpgrades				moduleUpgrades;
	public UINavigation				moduleNavigation;
	public UILevels					moduleLevels;	
	public UICurrency				moduleCurrency;
	public UIPlay					modulePlay;
	public UIBack					moduleBack;
	public UISettings				moduleSettings;
	public UIAchievements			moduleAchievements;
	public UIMore					moduleMore;
	public UIDraggable				moduleDraggable;
	public UIBullets				moduleBulletsCars;
	public UIBullets				moduleBulletsLevels;
	public UITitleCar				moduleTitleCar;
	public UITitleLevel				moduleTitleLevel;

	public UICurrencyOpen			moduleCurrencyOpen;
	public UIVignette				moduleVignette;
	public UIHUD					moduleHUD;
	public UIPause					modulePause;
	public UIResult					moduleResult;
	public UIBackground				moduleBackground;
	public UIMoreOpen				moduleMoreOpen;
	public UISettingsOpen			moduleSettingsOpen;
	public UILegalOpen				moduleLegalOpen;
	public UICreditsOpen			moduleCreditsOpen;
	public UIUnlock					moduleUnlock;
	public UITutorials				moduleTutorials;
	public UIDebug					moduleDebug;
	public UIConfirm				moduleConfirm;
	public UIGameTitleBackground	moduleGameTitleBackground;
	public UIGameTitle1				moduleGameTitle1;
	public UIGameTitle2				moduleGameTitle2;
	public UIProgress				moduleProgress;
	public UICustomizeOpen			moduleCustomizeOpen;
	public UICustomize				moduleCustomize;
	public UILike					moduleLike;
	public UIAds					moduleAds;
	public UIPopupAchievement		modulePopupAchievement;
	public UIAchievementsOpen		moduleAchievementsOpen;
	public UIPack					modulePack;
	public UIButtonGeneric			moduleClose;
	public UIReward					moduleReward;
	public UIRate					moduleRate;
	public UIPurchasing				modulePurchasing;
	public UILoginDetailsFB			moduleLoginDetailsFB;
	public UIDebugIAP				moduleDebugIAP;
	public UIPopupAdReward			modulePopupAdReward;
	
	/// <summary>
	/// Parent of the UI particle systems. initialize activates it.
	/// </summary>
	public GameObject 				particleSystems;
	public ParticleSystem[]			psFireworks;
	public ParticleSystem[]			psConfetti;
	public ParticleSystem[]			psCheckpoint;
	public ParticleSystem[]			psCupFill;
	public ParticleSystem[]			psCupAppear;

	/// <summary>
	/// The three UI cameras are disabled in Awake and enabled again by onBooterDestroyed. The two
	/// particle cameras can also be toggled on their own through enableParticleSystemCameras.
	/// </summary>
	public Camera					cameraUIParticlesOver;
	public Camera					cameraUIParticlesUnder;
	public Camera					cameraUI;

	/// <summary>
	/// initialize replaces all four with fresh instances, so any values set in the inspector are
	/// discarded.
	/// </summary>
	public UIAnimationJiggle		mJiggle1;
	public UIAnimationJiggle		mJiggle2;
	public UIAnimationJiggle		mJiggle3;
	public UIAnimationJiggle		mJiggle4;

	///////////////////////////////////////////////////////////////////////

	void onConfirmExit
	()
	{
		// Used as the Yes action of the exit confirmation that Escape opens on the main screen.
		// The Android dashboard sign-out check runs before the application quits.
		GameManager.checkDashboardSignOut_Android();
	
		Application.Quit();
	}

	void setLocation
	(
		UILocation loc_
	)
	{
		KitDebugInfo.d("UIManager.setLocation: "+loc_);

		// Previous is taken before overwriting so the comparisons below see the real transition.
		mLocationPrevious = mLocation;
		mLocation = loc_;

		// The displayed counters grow only when a screen is entered from a different one, so
		// re-showing the same screen is not counted. Going Garage→Currency→Garage counts Garage
		// twice, because the middle step is a change.
		if (mLocation == UILocation.Garage && mLocationPrevious != UILocation.Garage
		) {
			Profile.incDisplayedGarage();
		}
		
		if (mLocation == UILocation.Levels && mLocationPrevious != UILocation.Levels
		) {
			Profile.incDisplayedLevels();
		}

		if (mLocation == UILocation.Customize && mLocationPrevious != UILocation.Customize
		) {
			Profile.incDisplayedCustomize();
		}

		// Counts which screen opened the currency screen. Only Garage, Levels, Customize and
		// Result are counted; opening it again from the IAP pack page (OfferPackIAP) counts
		// nothing.
		if (mLocation == UILocation.Currency 
		&&  mLocationPrevious == UILocation.Garage
		) {
			Profile.incPressedGarage();
		}

		if (mLocation == UILocation.Currency 
		&&  mLocationPrevious == UILocation.Levels
		) {
			Profile.incPressedLevels();
		}

		if (mLocation == UILocation.Currency 
		&&  mLocationPrevious == UILocation.Customize
		) {
			Profile.incPressedCustomize();
		}

		if (mLocation == UILocation.Currency 
		&&  mLocationPrevious == UILocation.Result
		) {
			Profile.incPressedResult();
		}
	}

	void giveTintToTextures
	()
	{
		int t, ts = imagesToTint.Length;
		for (t = 0; t < ts; t ++) {
			// Null slots in the inspector array are skipped instead of throwing.
			if (imagesToTint[t] == null) {
				continue;
			}
			imagesToTint[t].color = imagesTint;
		}
	}

	public void onBooterDestroyed
	()
	{
		cameraUIParticlesOver.enabled 	= true;
		cameraUIParticlesUnder.enabled 	= true;
		cameraUI.enabled 				= true;
	}

	public void hideAll
	()
	{
		// Any screen change cancels a running post-death delay, so FixedUpdate stops requesting
		// the interstitial once another screen is shown.
		stopTimeDeathDelay();
	
		moduleVignette.show(				UIVignette.Mode.Menu, 		false);
		moduleBackground.showTween(			false, 0f);
			
		moduleUpgrades.show(				false, false);

		moduleNavigation.show(				false);

		moduleLevels.show(					false);
		moduleCurrency.show(				false, false, false);
		
		modulePlay.show(					false, false, false);
		moduleBack.show(					false);

		moduleSettings.show(				false);

		moduleAchievements.show(			false);
	
		moduleMore.show(					false);

		moduleDraggable.show(				false);

		moduleBulletsCars.show(				false);

		moduleBulletsLevels.show(			false);

		moduleTitleCar.show(				false);
		
		moduleTitleLevel.show(				false);
		
		moduleCurrencyOpen.show(			false, 0, UICurrencyOpen.NeedReason.None);
		
		// All eight HUD flags false hides the whole HUD.
		moduleHUD.show(						false, false, false, false, false, false, false, false);
		modulePause.show(					false);

		moduleResult.show(					false);

		moduleMoreOpen.show(				false);

		moduleSettingsOpen.show(			false);
		moduleLegalOpen.show(				false);
		moduleCreditsOpen.show(				false);

		moduleUnlock.show(					false);

		moduleTutorials.show(				false, false, false, 
											false, false, false, 
											false, false, false);
		moduleDebug.show(					false);		
		
		moduleGameTitleBackground.show(		false, 1f);
		moduleGameTitle1.show(				false);
		moduleGameTitle2.show(				false, 1f);	

		moduleProgress.show(				false);

		moduleCustomizeOpen.show(			false);
		moduleCustomize.show(				false);

		moduleLike.show(					false);
		moduleAds.show(						false);
		
		modulePopupAchievement.show(		false, null);
		
		moduleAchievementsOpen.show(		false);
		modulePack.show(					false);
		
		moduleClose.show(					false);

		moduleRate.show(					false);

		modulePurchasing.show(				false);

		moduleLoginDetailsFB.show(			false);
	
		moduleDebugIAP.show(				false);
		
		modulePopupAdReward.show(			false,0);
		// Drops a pending ad reward popup request, so Update will not show it on the new screen.
		fTimeRequestShowPopupAdReward = 0f;
	}


	///////////////////////////////////////////////////////////////////////

	Delegate_void_void getDelegateForCurrencyCloseButton
	()
	{
		// Chooses where the currency screen's Close button returns. showScreenCurrencyOpen calls
		// this before setLocation(Currency), so mLocation is still the screen being left. Any
		// location other than the four below yields null.
		KitDebugInfo.d("getDelegateForCurrencyCloseButton: loc_="+mLocation);

		switch (mLocation) 
		{
		case UILocation.Garage:
			return new Delegate_void_void(showScreenGarage);
		
		case UILocation.Levels:
			return new Delegate_void_void(showScreenLevels);
		
		case UILocation.Result:
			return new Delegate_void_void(onDeathEndBackFromCurrencyOpen);

		case UILocation.Customize:
			return new Delegate_void_void(showScreenCustomize);
		
		default:
			KitDebugInfo.d("Bad location: "+mLocation);
			return null;
		}
	}

	void startTimeDeathDelay
	(
		Score.DeathMode	death_mode_
	)
	{
		// A delay that is already running keeps its original start, so a second call cannot push
		// it back.
		if (fTimeDeathDelayStarts > 0f) {
			return;
		}

		fTimeDeathDelayStarts 	= Time.time;
		// The DeathMode enum value is used as the array index, so the table order must follow the
		// enum order.
		fTimeDeathDelayDuration = UIDefines.mDeathModeDelayDurations[(int)death_mode_];
	}

	public Sprite getSpriteLevelPicture
	(
		int	level_
	)
	{
		// Indices outside 0 to 9 return null, as do the two getters below.
		switch (level_) 
		{
		case 0:
			return spriteLvlPic0;
		case 1:
			return spriteLvlPic1;
		case 2:
			return spriteLvlPic2;
		case 3:
			return spriteLvlPic3;
		case 4:
			return spriteLvlPic4;
		case 5:
			return spriteLvlPic5;
		case 6:
			return spriteLvlPic6;
		case 7:
			return spriteLvlPic7;
		case 8:
			return spriteLvlPic8;
		case 9:
			return spriteLvlPic9;
		}

		return null;
	}

	public Sprite getSpriteLevelPictureSmall	
	(
		int	level_
	)
	{
		switch (level_) 
		{
		case 0:
			return spriteLvlPicSmall0;
		case 1:
			return spriteLvlPicSmall1;
		case 2:
			return spriteLvlPicSmall2;
		case 3:
			return spriteLvlPicSmall3;
		case 4:
			return spriteLvlPicSmall4;
		case 5:
			return spriteLvlPicSmall5;
		case 6:
			return spriteLvlPicSmall6;
		case 7:
			return spriteLvlPicSmall7;
		case 8:
			return spriteLvlPicSmall8;
		case 9:
			return spriteLvlPicSmall9;
		}

		return null;
	}

	public Sprite getSpriteCar
	(
		int	car_
	)
	{
		switch (car_) 
		{
		case 0:
			return spriteCar0;
		case 1:
			return spriteCar1;
		case 2:
			return spriteCar2;
		case 3:
			return spriteCar3;
		case 4:
			return spriteCar4;
		case 5:
			return spriteCar5;
		case 6:
			return spriteCar6;
		case 7:
			return spriteCar7;
		case 8:
			return spriteCar8;
		case 9:
			return spriteCar9;
		}

		return null;
	}

	public void debug_updateShowFPS
	()
	{
		// Shows or hides the FPS label to match DebugInfo.bShowFPS. Update refreshes its text only
		// while that flag is set.
		debug_FPSText.gameObject.SetActive(DebugInfo.bShowFPS);
	}

	public void stopTimeDeathDelay
	()
	{
		// -1 is the idle value tested in FixedUpdate and startTimeDeathDelay.
		fTimeDeathDelayStarts = -1f;
	}

	public void enableParticleSystemCameras
	(
		bool enable_
	)
	{
		cameraUIParticlesOver.enabled 	= enable_;
		cameraUIParticlesUnder.enabled 	= enable_;
	}

	///////////////////////////////////////////////////////////////////////

	public void Awake
	()
	{
		// Static callbacks reach the instance through pThis from this point on.
		pThis = this;

		// The UI stays invisible until onBooterDestroyed turns these cameras back on.
		cameraUIParticlesOver.enabled 	= false;
		cameraUIParticlesUnder.enabled 	= false;
		cameraUI.enabled				= false;
	}

	public void initialize
	()
	{
		// UIDefines is set up before the rest of this method, which reads its values only
		// indirectly through the modules.
		UIDefines.initialize();

		nUpdateLockedLevelsLastIndex = -1;
		// Watchdog limit for an interstitial: after 40 seconds Update forces
		// finishedShowInterstitialAd.
		fShowingInterstitialAdTimeSafeCheckMax = 40f;

		mJiggle1 = new UIAnimationJiggle();
		mJiggle2 = new UIAnimationJiggle();
		mJiggle3 = new UIAnimationJiggle();
		mJiggle4 = new UIAnimationJiggle();

		// The debug labels are styled with the first text color from this instance.
		KitUtil.enhance(debug_FPSText.gameObject, false, true, true, pThis.mColorText1, true, 2f);
		KitUtil.enhance(debug_MeasureTime.gameObject, false, true, true, pThis.mColorText1, true, 2f);
		debug_updateShowFPS();
		
		UIParticles.initialize();
	
		KitAnimationTransitions.initialize();
		// The background, vignette, shadows, tutorial backgrounds and overlay modules listed here
		// are registered as ignored by the transition system before any module is initialized.
		KitAnimationTransitions.setIgnore(moduleBackground.gameObject);
		KitAnimationTransitions.setIgnore(moduleVignette.gameObject);
		KitAnimationTransitions.setIgnore(moduleLevels.shadow1);
		KitAnimationTransitions.setIgnore(moduleLevels.shadow2);
		KitAnimationTransitions.setIgnore(moduleTutorials.backgroundUnlock.gameObject);
		KitAnimationTransitions.setIgnore(moduleTutorials.backgroundUpgrade.gameObject);
		KitAnimationTransitions.setIgnore(modulePurchasing.gameObject);
		KitAnimationTransitions.setIgnore(moduleConfirm.gameObject);
		KitAnimationTransitions.setIgnore(moduleDebugIAP.gameObject);
		
		UIAnimationCoins.initialize();

		particleSystems.gameObject.SetActive(true);

		moduleUpgrades.initialize();
		moduleNavigation.initialize();
		moduleLevels.initialize();
		moduleCurrency.initialize();
		modulePlay.initialize();
		moduleBack.initialize();
		moduleSettings.initialize();
		moduleAchievements.initialize();
		moduleMore.initialize();
		moduleDraggable.initialize();

		// Both bullet rows get 10 slots and a delegate to read the current index. For cars it is
		// the last car loaded from Profile, for levels it is the levels list's current item.
		moduleBulletsCars.initialize(10, new Delegate_int_void(Profile.getLastCarLoaded), UIBullets.Mode.Cars);
		moduleBulletsLevels.initialize(10, new Delegate_int_void(moduleLevels.list.getItemIndex), UIBullets.Mode.Levels);
		
		moduleTitleCar.initialize();
		moduleTitleLevel.initialize();
		
		moduleCurrencyOpen.initialize();
		moduleVignette.initialize();
		moduleHUD.initialize();
		modulePause.initialize();
		moduleResult.initialize();
		moduleBackground.initialize();
		moduleMoreOpen.initialize();
		moduleSettingsOpen.initialize();
		moduleLegalOpen.initialize();
		moduleCreditsOpen.initialize();
		moduleUnlock.initialize();
		moduleTutorials.initialize();
		moduleDebug.initialize();
		moduleConfirm.initialize();
		moduleGameTitleBackground.initialize();
		moduleGameTitle1.initialize();
		moduleGameTitle2.initialize();
		moduleProgress.initialize();
		moduleCustomizeOpen.initialize();
		moduleCustomize.initialize();
		moduleLike.initialize();
		moduleAds.initialize();
		modulePopupAchievement.initialize();
		moduleAchievementsOpen.initialize();
		modulePack.initialize();
		
		moduleClose.initialize();
		moduleReward.initialize();
		moduleRate.initialize();
		modulePurchasing.initialize();
		moduleLoginDetailsFB.initialize();

		UIPopTheOffer.initialize();

		moduleDebugIAP.initialize();
		modulePopupAdReward.initialize();

		// HUD and tutorial children start inactive after their modules are initialized.
		KitUtil.deactivateChildren(moduleHUD.gameObject);
		KitUtil.deactivateChildren(moduleTutorials.gameObject);

		// Tinting comes before the onTintDone hooks, so those two modules see the final image
		// colors.
		giveTintToTextures();

		moduleHUD.onTintDone();
		modulePack.onTintDone();
	}

	public void onProfileLoaded
	()
	{
		// Scrolls the level list to the last level that was valid to select.
		moduleLevels.list.scrollToItem(Profile.getLastValidSelectedLevel(), LeanTweenType.easeInBack, false, KitScrollList.fSnapDuration);
	}
	
	///////////////////////////////////////////////////////////////////////

	public void updateUIGarage
	()
	{
		// Refreshes the garage widgets, then redoes the lock state of the loaded car.
		moduleCurrency.updateUI();
		moduleUpgrades.updateUI();
		moduleTitleCar.updateUI();

		pThis.updateLockedGarage();
	}

	public void showAchievements
	()
	{
		hideAll();

		// Back from achievements returns to the main screen.
		moduleBack.setDelegate(new Delegate_void_void(showScreenMain));
		
		setLocation(UILocation.Achievements);

		moduleBackground.showTween(		true, UIBackground.fAlpha1);
		moduleVignette.show(			UIVignette.Mode.Menu, true);
		moduleBack.show(				true);
		moduleAchievementsOpen.show(	true);
	}

	///////////////////////////////////////////////////////////////////////

	public void updateLockedLevels
	(
		int 	index_,
		bool 	locked_
	)
	{
		// Only an unlocked level becomes the saved selection, so scrolling onto a locked level
		// keeps the last playable one.
		if (!locked_) {
			Profile.setLastValidSelectedLevel(index_);
		}

		// The unlock panel animates in while the level is locked and out when it is not.
		KitAnimationTransitions.animate(moduleUnlock.gameObject, locked_, 0.2604f);
		
		// The panel's content is rebuilt only when the index changes. Repeated calls for level 3
		// refresh it once. showScreenLevels resets the last index to -1 so the first call after
		// entering always refreshes.
		if (nUpdateLockedLevelsLastIndex != index_) {
			moduleUnlock.updateUI(false, index_);
		}
		nUpdateLockedLevelsLastIndex = index_;
	}

	///////////////////////////////////////////////////////////////////////

	public void updateLockedGarage
	()
	{
		// Works on the currently loaded car. A locked car shows the unlock panel and hides
		// customizing and upgrading.
		int  	lastCarLoaded 		= Profile.getLastCarLoaded();
		bool 	lastCarLoadedLocked	= Profile.isLoadedCarLocked();
		bool 	showCustomizeButton,showUpgrading,showUnlock;
		
		showUnlock 			= lastCarLoadedLocked;
		// The customize button also needs the upgrades tutorial to have been shown at least once.
		showCustomizeButton 	= !lastCarLoadedLocked && Profile.nTutorialShownUpgrades > 0;
		showUpgrading 		= !lastCarLoadedLocked;

		if (!lastCarLoadedLocked) {
			// Only an unlocked car is saved as the last valid selection.
			Profile.setLastValidSelectedCar(lastCarLoaded);
		}

		KitAnimationTransitions.animate(moduleUnlock.gameObject, showUnlock);
		moduleCustomize.show(showCustomizeButton);
		// Upgrades are always made visible here, even on garage paths that did not show them; the
		// second flag controls upgrading.
		moduleUpgrades.show(true, showUpgrading);
		moduleUnlock.updateUI(true, lastCarLoaded);
	}

	public static void onShowingAdNotification
	(
		bool 	on_
	)
	{
		// Static so code outside this class can call it. It does nothing until the instance and
		// the purchasing module exist.
		if (pThis == null) {
			return;
		}

		if (pThis.modulePurchasing == null) {
			return;
		}

		// Reuses the purchasing overlay with the showing-ad message, and hides it again when on_
		// is false.
		pThis.modulePurchasing.setMessage(Strings.sShowingAd, false);
		pThis.modulePurchasing.show(on_);
	}

	public void onBuyAttemptStart
	()
	{
		if (modulePurchasing == null) {
			return;
		}

		// Shows the purchasing overlay with the purchasing message while a buy attempt runs.
		// onBuyAttemptEnd hides it.
		pThis.modulePurchasing.setMessage(Strings.sPurchasing, true);
		modulePurchasing.show(true);
	}

	public void onBuyAttemptEnd
	()
	{
		if (modulePurchasing == null) {
			return;
		}

		modulePurchasing.show(false);
	}


	public UILocation getLocation
	()
	{
		return mLocation;
	}

	public UILocation getLocationPrevious
	()
	{
		return mLocationPrevious;
	}

	public void showScreenGarageZoomed
	()
	{
		// Leaves only the vignette in game mode and does not change the location.
		hideAll();

		moduleVignette.show(UIVignette.Mode.Game, true);
	}

	public void showScreenCustomize
	()
	{
		hideAll();

		// Customizing uses the normal garage rotation speed. Play applies the customization
		// instead of starting a run.
		GameCamera.pThis.setGarageRotateFactorNormal();

		setLocation(UILocation.Customize);

		moduleVignette.show(					UIVignette.Mode.Menu, 	true);
		moduleCurrency.show(					true, 					true, false);
		moduleDraggable.show(					true);
		moduleCustomizeOpen.show(				true);
		modulePlay.setDelegate(					new Delegate_void_void(moduleCustomizeOpen.onApply));
		modulePlay.show(						true, 					false, false);
	}
	
	public void showScreenRate
	()
	{
		hideAll();

		setLocation(UILocation.Rate);

		moduleBackground.showTween(		true, 					UIBackground.fAlpha2);
		moduleVignette.show(			UIVignette.Mode.Menu, 	true);
		// Play on the rate screen continues the offers flow toward the garage.
		modulePlay.setDelegate(			new Delegate_void_void(finishedShowOffersBeforeGarage_Rate));
		modulePlay.show(				true, 					false, true);
		moduleRate.show(				true);
	}

	public void showScreenGarage
	()
	{
		// Unlike the other screens, location, camera, sound and car are set before hideAll.
		// setLocation does not depend on what hideAll hides.
		setLocation(UILocation.Garage);

		GameCamera.pThis.setGarageRotateFactorNormal();
		GameCamera.pThis.setMode(		GameCamera.Mode.Garage);

		SoundManager.onGarage();

		CarManager.pThis.enableCar(true);
	
		hideAll();

		// Back leaves the garage for the demo game state. Play goes through the unlock module,
		// which handles locked cars.
		moduleBack.setDelegate(new Delegate_void_void(GameManager.pThis.setGameStateDemo));
		modulePlay.setDelegate(new Delegate_void_void(moduleUnlock.onPlayClicked));

		moduleNavigation.setModeGarage();
		
		// Upgrades tutorial: only vignette, upgrades, currency and the tutorial are shown, with no
		// Back, Play or navigation.
		if (moduleTutorials.shouldShowUpgrades()) {
			moduleVignette.show(	UIVignette.Mode.Menu, 	true);
			moduleUpgrades.show(	true, 					true);
			moduleCurrency.show(	true, 					true, true);
			moduleTutorials.show(	false, 					true, false, false, 
									false, false, false, false, false);
		}
		else if (moduleTutorials.shouldShowUnlockCar()) {
			moduleVignette.show(	UIVignette.Mode.Menu, 	true);
			moduleNavigation.show(	true);
			moduleCurrency.show(	true, 					true, true);
			moduleDraggable.show(	true);
			moduleBulletsCars.show(	true);
			moduleTitleCar.show(	true);
			moduleTutorials.show(	false, 					false, false, true, 
									false, false, false, false, false);
		}
		else {
			moduleTitleCar.show(	true);
			modulePlay.show(		true, 					false, true);
			moduleVignette.show(	UIVignette.Mode.Menu, 	true);
			moduleUpgrades.show(	true, 					true);
			moduleNavigation.show(	true);
			moduleCurrency.show(	true, 					true, true);
			moduleBack.show(		true);
			moduleDraggable.show(	true);
			moduleBulletsCars.show(	true);
			
			if (moduleTutorials.shouldShowAutoSelectCar()) {
				moduleTutorials.show(false, false, false, false, 
									 false, false, false, true, false);
			}
		}
		
		// Always runs last, so the lock state shows the loaded car whichever branch was taken.
		updateLockedGarage();
	}

	void moveElementsByDevice
	(
		bool in_result_
	)
	{
		// Places the title, progress and second title vertically for the result screen or for
		// other screens, using offsets from UIDefines.
		float fDelta = 0f;

		if (in_result_) {
			fDelta = UIDefines.fDeltaYGameTitleResult;
		} else {
			fDelta = UIDefines.fDeltaYGameTitleRest;
		}

		moduleGameTitleBackground.toScale.localPosition 	= new Vector3(0f, fDelta, 0f);
		moduleGameTitle1.toScale.localPosition 				= new Vector3(0f, fDelta, 0f);

		fDelta = 0f;
		if (in_result_) {
			fDelta = UIDefines.fDeltaYProgressResult;
		} else {
			fDelta = UIDefines.fDeltaYProgressRest;
		}
		moduleProgress.toScale.localPosition 				= new Vector3(0f, fDelta, 0f);

		fDelta = 0f;
		// The second title sits at 0 on the result screen and at the title offset elsewhere.
		if (!in_result_) {
			fDelta = UIDefines.fDeltaYGameTitleRest;
		}
		moduleGameTitle2.toScale.localPosition 				= new Vector3(0f, fDelta, 0f);
	}

	public void showScreenPack
	(
		bool 	opened_from_iap_screen_
	)
	{
		hideAll();

		// Two entry points: from the IAP screen it returns there with Back; otherwise Play
		// continues the offers flow to the garage.
		if (opened_from_iap_screen_) {
			setLocation(UILocation.OfferPackIAP);
		}
		else {
			setLocation(UILocation.OfferPackIndependent);
		}

		moduleBackground.showTween(		true, 					UIBackground.fAlpha2);
		moduleVignette.show(			UIVignette.Mode.Menu, 	true);

		if (opened_from_iap_screen_) {
			// Returns to the currency screen with the last need and reason. The Close delegate is
			// not reset, so it still leads back to the screen that first opened the currency
			// screen.
			moduleBack.setDelegate(new Delegate_void_void(showScreenCurrencyOpenAgain));
			moduleBack.show(true);
		}
		else {
			modulePlay.setDelegate(new Delegate_void_void(finishedShowOffersBeforeGarage_Pack));
			modulePlay.show(true, false, true);
		}
		
		modulePack.show(true);
	}

	void showScreenAds
	()
	{
		hideAll();

		setLocation(UILocation.OfferAds);

		moduleBackground.showTween(		true, 					UIBackground.fAlpha2);
		moduleVignette.show(			UIVignette.Mode.Menu, 	true);
		moduleAds.show(					true);
	}
	
	///////////////////////////////////////////////////////////////////////

	public void showOffersBeforeGarage
	()
	{
		// Only one offer is shown per pass: rating first, then the pack, otherwise straight to the
		// garage state.
		if (moduleRate.decideIfShow()) {
			showScreenRate();
		}
		else if (modulePack.decideIfShow()) {
			showScreenPack(false);
		}
		else {
			finishedShowOffersBeforeGarage();
		}
	}
	
	public void finishedShowOffersBeforeGarage_Rate
	()
	{
		// Logs the rate screen as closed without a choice when no button was clicked, then goes on
		// to the garage.
		if (!moduleRate.bClickedAnyButton) {
			PluginFlurry.logRateClosed(4);
		}
		finishedShowOffersBeforeGarage();
	}

	public void finishedShowOffersBeforeGarage_Pack
	()
	{
		// Logs the pack as closed without buying when buy was not pressed, then goes on to the
		// garage.
		if (!modulePack.bPressedBuy) {
			PluginFlurry.logSuperPackClosed(false);
		}
		finishedShowOffersBeforeGarage();
	}
	
	public void finishedShowOffersBeforeGarage
	()
	{
		// Both offer endings end here by switching the game state to garage.
		GameManager.pThis.setGameStateGarage();
	}

	///////////////////////////////////////////////////////////////////////

	public void showOffersBeforeGameplay
	()
	{
		// When the ads explanation should be shown, it is shown first, with the car enabled behind
		// it. Otherwise the run starts at once.
		if (moduleAds.decideIfShowAdsExplained()) {
			showScreenAds();
			CarManager.pThis.enableCar(true);
		}
		else {
			finishedShowOffersBeforeGameplay();
		}
	}

	public void finishedShowOffersBeforeGameplay
	()
	{
		// Starts challenge tracking for the selected level and resets the result module before
		// switching to play.
		ChallengeManager.onPlay(Profile.getLastValidSelectedLevel());
		moduleResult.onPlay();

		GameManager.pThis.setGameStatePlay();
	}

	///////////////////////////////////////////////////////////////////////

	public void showScreenLevels
	()
	{
		// The car is turned off after a delay from UIDefines, which gives it time before the
		// levels list covers it.
		CarManager.pThis.enableCar(false, UIDefines.fDelayDisableCarLevels);

		hideAll();

		// Back returns to the garage. Play goes through the unlock module, as in the garage.
		moduleBack.setDelegate(	new Delegate_void_void(showScreenGarage));
		modulePlay.setDelegate(	new Delegate_void_void(moduleUnlock.onPlayClicked));
	
		setLocation(UILocation.Levels);

		GameCamera.pThis.setGarageRotateFactorSlow();

		moduleNavigation.setModeLevels();
		moduleBackground.showTween(			true, UIBackground.fAlpha1);
		moduleVignette.show(				UIVignette.Mode.Menu, 	true);
		moduleLevels.show(					true);
		moduleBulletsLevels.show(			true);
		moduleTitleLevel.show(				true);
		
		// Unlock-level tutorial: Back, Play and navigation stay hidden.
		if (moduleTutorials.shouldShowUnlockLevel()) {
			moduleTutorials.show(	false, 			false, false, false, 
									true, 			false, false, false, false);
			moduleCurrency.show(	true, 			true, true);
		}
		else {
			moduleCurrency.show(	true, 			true, true);
			moduleBack.show(		true);
			moduleNavigation.show(	true);
			modulePlay.show(		true, 			false, false);

			if (moduleTutorials.shouldShowAutoSelectLevel()) {
				moduleTutorials.show(	false, 			false, false, false, 
										false, 			false, false, false, true);
			}
		}

		// Makes the next updateLockedLevels call refresh the unlock panel whatever its index.
		nUpdateLockedLevelsLastIndex = -1;
	}

	public void showScreenMain
	()
	{
		hideAll();

		// Play on the main screen goes to the garage game state.
		modulePlay.setDelegate(new Delegate_void_void(GameManager.pThis.setGameStateGarage));
	
		setLocation(UILocation.Main);
	
		// Without game services, More is moved onto Achievements's position.
		if (!PluginGameServices.isInitialized()) { //align more and achievements when not logged in
			moduleMore.GetComponent<RectTransform>().localPosition = moduleAchievements.GetComponent<RectTransform>().localPosition;
		}

		moduleVignette.show(					UIVignette.Mode.Demo, 	true);

		modulePlay.show(						true, 					false, false);
		
		moduleSettings.show(					true);
		moduleAchievements.show(				true);
		moduleMore.show(						true);

		moduleGameTitleBackground.show(			true, UIDefines.fScaleTitleNormal);
		moduleGameTitle1.show(					true);
		moduleProgress.show(					true);
		moduleLike.show(						true);
		
		GameCamera.pThis.setMode(				GameCamera.Mode.Demo);

		// Main screen uses the non-result layout offsets.
		moveElementsByDevice(false);
	}


	public void showScreenHUD
	()
	{
		bool bShowGameplayHelp_Pedals = false;
		bool bShowGameplayHelp_Cups = false;
		bool bShowTipCup = false;
		bool bShowTipChallenge = false;
		
		hideAll();

		setLocation(UILocation.InGame);

		moduleVignette.show(UIVignette.Mode.Game, true);

		// Tip flags are read once and passed to both the HUD and the tutorial overlay.
		bShowTipCup		= moduleTutorials.shouldShowTipCup(false);
		bShowTipChallenge = moduleTutorials.shouldShowTipChallenge();

		// During the pedals tutorial only the first HUD element after visibility is enabled.
		// Otherwise all of those four and the fifth flag are on.
		if (moduleTutorials.shouldShowPedals()) {
			moduleHUD.show(true, 
						   true, false, false, false,
						   false, bShowTipCup, bShowTipChallenge);
			bShowGameplayHelp_Pedals = true;
		}
		else {
			moduleHUD.show(true, 
						   true, true, true, true,
						   true, bShowTipCup, bShowTipChallenge);
		}

		if (moduleTutorials.shouldShowCups()) {
			bShowGameplayHelp_Cups = true;
		}

		// The tutorial overlay is shown only when pedals or cups help is needed.
		if (bShowGameplayHelp_Pedals ||
			bShowGameplayHelp_Cups
		) {
			moduleTutorials.show(	bShowGameplayHelp_Pedals, 	false, 
									bShowGameplayHelp_Cups, 	false,
									false, 						bShowTipCup,
									bShowTipChallenge,
									false,						false);
		}
	}

	public void showScreenPause
	()
	{
		// Pause skips hideAll: only the HUD is hidden, so the game scene stays behind the menu.
		// Play resumes.
		modulePlay.setDelegate(new Delegate_void_void(modulePause.onClickResume));

		setLocation(UILocation.Pause);
	
		moduleHUD.show(				false, false, false, false, false, false, false, false);
		moduleVignette.show(		UIVignette.Mode.Menu, true);
		moduleBackground.showTween(	true, UIBackground.fAlpha1);
		modulePlay.show(			true, false, false);

		modulePause.show(			true);

		// The debug window is added only while DebugInfo.bDebugWindow is set.
		if (DebugInfo.bDebugWindow) {
			moduleDebug.show(true);
		}

		Minimap.pThis.show(false);
	}

	public void showScreenSettings
	()
	{
		hideAll();

		// Settings goes back to main. Legal and Credits below go back to Settings.
		moduleBack.setDelegate(new Delegate_void_void(showScreenMain));
		
		setLocation(UILocation.Settings);

		moduleBackground.showTween(			true, UIBackground.fAlpha1);
		moduleVignette.show(				UIVignette.Mode.Menu, true);
		moduleBack.show(					true);
		moduleSettingsOpen.show(			true);
	}

	public void showScreenLegal
	()
	{
		hideAll();

		moduleBack.setDelegate(new Delegate_void_void(showScreenSettings));
		
		setLocation(UILocation.Legal);

		moduleBackground.showTween(			true, UIBackground.fAlpha1);
		moduleVignette.show(				UIVignette.Mode.Menu, true);
		moduleBack.show(					true);
		moduleLegalOpen.show(				true);
	}

	public void showScreenCredits
	()
	{
		hideAll();

		moduleBack.setDelegate(new Delegate_void_void(showScreenSettings));
		
		setLocation(UILocation.Credits);

		moduleBackground.showTween(			true, UIBackground.fAlpha1);
		moduleVignette.show(				UIVignette.Mode.Menu, true);
		moduleBack.show(					true);
		moduleCreditsOpen.show(				true);
	}

	public void showScreenMore
	(
		Delegate_void_void 	back_delegate_
	)
	{
		hideAll();

		// The caller picks where Back returns. The second delegate logs that More was closed
		// without a choice.
		moduleBack.setDelegate(back_delegate_, new Delegate_void_void(PluginFlurry.logMoreClosedNone));
		
		setLocation(UILocation.More);

		moduleBackground.showTween(			true, UIBackground.fAlpha2);
		moduleVignette.show(				UIVignette.Mode.Menu, true);
		moduleBack.show(					true);
		moduleMoreOpen.show(				true);
	}

	public void showScreenCurrencyOpenAgain
	()
	{
		// Reopens the currency screen with its last need and reason, keeping the existing Close
		// delegate.
		showScreenCurrencyOpen(moduleCurrencyOpen.getLastNeed(), moduleCurrencyOpen.getLastReason(), false);
	}

	public void showScreenCurrencyOpen
	(
		int 					needed_,
		UICurrencyOpen.NeedReason 	reason_,
		bool				reset_delegate_ = true
	)
	{
		hideAll();

		// The delegate is computed before setLocation below, so it sees the screen being left.
		// Example: from Levels, Close returns to showScreenLevels.
		if (reset_delegate_) {
			moduleClose.setDelegate(getDelegateForCurrencyCloseButton(), 
									new Delegate_void_void(PluginFlurry.logIAPClosed));
		}

		GameCamera.pThis.setGarageRotateFactorSlow();
		setLocation(UILocation.Currency);

		moduleBackground.showTween(			true, UIBackground.fAlpha2);
		moduleVignette.show(				UIVignette.Mode.Menu, true);
		moduleCurrencyOpen.show(			true, needed_, reason_);
		moduleClose.show(					true);
	}

	///////////////////////////////////////////////////////////////////////

	public void onPlay
	()
	{
		// Checks for an interstitial and preloads it at the start of a run.
		PluginFuse.checkAdAvailableInterstitialAndPreLoad();

		moduleTutorials.onPlay();
		moduleHUD.onPlay();
		// Tutorials and HUD reset first, then the HUD screen is built, then the camera switches to
		// game mode.
		showScreenHUD();
		GameCamera.pThis.setMode(GameCamera.Mode.Game, true);
	}
 
	public void onHit
	(
		float 	ratio_,
		bool 	hard_
	)
	{
		// The hit ratio and hard flag are passed on to vignette and HUD.
		moduleVignette.onHit(ratio_);
		moduleHUD.onHit(ratio_, hard_);
	}

	public void onCheckpoint
	()
	{
		moduleHUD.onCheckpoint();
	}

	///////////////////////////////////////////////////////////////////////

	public void showInterstitialAd
	()
	{
		// Ignored while an interstitial is in progress. FixedUpdate calls this every step after
		// the death delay, so only the first call acts.
		if (bShowingInterstitialAd) {
			return;
		}

		KitDebugInfo.d("UIManager.showInterstitialAd");
		
		bShowingInterstitialAd 				= true;
		// Starts Update's watchdog before the ad is requested.
		fShowingInterstitialAdTimeSafeCheck = Time.time;
		
		// If no ad is wanted or the plugin reports it could not show one, the flow finishes at
		// once and onDeathEnd runs. Otherwise finishedShowInterstitialAd must be called later, or
		// the watchdog forces it.
		if (!moduleAds.decideIfShowInterstitialAd()
		||	!PluginFuse.showAd_Interstitial()
		) {
			finishedShowInterstitialAd();			
		}
	}

	public static void finishedShowInterstitialAd
	()
	{
		if (pThis == null) {
			return;
		}
	
		// Returns early when no ad is in progress, so a late ad callback and the watchdog together
		// cannot run onDeathEnd twice.
		if (!bShowingInterstitialAd) {
			return;
		}

		KitDebugInfo.d("UIManager.finishedShowInterstitialAd");

		bShowingInterstitialAd = false;

		fShowingInterstitialAdTimeSafeCheck = 0f;
		// Hides the showing-ad overlay, then continues to the result or offer flow.
		onShowingAdNotification(false);
		pThis.onDeathEnd();
	}

	public static void resetShowInterstitialAdSafeCheck
	()
	{
		// Zeroing the start time stops the watchdog but keeps the ad marked as in progress. After
		// that only finishedShowInterstitialAd ends it.
		if (!bShowingInterstitialAd) {
			return;
		}

		KitDebugInfo.d("UIManager.resetShowInterstitialAdSafeCheck");

		fShowingInterstitialAdTimeSafeCheck = 0f;
	}

	public static void showPopupAdReward
	(
		int 	reward_
	)
	{
		if (pThis == null) {
			return;
		}

		if (pThis.modulePopupAdReward == null) {
			return;
		}

		// While a request is pending, new requests are ignored and the first reward amount is
		// kept.
		if (fTimeRequestShowPopupAdReward > 0f) {
			return;
		}

		KitDebugInfo.d("UIManager.showPopupAdReward: REQUESTED reward="+reward_);
		nShowPopupAdRewardReward 			= reward_;
		fTimeRequestShowPopupAdReward 		= Time.time;
	}

	///////////////////////////////////////////////////////////////////////

	public void onDeathBegin
	()
	{
		// The HUD keeps a flag for out-of-fuel and one for explosion deaths, and tutorials are
		// cancelled.
		Score.DeathMode death_mode = Score.getDeathMode();

		Minimap.pThis.show(false);
		moduleVignette.show(UIVignette.Mode.Menu, true);
		moduleHUD.show(false, (death_mode == Score.DeathMode.OutOfFuel), false, false, false, (death_mode == Score.DeathMode.Explosion), false, false);
		moduleTutorials.cancelShowing();

		SoundManager.onDeathBegin();

		// The interstitial and the result follow once FixedUpdate sees this delay has passed.
		startTimeDeathDelay(death_mode);
	}

	public void onDeathEnd
	()
	{
		Score.DeathMode death_mode = Score.getDeathMode();

		// hideAll also stops the death delay, so FixedUpdate stops asking for the ad.
		hideAll();

		setLocation(UILocation.Result);

		GameCamera.pThis.setGarageRotateFactorNormal();
		UIParticles.clearParticleSystems();

		// Once the upgrades tutorial has been shown, the full result screen appears. Before that,
		// the result is skipped and the player goes through the offers toward the garage.
		if (Profile.nTutorialShownUpgrades > 0) {
			KitDebugInfo.d("onDeathEnd: shown upgrade, showing result");
			modulePlay.setDelegate(new Delegate_void_void(moduleResult.onClickForceEnd));

			GameCamera.pThis.setMode(GameCamera.Mode.Death, false, 1);
	
			SoundManager.onDeathEnd(death_mode == Score.DeathMode.Quit, true);
	
			// The last Play flag is true only when the run ended by quitting.
			modulePlay.show(true, 						true, (death_mode == Score.DeathMode.Quit));
			moduleGameTitleBackground.show(true, 		UIDefines.fScaleTitleNormal);
			moduleGameTitle1.show(true);
			moduleProgress.show(true);
			moduleBackground.showTween(true, UIBackground.fAlpha1);
		
			PluginFlurry.Info.onResultShow();
		
			moduleResult.show(true);
			UIPopTheOffer.decideIfShowBubble();
		}
		else {
			KitDebugInfo.d("onDeathEnd: not shown upgrade, bypassing result");
			moduleResult.bypass();

			showOffersBeforeGarage();
		}

		// These run after either branch, so they apply on top of whatever the offer path showed.
		moduleVignette.show(							UIVignette.Mode.Menu, 	true);
		moduleCurrency.show(							true, 					true, false);
		
		moveElementsByDevice(true);

		PluginFlurry.logRunEnded();
	}

	public void onDeathEndBackFromCurrencyOpen
	()
	{
		// Close target used when the currency screen was opened from the result screen. It
		// rebuilds the result.
		onDeathEnd();
	}

	public void onOutOfFuel
	()
	{
		moduleHUD.startFlashEmptyFuel();
	}

	public void onAchievementCompleted
	(
		VRAchievement a_
	)
	{
		// Challenges get a popup and are queued for game services. Other achievements are
		// completed directly.
		if (a_.isChallenge()) {
			modulePopupAchievement.show(true, a_);
			PluginGameServices.addUnlockQueue(a_);
		} else {
			PluginGameServices.completeAchievement(a_.getID(), true);
		}
	}

	
	public void FixedUpdate
	()
	{
		// Once the death delay has passed, this requests the interstitial each physics step. The
		// in-progress flag lets only the first request through, and the hideAll in onDeathEnd ends
		// the repeats.
		if (fTimeDeathDelayStarts > 0f &&
			Time.time - fTimeDeathDelayStarts > fTimeDeathDelayDuration
		) {
			showInterstitialAd();
		}
	}

	/// <summary>
	/// Set when a cloud save message is waiting to be shown.
	/// </summary>
	private static bool		bQueuedShowCloudMessage;
	/// <summary>
	/// Time.time of a pending game services login request, 0 when none. Update starts
	/// authentication one second later.
	/// </summary>
	private static float 	fRequestLoginGameServices;
	private const float 	fRequestLoginGameServicesMax = 1f;

	public static void requestLoginGameServices()
	{
		// A pending request keeps its first timestamp.
		if (fRequestLoginGameServices > 0f) {
			return;
		}

		fRequestLoginGameServices = Time.time;
	}

	public void Update
	()
	{
		if (fRequestLoginGameServices > 0f &&
			Time.time - fRequestLoginGameServices > fRequestLoginGameServicesMax
		) {
			// Both platform authentication calls are made; each is named for its platform.
			fRequestLoginGameServices = 0f;
			PluginGameServices.authenticate_iOS();
			PluginGameServices.authenticate_Android(true);
		}

		if (DebugInfo.bShowFPS) {
			debug_FPSText.text 	= DebugFPS.getFPSInfoShort1()+", "+GraphicsSettings.mPropsChance.ToString();
		}

		// Escape is ignored during a transition. That return leaves Update entirely, so the steps
		// further down are skipped for that frame.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			if (KitAnimationTransitions.isAnimating()) {
				return;
			}
			// An open confirmation is answered No first, then an open currency screen is closed.
			// Only then does the current location decide.
			if (KitAnimationTransitions.isShown(pThis.moduleConfirm.gameObject)) {
				pThis.moduleConfirm.onClickNo();
			}
			else if (KitAnimationTransitions.isShown(pThis.moduleCurrencyOpen.gameObject)) {
				moduleClose.onClick();
			}
			else {
				switch (mLocation) 
				{
				case UILocation.Settings:
					moduleBack.onClick();
					break;
				case UILocation.Legal:
					moduleBack.onClick();
					break;
				case UILocation.Credits:
					moduleBack.onClick();
					break;
				case UILocation.More:
					moduleBack.onClick();
					break;
				case UILocation.Garage:
					// In the garage, Back acts only when its button is shown, which the tutorial
					// branches leave hidden.
					if (KitAnimationTransitions.isShown(moduleBack.gameObject)) {
						moduleBack.onClick();
					}
					break;
				case UILocation.Levels:
					moduleBack.onClick();
					break;
				case UILocation.Main:
					// Escape on the main screen asks before quitting through onConfirmExit.
					pThis.moduleConfirm.showConfirm(Strings.sExit, 0, false, new Delegate_void_void(onConfirmExit), null, Strings.sYes, Strings.sNo);
					break;
				case UILocation.InGame:
					// In game, Escape pauses only when the pause button is visible. Locations not
					// listed ignore Escape.
					if (moduleHUD.isPauseButtonVisible()) {
						moduleHUD.onClickPause();
					}
					break;
				case UILocation.Pause:
					modulePause.onClickResume();
					break;
				case UILocation.Customize:
					moduleCustomizeOpen.onCancel();
					break;
				case UILocation.OfferPackIAP:
					moduleBack.onClick();
					break;
				}
			}
		}

		// Menu and Home toggle pause like Escape does in game, and are ignored elsewhere.
		if (Input.GetKeyUp(KeyCode.Menu) ||
			Input.GetKeyUp(KeyCode.Home)) {
			if (KitAnimationTransitions.isAnimating()) {
				return;
			}
			switch (mLocation) 
			{
			case UILocation.InGame:
				if (moduleHUD.isPauseButtonVisible()) {
					moduleHUD.onClickPause();
				}
				break;
			case UILocation.Pause:
				modulePause.onClickResume();
				break;
			}
		}

		UIParticles.update();

		KitAnimationTransitions.update();

		// Starts the FB login 0.25 seconds after requestFBLogin, then clears the request.
		if (fRequestFBLoginTime > 0f &&
			Time.time - fRequestFBLoginTime > fRequestFBLoginTimeMax
		) {
			fRequestFBLoginTime = -1f;
			PluginFB.startLogin();
		}

		// Interstitial watchdog: each frame it logs the elapsed time, and past the limit it forces
		// the finish so the game does not stay stuck waiting for the ad.
		if (fShowingInterstitialAdTimeSafeCheck > 0f) {
			float fDelta = Time.time - fShowingInterstitialAdTimeSafeCheck;

			if (fDelta > fShowingInterstitialAdTimeSafeCheckMax) {
				KitDebugInfo.d("UIManager.update: FORCING finishedShowAdsBeforeResult");
				fShowingInterstitialAdTimeSafeCheck = 0f;
				finishedShowInterstitialAd();
			}
			else {
				KitDebugInfo.d("UIManager.update: safe check delta="+fDelta);
			}
		}

		// The popup shows 0.6 seconds after the request, and only on the result screen. Anywhere
		// else the request is dropped, since the timestamp is cleared either way.
		if (fTimeRequestShowPopupAdReward > 0f
		&&	Time.time - fTimeRequestShowPopupAdReward > fTimeRequestShowPopupAdRewardMax
		) {
			KitDebugInfo.d("UIManager.Update: showinh popup, nShowPopupAdRewardReward="+nShowPopupAdRewardReward);
			fTimeRequestShowPopupAdReward = 0f;
			if (getLocation() == UILocation.Result) {
				modulePopupAdReward.show(true, nShowPopupAdRewardReward);
			}
		}
	}

	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////


	public void onFacebookLoginAsExpected
	()
	{
		KitDebugInfo.d("UIManager.onFacebookLoginAsExpected");

		// After a login, the player's cups won are posted as the score, friends data is requested
		// and the leaderboard area is redrawn.
		PluginFB.postScore(Profile.getCupsWon());
		PluginFB.startGetFriendsData();

		moduleResult.updateLeaderboardSection(true, false);
	}
	
	public void onFacebookLoginNotAsExpected
	()
	{
		KitDebugInfo.d("UIManager.onFacebookLoginNotAsExpected");
		
		moduleResult.updateLeaderboardSection(true, false);
		// A failed or unexpected login still redraws the leaderboard, then shows the login-failed
		// message with only an OK button.
		moduleConfirm.showConfirm(Strings.sFacebookLoginFailed, -1, false, null, null, Strings.sOk, string.Empty);
	}
	
	public void onFacebookLoginFailed
	(
		string 	error_,
		bool 	canceled_
	)
	{
		KitDebugInfo.d("UIManager.onFacebookLoginFailed: error=["+error_+"], canceled="+canceled_);
		
		moduleResult.updateLeaderboardSection(true, false);
		moduleConfirm.showConfirm(Strings.sFacebookLoginFailed, -1, false, null, null, Strings.sOk, string.Empty);
	}
	
	public void onFacebookGetFriendsData
	(
		string 				error_,
		List<string> 		names_,
		List<int> 			scores_,
		List<string>		ids_
	)
	{
		KitDebugInfo.d("UIManager.onFacebookGetFriendsData");
		
		// A non-empty error is shown as a message and nothing else changes.
		if (!string.IsNullOrEmpty(error_)) {
			moduleConfirm.showConfirm(error_, -1, false, null, null, Strings.sYes, string.Empty);
			return;
		}

		moduleResult.updateLeaderboardSection(true, false);
		// Friends entries are filled starting at rank 1, with the player's own FB id passed in.
		UILeaderboardEntry.updateLeaderboardEntries(true, 
													moduleResult.mLeaderboardEntriesFriends, 
													1, 
													names_, scores_, ids_, false, PluginFB.getUserIDMe());
		moduleResult.updateLeaderboardSection(false, false);
	}
	
	public void onFacebookProfilePictureCreated
	(
		string 				user_id_,
		Sprite 				sprite_
	)
	{
		KitDebugInfo.d("UIManager.onProfilePictureCreated: user_id="+user_id_+", sprite="+sprite_);
		// Passes a loaded friend picture to the result leaderboard entry with that user id.
		moduleResult.updateLeaderboardEntryPicture(true, user_id_, sprite_);		
	}
	
	public void onFacebookLogout
	()
	{
		KitDebugInfo.d("UIManager.onFacebookLogout");
		moduleResult.updateLeaderboardSection(true, false);
	}
	
	public void requestFBLogin
	()
	{
		// Only the first request is kept until Update handles it or resetFBLoginRequest cancels
		// it.
		if (fRequestFBLoginTime > 0f) {
			return;
		}

		fRequestFBLoginTime = Time.time;
	}

	public void resetFBLoginRequest
	()
	{
		fRequestFBLoginTime = -1f;
	}

	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////

	public static void requestScoresGameServices
	(
		int	level_
	)
	{
		KitDebugInfo.d("UIManager.requestScoresGameServices: level="+level_);

		// Indices outside 0 to Defines.nLevels-1 are ignored.
		if (level_ < 0 || level_ >= Defines.nLevels) {
			return;
		}

		// A plain score request cancels any pending follow-up fetch after the player's rank.
		nLevelAlsoGetScoresAfterRankMe = -1;
		PluginGameServices.getScores(level_, -1, -1);
	}
	
	public void onGameServicesGetScores
	(
		int 		level_index_
	)
	{
		KitDebugInfo.d("UIManager.onGameServicesGetScores: level="+level_index_);

		if (level_index_ < 0 || level_index_ >= Defines.nLevels) {
			return;
		}

		// Reads the scores the game services plugin cached for this level.
		PluginGameServices.ScoresInfo	scoresInfo = PluginGameServices.mScoresInfo[level_index_];

		onGameServicesLevelsRankUpdate(level_index_, scoresInfo.rank_me);

		// The result leaderboard is filled only when the scores belong to the level last played.
		// The levels screen's entries are always filled.
		if (Profile.getLastLevelLoaded() == level_index_) {
			moduleResult.updateLeaderboardSection(false, false);
			UILeaderboardEntry.updateLeaderboardEntries(false, 
														moduleResult.mLeaderboardEntriesGlobal, 
														scoresInfo.first_rank, 
														scoresInfo.names, scoresInfo.scores, scoresInfo.ids, 
														true, PluginGameServices.getUserIDMe());
			moduleResult.updateLeaderboardTitleGameServices();
		}

		UILeaderboardEntry.updateLeaderboardEntries(false, 
													moduleLevels.mLeaderboardEntries, 
													scoresInfo.first_rank, 
													scoresInfo.names, scoresInfo.scores, scoresInfo.ids, 
													true, PluginGameServices.getUserIDMe());
		nLevelAlsoGetScoresAfterRankMe = -1;
	}
	
	public void onGameServicesLevelsRankUpdate
	(
		int		level_index_,
		int 	rank_
	)
	{
		KitDebugInfo.d("UIManager.onGameServicesLevelsRankUpdate: level_index="+level_index_+", rank="+rank_);

		// The level's card is updated only if it exists. The levels module is told in every case.
		UILevel uiLevel = moduleLevels.getUILevel(level_index_);
		if (uiLevel != null) {
			uiLevel.onRankUpdate(rank_);
		}

		moduleLevels.onRankUpdate(level_index_, rank_);
	}
	
	public void onGameServicesGetRankMe
	(
		int 		level_index_,
		int 		rank_
	)
	{
		KitDebugInfo.d("UIManager.onGameServicesGetRankMe: level_index="+level_index_+", rank="+rank_);

		if (level_index_ < 0 || level_index_ >= Defines.nLevels) {
			return;
		}

		onGameServicesLevelsRankUpdate(level_index_, 
										rank_);

		// Follow-up page around the player. With no rank (-1) it asks for ranks from 1, count 4.
		// Rank 10 gives fromRank 7, so ranks 7 to 10. Rank 2 gives -1, which is clamped to 1.
		if (nLevelAlsoGetScoresAfterRankMe == level_index_) {
			KitDebugInfo.d("UIManager.onGameServicesGetRankMe: also getting scores...");

			if (rank_ == -1) {
				PluginGameServices.getScores(level_index_, 1, 4);
			}
			else {
				int fromRank = rank_ - 3;
				if (fromRank < 1) {
					fromRank = 1;
				}
				int count = 4;
				PluginGameServices.getScores(level_index_, fromRank, count);
			}
			nLevelAlsoGetScoresAfterRankMe = -1;
		}
	}

	public void onGameServicesAuthenticated
	()
	{
		KitDebugInfo.d("UIManager.onGameServicesAuthenticated");
	
		// If the result screen is open, its leaderboard is refreshed and scores for the last
		// played level are requested.
		if (pThis != null && 
			pThis.moduleResult != null &&
			pThis.getLocation() == UILocation.Result) 
		{
			pThis.moduleResult.updateLeaderboardSection(false, false);
			requestScoresGameServices(Profile.getLastLevelLoaded());
		}

		PluginCloudSave.startReadFromCloud_Android();

		// Asks for the player's rank on each unlocked level. This is skipped while the level items
		// are not loaded yet.
		if (Profile.mItemLevel != null) {
			for (int t = 0; t < Defines.nLevels; t++) {
				if (Profile.mItemLevel[t].isLocked()) {
					continue;
				}
				PluginGameServices.getRankMe(t);
			}
		}
		// A one-time message when the player had been signed out while opening achievements.
		if (GameManager.bPlayServicesWasSignedOutOpeningAchievements) {
			GameManager.bPlayServicesWasSignedOutOpeningAchievements = false;
			moduleConfirm.showConfirm(Strings.sGoogleLogin, 0, false, null, null, Strings.sOk, string.Empty);
		}
	}
	
	public void onGameServicesAchievementsSynched
	()
	{
		KitDebugInfo.d("UIManager.onAchievementsSynched");
		if (moduleAchievementsOpen != null) {
			moduleAchievementsOpen.updateUIAchievements();
		}
	}

	public void onSaveUpdatedFromCloud
	()
	{
		KitDebugInfo.d("UIManager.onSaveUpdatedFromCloud");
		
		// Redraws the parts that show saved values after a cloud save replaced them.
		moduleCurrency.updateUI();
		moduleUpgrades.updateUI();
		moduleProgress.updateUI();
		moduleCurrencyOpen.updateUI();
	}

	public static void handleCloudMessage
	()
	{
		if (pThis == null) {
			return;
		}

		// The message is always queued. Outside gameplay it is shown at once; in game it waits for
		// a later processQueuedCLoudMessage call.
		bQueuedShowCloudMessage = true;

		if (pThis.getLocation() != UILocation.InGame) 
		{
			processQueuedCLoudMessage();
		}
	}
	
	public static void processQueuedCLoudMessage
	()
	{
		if (!bQueuedShowCloudMessage) {
			return;
		}
		// The flag is cleared even when there is no confirm module to show the message.
		bQueuedShowCloudMessage = false;
		
		if (pThis != null && 
			pThis.moduleConfirm != null)
		{
			// OK on the message redraws the saved-value displays through onSaveUpdatedFromCloud.
			pThis.moduleConfirm.showConfirm(Strings.getCloudSynchMessage(), 0, false, 
											new Delegate_void_void(pThis.onSaveUpdatedFromCloud), 
											null, Strings.sOk, string.Empty);
		}
	}

	public static bool isConfirmShowing
	()
	{
		// True only while the instance and confirm module exist, the module is active and enabled,
		// and UIConfirm reports it is showing.
		return (pThis != null && 
				pThis.moduleConfirm != null &&
				pThis.moduleConfirm.isActiveAndEnabled &&
				UIConfirm.bShowing);
	}
}
