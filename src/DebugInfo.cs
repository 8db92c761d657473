/*
 * Holds static debug switches that the game reads, such as nForceChallenge in ChallengeManager,
 * along with hooks that apply them at fixed points. onProfileLoad edits coins, cups, cars and
 * levels in the loaded profile. onProfileLoaded then applies the fast-forward, collision and
 * tutorial switches. initialize resets the fast-forward state and sets up DebugFPS. Helpers also
 * place numbered cubes in the scene, time a car load between two snapshots and re-save stored
 * level data.
 */
using UnityEngine;

public class DebugInfo : KitDebugInfo {
  public static bool bDeleteProfile;
  public static bool bNoSteering;
  public static bool bNoMusic;
  public static bool bNoSound;
  public static bool bShowFPS;
  public static bool bNoCheckpoints;
  public static int nForceCoins;
  public static bool bDrawDiscretizedPath;
  public static bool bChangeWorldProperties;
  public static bool bNoSkyBox;
  public static bool bNoDamage;
  public static bool bNoProps;
  public static bool bDebugWindow;
  public static bool bUINoMinimap;
  public static bool bShortCups;
  public static bool bAllCupsExceptFirst;
  public static bool bMeasureAccelerationAndBraking;
  public static bool bAddNewFieldsToWorldPropertiesThisRun;
  public static bool bLowGrip;
  public static bool bAllCups;
  /// <summary>
  /// Flat pairs of level and cup index, read two at a time in onProfileLoad, so the length must be
  /// even; bForceCupsOff uses the same layout.
  /// </summary>
  public static int[] bForceCupsOn;
  public static int[] bForceCupsOff;
  /// <summary>
  /// Indices into Profile.mItemCar, one per entry; bForceLevels and bResetBest likewise list level
  /// indices.
  /// </summary>
  public static int[] bForceCars;
  public static int[] bForceLevels;
  public static int[] bResetBest;
  public static bool bForceAI;
  public static bool bForceAICubes;
  public static float bExtraRoadGrip;
  public static bool bNoCelebrations;
  public static bool bNoFuelDisableOnDamage;
  public static bool bFuelIsTime;
  public static bool bDrawTrack;
  public static float fForceFuelConsumption = 1.0f;
  public static bool nForceUserCarUpgradesFuelMinRestMax;
  public static bool nForceUserCarUpgradesFuelMaxRestMax;
  public static bool nForceUserCarUpgradesFuelMaxRestMin;
  public static bool nForceUserCarUpgradesFuelMinRestMin;
  public static int nForceUserCarUpgrades;
  public static bool nForceUserCarUpgrades_MinAcc_MaxSpeed;
  public static bool nForceUserCarUpgrades_MaxAcc_MinSpeed;
  public static bool nForceUserCarUpgrades_MaxAcc_MaxSpeed;
  public static bool nForceUserCarUpgrades_MinAcc_MinSpeed;
  public static bool bSkipToDistancePauseOnBeginBrake;
  public static bool bCollisionsDisabledCarProps;
  public static bool bResetCarOnFall;
  public static bool bPrintTrackLoop;
  public static bool bResetCarDamage;
  public static bool bNoSkyboxModulation;
  public static int nFakeCoinsAtCheckpoint;
  public static bool bShowLikeAlways;
  public static bool bShortTutorials;
  public static bool bForceTutorialsShown;
  public static bool bNoCupLocking;
  public static bool bHighGraphicsOption;
  public static bool bDisplayTimeInsteadOfDistance;
  public static bool bAllCars;
  public static bool bAllLevels;
  public static bool bShowRateAlways;
  public static bool bShowAdsExplainedAlwaysIfNotRemoved;
  public static bool bAllowCupFirstRun;
  public static bool bCompleteChallenge;
  public static bool bDontAuthenticateGameServices;
  public static bool bUseTestIDs;
  public static bool bFakeIAP;
  public static bool bForceLoginButton;
  public static bool bShowPackOfferAlwaysIfValid;
  public static bool bNeverShowInterstitialAds;
  public static bool bFakeRewardedAdsExplained;
  public static bool bMinAdsExplained;
  /// <summary>
  /// For these int settings -1 means off; nSkipToDistance is also treated as off when 0 or
  /// negative, see onProfileLoaded.
  /// </summary>
  public static int nUIForceBestPair = -1;
  public static int nDirectlyIntoGameLevel = -1;
  public static float fTimeScale = 1.0f;
  public static int nSkipToDistance = -1;
  public static float fSkipToDistanceDurationAccelerate = -1.0f;
  public static float fSkipToDistanceDurationBrake = -1.0f;
  public static float fMeasureAccelerationTimeStart = 0.0f;
  public static float fMeasureBrakingTimeStart = 0.0f;
  public static bool bMeasuredAcceleration = false;
  public static bool bMeasuredBraking = false;
  public static int nForceLoadCar = -1;
  public static float fChallengeMultiplier = 1.0f;
  public static int nDistanceFillTankUp = 0;
  public static int nDistanceFillTankDown = 0;
  public static int nForceChallenge = -1;

  /// <summary>
  /// Created in onMeasureTimeStart and used by onMeasureTimeEnd, so the two must be called in that
  /// order.
  /// </summary>
  private static KitDebugMeasure m;

  public static void onMeasureTimeStart() {
    m = new KitDebugMeasure("Car load", true);
    m.snapshot("1");
  }

  public static void onMeasureTimeEnd() {
    m.snapshot("2");
    m.reportTime();
    m.reportMemory();
    // The value of getTime(0, 1) is printed with three decimals, e.g. "Car loaded: 0.482s".
    string info = (m.getTime(0, 1)).ToString("F3") + "s";
    UIManager.pThis.debug_MeasureTime.text = "Car loaded: " + info;
  }

  /// <summary>
  /// Values of ten or more are drawn as two digits side by side. For example, 37 gives a scale-1
  /// cube for 3 at x-0.5 and a scale-2 cube for 7 at x+0.5. Because of the modulo in
  /// debug_addCubeScale, 123 shows 2 and 3.
  /// </summary>
  public static void debug_addCube(Vector3 p, int index_) {
    if (index_ < 10) {
      debug_addCubeScale(p, index_, 1.0f);
    } else {
      int i_big = index_ / 10;
      int i_small = index_ % 10;
      debug_addCubeScale(new Vector3(p.x - 0.5f, p.y, p.z), i_big, 1.0f);
      debug_addCubeScale(new Vector3(p.x + 0.5f, p.y, p.z), i_small, 2.0f);
    }
  }

  public static void debug_addCubeScale(Vector3 p, int index_, float s) {
    GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
    go.transform.position = p;
    go.transform.localScale = new Vector3(s, s, s);
    // Indexed by the last digit, so debugNumbers needs at least ten materials.
    go.renderer.sharedMaterial = Defines.pThis.debugNumbers[index_ % 10];
  }

  public static void addFieldsToWorldProperties() {
    // Loads and saves the garage track and then every level in turn, so stored level data is
    // written back through the current save code.
    Storage.loadLevel(Defines.sTrackGarage);
    Storage.saveLevel(Defines.sTrackGarage);
    for (int i = 0; i < Defines.nLevels; ++i) {
      Storage.loadLevel(i);
      Storage.saveLevel(i);
    }
  }

  public static void onProfileLoad() {
    // nForceCoins is added on every profile load, not set; its default of 0 adds nothing.
    Profile.addCoins(nForceCoins, 0.0f);
    if (bChangeWorldProperties) {
      addFieldsToWorldProperties();
    }
    if(nDirectlyIntoGameLevel != -1){
      Profile.setLastValidSelectedLevel(nDirectlyIntoGameLevel);
    }

    int level;
    int cup;
    // The cup edits run in a fixed order: all cups, forced on, forced off, best resets, then all
    // except the first. Forced-off cups therefore win over bAllCups and bForceCupsOn.
    // bAllCupsExceptFirst runs last and sets every cup again except cup 0 of level 0.
    if(bAllCups) {
      for(level = 0; level < Defines.nLevels; ++level) {
        for(cup = 0; cup < Defines.nCars; ++cup) {
          Profile.mItemLevel[level].setCup(cup);
        }
      }
    }
    if(bForceCupsOn != null){
      int i;
      for(i = 0; i < bForceCupsOn.Length; i += 2){
        int a = bForceCupsOn[i];
        int b = bForceCupsOn[i + 1];
        Profile.mItemLevel[a].setCup(b);
        // Each forced cup is also queued in UILevels.LevelCupsToExplode.
        UILevels.LevelCupsToExplode.add(a, b);
      }
    }
    if(bForceCupsOff != null){
      int i;
      for(i = 0; i < bForceCupsOff.Length; i += 2){
        int a = bForceCupsOff[i];
        int b = bForceCupsOff[i + 1];
        Profile.mItemLevel[a].clearCup(b);
      }
    }
    if(bResetBest != null){
      int i;
      for(i = 0; i < bResetBest.Length; i++){
        int a = bResetBest[i];
        Profile.mItemLevel[a].debug_resetBest();
      }
    }
    if(bAllCupsExceptFirst) {
      for(level = 0; level < Defines.nLevels; ++level) {
        for(cup = 0; cup < Defines.nCars; ++cup) {
          if((level != 0) || (cup != 0)) {
            Profile.mItemLevel[level].setCup(cup);
          }
        }
      }
    }

    if(bAllCars){
      // The counter named level indexes cars here, up to Defines.nCars.
      for(level = 0; level < Defines.nCars; ++level){
        Profile.mItemCar[level].unlock();
      }
    }
    if(bForceCars != null){
      for(level = 0; level < bForceCars.Length; ++level){
        Profile.mItemCar[bForceCars[level]].unlock();
      }
    }
    if(bAllLevels){
      for(level = 0; level < Defines.nLevels; ++level){
        Profile.mItemLevel[level].unlock();
      }
    }
    if(bForceLevels != null){
      for(level = 0; level < bForceLevels.Length; ++level){
        Profile.mItemLevel[bForceLevels[level]].unlock();
      }
    }
  }

  public static void onProfileLoaded(){
    // Normalizes non-positive values to -1, so only a positive distance turns fast-forward on
    // below.
    if(nSkipToDistance <= 0){
      nSkipToDistance = -1; // ignore
    }
    if (bAddNewFieldsToWorldPropertiesThisRun) {
      addNewFieldsToWorldProperties();
    }
    if(nSkipToDistance > 0){
      setGripFastForward();
    }
    if(bCollisionsDisabledCarProps){
      Physics.IgnoreLayerCollision(Defines.nLayerProps, Defines.nLayerBodyCollider, true);
    }
    if(bForceTutorialsShown){
      // Each tutorial counter is raised by one rather than set to a fixed value.
      ++Profile.nTutorialShownCup;
      ++Profile.nTutorialShownPedals;
      ++Profile.nTutorialShownUnlockCar;
      ++Profile.nTutorialShownUnlockLevel;
      ++Profile.nTutorialShownUpgrades;
    }
  }

  public static void reset() {
    DebugFPS.reset();
  }

  public static bool nSkipToDistanceOn = false;

  /// <summary>
  /// Scales gravity and Time.timeScale together by 10. setGripFastNormal restores both and clears
  /// the flag that bIsFastForward reports.
  /// </summary>
  public static void setGripFastForward() {
    nSkipToDistanceOn = true;
    World.setGravity(10.0f * Defines.fGravity);
    Time.timeScale = 10.0f;
  }

  public static bool bIsFastForward () {
    return nSkipToDistanceOn;
  }

  public static void setGripFastNormal() {
    nSkipToDistanceOn = false;
    World.setGravity(Defines.fGravity);
    Time.timeScale = 1.0f;
    // Reads CarManager.pCarLoaded for the log, so a car must be loaded when this runs.
    d("setGripFastNormal: index=" + CarManager.pCarLoaded.getClosestSegPointBodyIndex());
  }

  private static void addNewFieldsToWorldProperties() {
    for(int level = 0; level < Defines.nLevels; ++level) {
      Storage.loadLevel(level);
      // Saves under Storage.getLast() rather than the loop index. After the garage is handled,
      // Debug.Break pauses the editor, which is why the log asks to ignore later errors.
      Storage.saveLevel(Storage.getLast());
    }
    Storage.loadLevelGarage();
    Storage.saveLevel(Storage.getLast());
    d("addNewFieldsToWorldProperties finished OK, ignore all errors afterwards");
    Debug.Break();
  }

  private static void initializeDevelopment1(){
    bNoCupLocking = true;
    nForceUserCarUpgradesFuelMaxRestMax = true;
    fForceFuelConsumption = 0.0f;
    bShortTutorials = true;
    bForceTutorialsShown = true;
    bHighGraphicsOption = true;
    bNoMusic = true;
    bNoSound = true;
    bDebugWindow = true;

    bResetCarOnFall = true;
    bResetCarDamage = true;
  }
  private static void initializeDevelopment2(){
    bDebugWindow = true;
    bNoSound = true;
    bNoMusic = true;
    bShortTutorials = true;
    fForceFuelConsumption = 0.0f;
    bShortCups = true;
    bNoCupLocking = true;

    bResetCarOnFall = true;
    bResetCarDamage = true;

    bFakeRewardedAdsExplained = true;
    bMinAdsExplained = true;
  }
  private static void initializeDBS() {
    bDebugWindow = true;
  }
  private static void initializeRelease() {
  }

  /// <summary>
  /// initializeRelease sets nothing, so every flag keeps its declared default. DebugFPS.initialize
  /// allocates the history that reset clears through DebugFPS.reset; before that, reset does
  /// nothing.
  /// </summary>
  public static void initialize() {
    initializeRelease();
    
    nSkipToDistanceOn = false;

    DebugFPS.initialize();
  }
}
