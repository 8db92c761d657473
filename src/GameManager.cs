/*
 * Boots the game and switches it between its screen states. Unity calls Awake, then Start, which
 * runs the setup before and during the age gate; the static initializeAfterAgeGate is called from
 * outside once the age answer is known, finishes setup and sets bInitialized, which FixedUpdate
 * waits for before doing any work. Each setGameState* method loads a level or the garage, places
 * the car, swaps the UI, stores mState and calls updateWorld once. FixedUpdate then calls
 * updateWorld on every physics tick. Static flags and counters drive a frame-counted handoff that
 * unblocks the camera and then destroys the Booter's objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	public enum GameState
	{
		Main,
		Garage,
		Death,
		Play,
		Pause,
	}

	public static GameManager pThis;
	private GameState mState;

	public static bool bPlayServicesWasSignedInOpeningAchievements;
	public static bool bPlayServicesWasSignedOutOpeningAchievements;
	private float fTimeStartApplication;

	/// <summary>
	/// Set only at the end of initializeAfterAgeGate; until then FixedUpdate returns at once.
	/// </summary>
	private static bool bInitialized;

	private static float fTimeLastRequestedIAPDataMax_iOS = 2.75f;
	/// <summary>
	/// Counts physics ticks once both the booter and the scene are ready; the camera unblocks when
	/// it reaches 4.
	/// </summary>
	private static int nFrames;
	private static bool bDoneSetupAll;
	private static bool bDoneSetupBooter;
	/// <summary>
	/// Set by setGameStateDemo and setGameStatePlay, but not by setGameStateGarage.
	/// </summary>
	private static bool bDoneSetupScene;
	private static bool bDoneSetupCamera;
	private static float fTimeLastRequestedIAPData_iOS;

	public void Awake ()
	{
		pThis = this;

		KitDebugInfo.d("GameManager.Awake(): " + Device.debug_getInfo ());

		KitUtil.setTargetFPS (Defines.getTargetFPS ());

		// Timers.udpate in FixedUpdate advances by this same step, so each tick feeds it 0.02 s.
		Time.fixedDeltaTime = 0.02f;
		
	}

	public void Start () 
	{
		KitDebugInfo.d_ui_log ("GameManager.Start: Build info: 1.0.1 b458");
		KitDebugInfo.d ("GameManager.Start BEGIN");

		initializeBeforeAgeGate ();

		PluginPopTheOffer.initializeTerms();

		initializeDuringAgeGate ();

		KitDebugInfo.d ("GameManager.Start END");
	}

	/// initialize before the age gate appeared. in this way the age gate is is shown decoratted.
	private void initializeBeforeAgeGate()
	{
		KitDebugInfo.d ("GameManager.initializeBeforeAgeGate");

		fTimeStartApplication = Time.time;

		// by this order
		DebugInfo.initialize ();

		// DebugInfo has to be initialized first because its time scale is applied here, and
		// onResume and setGameStateDeath restore it later.
		pThis.setTimeScale (DebugInfo.fTimeScale);

		DefinesRemote.assureInitializedFromDefaults ();

		Strings.onLanguageUpdate (SystemLanguage.English);

		AfterRunRewardInfo.initialize ();

		Timers.initialize ();

		ChallengeManager.initialize ();

		GameCamera.pThis.initialize ();

		PluginAmplifyColor.initialize ();

		PluginTune.initialize ();

		GraphicsSettings.initialize ();

		AchievementsManager.initialize ();

		CarAI.initialize ();

		StorageBase.initialize ();
		Profile.initialize ();
		World.initialize ();
		Minimap.pThis.initialize ();

		WorldModulationElevation.initialize ();
		WorldModulationProps.initialize ();
		WorldModulationSkybox.initialize ();
		WorldModulationTrack.initialize ();
		WorldProperties.initialize ();
		WorldSpecials.initialize ();

		UIManager.pThis.initialize ();
		PluginIAP.initialize ();

		// Runs after StorageBase and Profile are initialized; everything below relies on the
		// loaded profile.
		Storage.loadProfile ();

		DebugInfo.onProfileLoaded ();
		UIManager.pThis.onProfileLoaded (); // after profile

		// after profile
		Profile.incSessions ();

		// If this flag is still true here, an earlier session left it set. It is cleared and saved
		// before the event is reported, so the event is reported once.
		if (Profile.bAdsExplainedInProgress)
		{
			Profile.bAdsExplainedInProgress = false;

			Profile.save();

			PluginFuse.event_AdsExplained(Profile.getAdsExplainedShown(), false, false, false, true);
		}
	}

	/// initialize during the age gate appeared.
	private void initializeDuringAgeGate()
	{
		KitDebugInfo.d ("GameManager.initializeDuringAgeGate");

		SoundManager.initialize ();
	}

	/// initialize after the age gate was answered.
	public static void initializeAfterAgeGate(bool age_over_limit_)
	{
		KitDebugInfo.d ("GameManager.initializeAfterAgeGate: age_over_limit_=" + age_over_limit_);

		PluginFuse.initialize ();

		PluginPopTheOffer.initializeOffers ();

		// Social

		if (age_over_limit_)
		{
			// Social login and its callbacks are set up only when age_over_limit_ is true.
			PluginFB.initialize ();
			PluginFB.setCallbacks (
				UIManager.pThis.onFacebookLoginAsExpected, // asynch
				UIManager.pThis.onFacebookLoginNotAsExpected, // asynch

				// needed if merging accounts
				UIManager.pThis.onFacebookLoginFailed,
				UIManager.pThis.onFacebookGetFriendsData, 
				UIManager.pThis.onFacebookProfilePictureCreated,

				UIManager.pThis.onFacebookLogout // asynch
				);
			
			PluginFB.startGetInfoForLoggedInUser();
		}

		// instrumentation

		PluginFlurry.initialize ();


		bool enableGameServices = false;

		// Game services follow the same age rule as the social login.
		enableGameServices = age_over_limit_;

		if (enableGameServices)
		{
			PluginGameServices.initialize ();
			PluginGameServices.setCallbacks (
				UIManager.pThis.onGameServicesGetScores,
				UIManager.pThis.onGameServicesGetRankMe,
				UIManager.pThis.onGameServicesAuthenticated,
				UIManager.pThis.onGameServicesAchievementsSynched);

			// don't login now during age-gate because there is some bug in iOS

			if (Profile.getRunsPlayed() > 1)
			{
				// Authentication here waits until more than one run has been played, so a profile
				// with 1 run skips it; setGameStateGarage authenticates instead once
				// nTutorialShownUpgrades is above 0.
				PluginGameServices.authenticate_iOS();
				PluginGameServices.authenticate_Android(true);
			}
		}


		// gameplay

		if (DebugInfo.nDirectlyIntoGameLevel != -1)
		{
			// set a default view for UIManager

			UIManager.pThis.finishedShowOffersBeforeGameplay ();
		}
		else 
		{
			// A value of -1 in nDirectlyIntoGameLevel means a normal start. A profile that has
			// seen the pedals tutorial then opens the main demo scene, while a fresh profile
			// records the first tutorial step and hands off to the UI.
			if (Profile.nTutorialShownPedals > 0)
			{
				pThis.setGameStateDemo ();
			}
			else
			{
				Profile.tutorialStepCompleted(PluginFuse.TutorialStep.Step_0001EnterGameplay, false);

				UIManager.pThis.finishedShowOffersBeforeGameplay ();
			}
		}

		DebugInfo.reset ();

		UIManager.pThis.moduleAchievements.onAllInitialized ();

		// Timers are built after everything above is ready; onGameConfigurationSetFromFuse
		// rebuilds them when a new configuration arrives.
		Timers.setUpTimers ();

		bInitialized = true;
	}

	public static void onGameConfigurationSetFromFuse()
	{
		KitDebugInfo.d ("GameManager.onGameConfigurationSetFromFuse");

		Timers.setUpTimers ();
	}

	public static void onBooterFinished()
	{
		bDoneSetupBooter = true;
	}

	/// <summary>
	/// Uses scaled game time (Time.time) measured from the moment initializeBeforeAgeGate stored
	/// the start, so pauses with time scale 0 do not advance it.
	/// </summary>
	public float getTimeSinceStartApplication()
	{
		return Time.time - fTimeStartApplication;
	}

	public void onFirstRun()
	{
		KitDebugInfo.d ("GameManager.onFirstRun");

		// Index 0 of both item lists is unlocked so that a new profile has a car and a level to
		// start with.
		Profile.mItemCar [0].unlock ();
		Profile.mItemLevel [0].unlock ();
	}

	/// <summary>
	/// Called by setGameStateDemo, setGameStateGarage and setGameStatePlay after the level is
	/// loaded and before the car is placed. GraphicsSettings.reset also restarts its 4 s frame-rate
	/// evaluation window.
	/// </summary>
	public void reset()
	{
		KitDebugInfo.d("GameManager.reset()...");

		WorldModulationElevation.reset ();
		WorldModulationProps.reset ();
		WorldModulationSkybox.reset();
		WorldModulationTrack.reset ();
		WorldSpecials.reset ();
		WorldProps.reset ();

		World.reset ();

		InvisibleWall.reset ();

		GameCamera.pThis.reset ();

		GraphicsSettings.reset ();
	}


	/// <summary>
	/// Shows the last loaded level behind the main menu with walls and specials off. Unlike
	/// setGameStatePlay, it uses the last loaded level rather than the last selected one.
	/// </summary>
	public void setGameStateDemo()
	{
		int level = Profile.getLastLevelLoaded();

		InvisibleWall.enable(false);
		WorldSpecials.enableSpecials(false);

		Storage.loadLevel(level);

		reset ();

		CarManager.loadCar(Profile.getLastValidSelectedCar(), World.getInitialCarSpawnIndexLevel(level), false);
		CarManager.pCarLoaded.onExitGarage ();
		CarManager.pCarLoaded.onEnterMain ();

		UIManager.pThis.showScreenMain ();

		SoundManager.onMain ();

		WorldFade.setModeMain ();

		PluginAmplifyColor.setEffectTextureLevel (level);

		mState = GameState.Main;

		updateWorld ();

		bDoneSetupScene = true;
	}

	public void OnApplicationFocus(bool focus_)
	{
		if (focus_)
		{
			// Regaining focus during gameplay goes through the HUD's own pause handler, so the
			// game pauses as if the pause button had been tapped.
			if (UIManager.pThis != null &&
				UIManager.pThis.getLocation() == UILocation.InGame &&
				UIManager.pThis.moduleHUD != null)
			{
				UIManager.pThis.moduleHUD.onClickPause ();
			}
				
			checkDashboardSignOut_Android ();
		}
	}
		
	public static void checkDashboardSignOut_Android()
	{
		KitDebugInfo.d1("checkDashboardSignOut_Android: bPlayServicesWasSignedInOpeningAchievements=" + bPlayServicesWasSignedInOpeningAchievements);
		// If the flag is set but the services are no longer authenticated, the sign-out is passed
		// on to PluginGameServices.
		if (bPlayServicesWasSignedInOpeningAchievements && !PluginGameServices.isAuthenticated ())
		{
			PluginGameServices.onUserSignedOut ();
		}
	}

	public void setGameStateGarage()
	{
		checkDashboardSignOut_Android ();

		UIManager.processQueuedCLoudMessage ();

		Profile.getBestValuesBetweenLocalAndCloudSaves ();

		// try to authenticate if is returning from login welcome
		if (Profile.nTutorialShownUpgrades > 0)
		{
			PluginGameServices.authenticate_iOS ();
			PluginGameServices.authenticate_Android (true);
		}

		DefinesRemote.assureInitializedFromFuse ("GameManager.setGameStateGarage");

		InvisibleWall.enable(false);
		WorldSpecials.enableSpecials (false);

		Storage.loadLevelGarage ();

		reset ();

		CarManager.loadCar (Profile.getLastValidSelectedCar(), World.getInitialCarSpawnIndexGarage(Profile.getLastValidSelectedCar()), false);

		// this has to be before setMode*() so the car will play engine sound in quiet mode
		CarManager.pCarLoaded.onExitMain ();
		CarManager.pCarLoaded.onEnterGarage ();

		UIManager.pThis.showScreenGarage ();

		WorldFade.setModeGarage ();
		// Applies the garage fade at once instead of easing into it.
		WorldFade.forceUpdateImmediate ();

		PluginAmplifyColor.setEffectTextureGarage ();

		mState = GameState.Garage;

		updateWorld ();

		PluginGameServices.processUnlockQueue ();
	}

	public void setGameStatePlay()
	{
		CarManager.pThis.enableCar (true, 0f);

		InvisibleWall.enable(true);
		WorldSpecials.enableSpecials (true);

		int level = Profile.getLastValidSelectedLevel();
		Score.setLevelInfo (level);

		Storage.loadLevel (level);

		reset ();

		CarManager.loadCar (Profile.getLastValidSelectedCar(), World.getInitialCarSpawnIndexLevel(level), false);
		// Only onExitGarage is called here; onEnterMain is not, unlike in setGameStateDemo.
		CarManager.pCarLoaded.onExitGarage ();

		Score.onPlay (level);

		UIManager.pThis.onPlay ();

		SoundManager.onPlay ();

		WorldFade.setModeGame ();

		PluginAmplifyColor.setEffectTextureLevel (level);

		mState = GameState.Play;

		updateWorld ();

		// In debug AI mode, player input is turned off right after the car is placed.
		if (DebugInfo.bForceAI)
		{
			CarManager.pCarLoaded.mController.enableInput (false, true);
		}

		bDoneSetupScene = true;
	}

	public void setGameStatePause(bool show_pause_screen_)
	{
		// With a time scale of 0, Unity stops calling FixedUpdate, so updateWorld and the timers
		// halt until onResume restores the scale.
		setTimeScale (0);

		mState = GameState.Pause;

		SoundManager.onPause ();

		if (show_pause_screen_)
		{
			UIManager.pThis.showScreenPause ();
		}
	}

	public void setGameStateDeath()
	{
		// Restores DebugInfo.fTimeScale rather than a fixed 1, the same value that startup and
		// onResume use.
		setTimeScale (DebugInfo.fTimeScale);

		mState = GameState.Death;
		CarManager.pCarLoaded.onDeath ();
	}

	public void setTimeScale(float s_) 
	{
		Time.timeScale = s_;
	}

	public void onResume()
	{
		setTimeScale (DebugInfo.fTimeScale);

		mState = GameState.Play;

		UIManager.pThis.showScreenHUD ();

		SoundManager.onResume ();
	}

	public void Update()
	{
		DebugFPS.update ();
	}

	private void updateWorld()
	{
		// Runs on every FixedUpdate and once right after each state change. Garage and Pause
		// update nothing, Death keeps only the score and the walls, and GraphicsSettings adapts
		// only in Play.
		switch (mState)
		{
		
		case GameState.Main:

			World.update ();
			WorldFade.update ();
			InvisibleWall.update ();
			WorldModulationSkybox.update ();

			break;

		case GameState.Garage:



			break;

		case GameState.Death:

			Score.update ();
			InvisibleWall.update ();

			break;

		case GameState.Play:

			World.update ();
			WorldFade.update ();
			Score.update ();
			InvisibleWall.update ();
			WorldModulationSkybox.update ();

			GraphicsSettings.update ();

			break;

		case GameState.Pause:



			break;
		}
	}

	private void updateInitializations()
	{
		// With no Booter in the scene and before the camera step, the booter is treated as
		// finished so that counting can start.
		if (Booter.pThis == null && !bDoneSetupCamera)
		{
			bDoneSetupBooter = true;
		}

		if (bDoneSetupBooter && bDoneSetupScene)
		{
			// Keeps growing after 4, so the camera step below runs only once.
			nFrames++;
		}

		// wait for scene to update world lights and shadows and post.
		// maybe animators as the start position of afterrun screen accounts for it.
		if (nFrames == 4)
		{
			// deblock camera
			GameCamera.pThis.deblockCamera ();

			// Once this is set, the Booter check above no longer forces bDoneSetupBooter.
			bDoneSetupCamera = true;
		}

		// destroy (this is heavy) after a while. allow 2-3 frames with camera back to normal.
		if (bDoneSetupCamera && GameCamera.nFrames == 12)
		{
			// Set state to deallocate Booter's objects. This will also empty the Storage.
			Booter.destroyAll ();
			// Runs when GameCamera's own frame counter equals 12 after the camera is unblocked;
			// bDoneSetupAll then stops FixedUpdate from calling this method.
			UIManager.pThis.onBooterDestroyed ();
			KitUtil.cleanUpMemory ();

			bDoneSetupAll = true;
		}
	}

	public void FixedUpdate()
	{
		if (!bInitialized)
		{
			return;
		}

		// Cloud-save logic advances only on ticks where readFromCloud returns false.
		if (!PluginCloudSave.readFromCloud ())
		{
			// logic
			PluginCloudSave.updateLogic();
		}
		
		Timers.udpate (Time.fixedDeltaTime);

		updateWorld ();

		if (!bDoneSetupAll)
		{
			updateInitializations ();
		}
	}
}
