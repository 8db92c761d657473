using UnityEngine;
using Tallelix;

public class Defines : MonoBehaviour
{
	public const int nCurrentStorageVersion = 444;
	public const string sCurrentBuildInfo = "1.0.1 b458";
	public const int nMaxCarUpgrades = 7;
	public const int nLevels = 10;
	/// <summary>
	/// Sizes the static mCarHandling array, and Awake writes indexes 0 through 9 into it, so a
	/// value below 10 makes Awake throw an index-out-of-range exception.
	/// </summary>
	public const int nCars = 10;
	public const float fNudgeY = 1f;
	public const float fNudgeImpulse = 45.0f;
	public const float fDiscreteLength = 4.0f;
	public const float fDiscreteLengthStep = 0.0025f;
	public const int nIndexOffsetSpawnCar = 15;
	public const int nMaxCheckpointsPerTrack = 100;
	public const int nCheckpointsPoolSize = 5;
	public const int nSideStripsCollisionMesh = 3;
	public const int nMinStripsFullAlpha = 5;
	public const float fFixElevationDeltaTest = 1.0f;
	public const string sGearReverse = "R";
	public const string sGearNone = "N";
	public const float fPointFlatTolerance = 0.5f;
	public const int nGetClosestPointOffset = 4;
	public const int nMiddleDiscretePointsPerCurve = 30;
	public const int nWorldSegmentsNoPropsNearAvatar = 1;
	public const int nCheckpointNoPropsNearIndexRange = 3;
	public const int nNoHighPropsLeyerAtStartSegmentsTestBelow = 100;
	public const int nMaxScreenWidth = 1024;
	public const float fZeroTolerance = 0.01f;
	public const int nPropsLayers = 4; // WorldPiece props
	public const int nPropsPerLayer = 3; // WorldPiece props
	
	public const int nLoopSafe = 1000;
	
	public const float fOutOfFuelSpeedBelowDeath = 4.0f;
	public const int nFixedFPS = 50; // for recording runs for debug
	
	public const int nLengthCar1FrontGarage = 20;
	public const int nLengthCar1FrontMain = 27;
	public const int nLength1To0FrontGame = 2;
	public const int nLength1To0FrontGarage = 5;
	public const int nLength1To0FrontMain = 5;
	public const int nLengthCar1BackGame = 7;
	public const int nLengthCar1BackGarage = 20;
	public const int nLengthCar1BackMain = 8;
	public const int nLength1To0BackGame = 1;
	public const int nLength1To0BackGarage = 5;
	public const int nLength1To0BackMain = 5;
	
	public const float fTimeCheckLastFadePropsEvery = 0.1f; // seconds, meant for race camera alpha fade, not important at menus
	public const float fTimeCheckLastFadeTerrainEvery = 0.01f;
	
	public const float fOfftrackSlowdownDampingMin = 1.0f;
	public const float fOfftrackSlowdownDampingMax = 0.9f;
	public const float fOffTrackSlowdownTrackWidthMin = 1.0f;
	public const float fOffTrackSlowdownTrackWidthMax = 1.0f;
	public const float fOfftrackSlowdownBlockAccelerationTime = 2.0f;
	public const float fOfftrackSlowdownBlockAccelerationFactor = 0.6f;
	
	public const string sURLAbyssAttackStore = "https://play.google.com/store/apps/details?id=com.zalrizo.abyssattack.android.rowgplay";
	public const string sURLVertigoRacingStore = "https://play.google.com/store/apps/details?id=com.zalrizo.vertigoracing.android.gplay";
	public const string sURLFacebook = "https://www.facebook.com/StudioPage/";
	public const string sURLCreditDetails = "http://studio.example/vertigo_racing/credits";
	public const string sURLFBInviteAppLink = "https://fb.me/FB_APP_LINK_ID";
	public const string sURLFBInviteImage = "http://studio.example/facebook/vertigo_racing_invite2.jpg";
	public const string sTagImpactCarHigh = "Impact Car High";
	public const string sTagImpactCarLow = "Impact Car Low";
	public const string sTagCheckpoint = "Checkpoint";
	public const string sTagBest = "Best";
	public const string sPathMaterialsSkybox = "Materials/Skybox/";
	public const string sPathMaterialsTrack = "Materials/Track/";
	public const string sPathMaterialsSide = "Materials/Side/";
	public const string sPathProps = "Prefabs/Props/";
	public const string sNameNone = "(none)";
	public const string sNameGarage = "garage";

	public const string sCarPrefabsPath = "Prefabs/Cars/Car_";
	
	public const string sCarParticleSystemAcceleratePrefabPath = "Prefabs/Particle Systems/Particle System Accelerate "; // Cars/ParticleSystemAccelerate.cs will append a number to this

	/// <summary>
	/// Unity layer indices, which Unity limits to 0..31; each number has to name the intended layer
	/// in the project's layer settings for collision and rendering filters built from it to match.
	/// </summary>
	public const int nLayerTerrainTrack = 8;
    public const int nLayerTerrainSide = 9;
	public const int nLayerProps = 10;
	public const int nLayerDebris = 11;
	public const int nLayerBodyCollider = 15;
	public const int nLayerUIParticlesUnder = 16;
	public const int nLayerUIParticlesOver = 18;
	
	/// <summary>
	/// Public fields of a MonoBehaviour are serialized, so these references and the prefab fields
	/// below are assigned on the component in the Unity editor rather than in code; any left
	/// unassigned stays null.
	/// </summary>
	public GameObject instancesHandles;
	public GameObject[] instancesLayers;
	public GameObject instancesSingleSounds;
	public GameObject instancesDebris;
	public GameObject instancesWorldPieces;
	public GameObject instancesSpecials;
	public GameObject instancesMinimapPieces;
	
	public GameObject prefabWheelDebris;
	public GameObject prefabParticleSystemDebris;
	public GameObject prefabCheckpoint;
	public GameObject prefabBest;
	public GameObject prefabWorldPiece;
	public GameObject prefabMinimapPiece;
	public GameObject[] prefabParticleSystemAccelerate;
	public GameObject prefabParticleSystemSkid;
	public GameObject prefabParticleSystemDamage;
	public GameObject prefabParticleSystemGearChange;
	public GameObject prefabParticleSystemEngine;
	public GameObject prefabParticleSystemStart;
	public GameObject prefabParticleSystemBackfire;
	public GameObject prefabParticleSystemExplosion;
	public GameObject prefabSingleSound;
	
	public int[] indexPrefabParticleSystemAccelerate;
	
	public Light mainLight;
	public Material materialBurningCar;
	
	public PhysicMaterial physicMaterialDebrisWheel;
	
	public Transform invisibleWallBack;

	public Material[] debugNumbers;
	
	/// <summary>
	/// Editor-assigned colours; their count is set on the component, not tied in code to the
	/// prefabParticleSystemAccelerate or indexPrefabParticleSystemAccelerate arrays.
	/// </summary>
	public Color[] mParticleSystemAccelerateStartColor;
	
	public AnimationCurve mBrakingCurve;
	
	public AnimationCurve mPriceCurve;
	
	public Color mFuelBarColor0;
	public Color mFuelBarColor1;
	public Color mFuelBarColor2;
	
    public static float fAntirollTopSpeedMinPossible = 4e+6f;
    public static float fAntirollTopSpeedMaxPossible = 25e+6f;

	/// <summary>
	/// Allocated once with the class, sized by nCars; it is empty until Awake fills it, so any
	/// reads before that see null entries.
	/// </summary>
	public static CarHandling[] mCarHandling = new CarHandling[nCars];

    public static int getTargetFPS() { return 41; } // 41 is the hack. The game is running better at this value than in 60

	/// <summary>
	/// Returns a fixed identifier literal rather than asking the platform at run time.
	/// </summary>
	public static string getPackageName()
	{
		return "com.zalrizo.vertigoracing.android.gplay";
	}
	/// <summary>
	/// Valid level indexes are 0..nLevels-1; anything else yields an empty string instead of a
	/// path, so callers must test for that before loading. For level 3 the result is the dust
	/// prefab path ending in "Level 3".
	/// </summary>
	public static string getParticleSystemPrefabNameCarDust(int level_index_)
	{
		if (level_index_ < 0 || level_index_ >= nLevels)
			return string.Empty;
		return "Prefabs/Particle Systems/Particle System Dust Level " + level_index_;
	}
	/// <summary>
	/// Same range rule as the dust variant; the level index is appended directly to the brake path.
	/// </summary>
	public static string getParticleSystemPrefabNameCarBrake(int level_index_)
	{
		if (level_index_ < 0 || level_index_ >= nLevels)
			return string.Empty;
		return "Prefabs/Particle Systems/Particle System Brake Level " + level_index_;
	}

    /// <summary>
    /// Share of each stat's possible span that one tier covers; getStatMin subtracts it to find
    /// where the ladder ends, and the getStatMax helpers add it back, so a car's max is always this
    /// far above its min. For speed: (115 - 50) * 40% = 26 units.
    /// </summary>
    private const float fTopSpeedRangePercent = 40f;
    private const float fFuelRangePercent = 60f;
    private const float fDamageRangePercent = 50f;

    // settings that are not in the Unity editor
    public static float[] fMinimumWhiteLevel = { 0.15f, 0.05f, 0.15f, 0.12f, 0.2f, 0.13f, 0.15f, 0.15f, 0.15f, 0.05f }; // level 1 is the best in terms of predictability because it has the shortest asphalt parts
	public static float fPedalPressAccelerateStep = 0.06f;
	public static float fPedalPressAccelerateDamping = 0.9f;
	public static float fPedalPressBrakeStep = 0.1f;
	public static float fPedalPressBrakeDamping = 0.8f;
	public static float[] fAmplifyBumpsBigger = { 1.1f, 1.05f, 1.15f, 1.0f, 1.1f, 1.0f, 1.15f, 1.1f, 1.15f, 1.15f };
	public static float[] fAmplifyBumpsSmaller = { 1.35f, 1.4f, 1.55f, 1.0f, 1.4f, 1.0f, 1.35f, 1.25f, 1.25f, 1.25f };
	public static float fGravity = -80.0f; // not much of a side effect, per testing with Engagement in track
	public static float fCarMass = 50000.0f;
	public static float fAntirollMinSpeedCutoff = 10.0f; // units per second to cutoff antiroll (reduce side force because we are rotating the car too much)
	public static float fReverseMaxSpeed = 20.0f;
	public static float fReverseAccFactor = 0.5f;
	public static float fDistanceTimeFactor = 0.021f;
	public static float fFakeSpeedFactor = 2.4f; // visible speed (label) is this times physics speed
	public static string sTrackGarage = ("garage");
	public static string sTrackPrefix = ("level_");
    public static int[] nNoHighPropsLeyerAtStartSegments = {100, 50, 50, 50, 50, 50, 50, 50, 50, 50}; // 100 means "not important at all because less than 100 segments would be far too short"
    public static int[] nNoHighPropsLeyerAtStartLayer = {0, 0, 0, 0, 0, 0, 0, 2, 0, 0}; // the layer in which we have no props until the specified point nNoHighPropsLeyerAtStartSegments
	
	/// <summary>
	/// Set in Awake to the component that most recently woke; null until then, and if several
	/// Defines exist the last to awake wins.
	/// </summary>
	public static Defines pThis = null;
	
	/// <summary>
	/// Fills mCarHandling[0..9] every time a Defines awakes, overwriting the static entries. The
	/// static tables it reads are already initialized, because C# runs static field initializers
	/// before the first use of the class.
	/// </summary>
	public void Awake()
	{
		pThis = this;
		
		// Car 0 takes tier 0, the first ladder step, for speed, fuel and damage, so its speed runs
		// 50..76, fuel 450..840 and damage 30..75. The expression fZeroTolerance + 0.19f evaluates
		// to 0.2, and 50f * 1.25f and 80f * 1.25f give 62.5 and 100.
		mCarHandling[0] = 
		new CarHandling(
			20.0f, 
			30.0f, 
			3.0f, 
			-0.6f, 
			4.5f, 
			-0.6f,
			fZeroTolerance + 0.19f, 
			0.85f, 
			0.85f * 0.5f, 
			1.0f,
			1.0f, 
			1f, 
			0f, 
			0f, 
			1f,
			getStatMinSpeed(0), 
			getStatMaxSpeed(0), 
			50f * 1.25f, 
			80f * 1.25f, 
			0.071f, 
			0.129f, 
			getStatMinFuel(0), 
			getStatMaxFuel(0), 
			60.949997f, 
			94.299995f, 
			getStatMinDamage(0), 
			getStatMaxDamage(0), 
			getForcedDownforceAirborne(0),
			fFuelRangePercent,
			0f);
		mCarHandling[0].setLights(Lamps.Red, Lamps.Red, Lamps.Red, Lamps.Red, Lamps.Red);
		
		// One multiplier scales four of car 1's arguments together: 0.80 → 0.92, 0.45 → 0.5175,
		// and both 1.00 values → 1.15.
		float fLevel1Amp = 1.15f;
		mCarHandling[1] = 
		new CarHandling(
			17.0f, 
			24.0f, 
			1.5f, 
			-0.75f, 
			1.4f, 
			-0.75f, 
			0.3f, 
			fLevel1Amp * 0.80f, 
			fLevel1Amp * 0.45f, 
			fLevel1Amp * 1.00f,
			fLevel1Amp * 1.00f, 
			0.0f, 
			0f, 
			1f,
			1f,
			getStatMinSpeed(1), 
			getStatMaxSpeed(1), 
			210.59999f, 
			335.4f, 
			0.081f, 
			0.133f, 
			getStatMinFuel(1), 
			getStatMaxFuel(1), 
			136f, 
			350f, 
			getStatMinDamage(0), 
			getStatMaxDamage(0), 
			getForcedDownforceAirborne(4),
			fFuelRangePercent,
			0f);
		mCarHandling[1].setLights(Lamps.Red, Lamps.Green, Lamps.Yellow, Lamps.Red, Lamps.Green);

		// Car 2 uses speed tier 1 (ladder step 1: 54.33..80.33) and fuel tier 1 (step 3:
		// 536.67..926.67), and damage tier 1 (step 4: 50..95).
		mCarHandling[2] = 
		new CarHandling(
			26.0f, 
			36.0f, 
			2.0f, 
			-0.54f, 
			5.0f, 
			-0.54f, 
			3.0f, 
			2.0f, 
			2.0f, 
			1.0f,
			1.0f, 
			1f, 
			0f, 
			0f, 
			1f,
			getStatMinSpeed(1), 
			getStatMaxSpeed(1), 
			44f, 
			88f, 
			0.069f, 
			0.1237f, 
			getStatMinFuel(1), 
			getStatMaxFuel(1), 
			124f, 
			315f, 
			getStatMinDamage(1), 
			getStatMaxDamage(1), 
			getForcedDownforceAirborne(2),
			fFuelRangePercent,
			0f);
		mCarHandling[2].setLights(Lamps.Red, Lamps.Green, Lamps.Yellow, Lamps.Yellow, Lamps.Red);

		// Speed tier 2 maps to ladder step 3, giving 63..89; fuel tier 2 maps to step 6, giving
		// 623.33..1013.33.
		mCarHandling[3] = 
		new CarHandling(
			17.0f, 
			27.0f, 
			1.7f, 
			-0.7f, 
			1.7f, 
			-0.7f, 
			0f, 
			0.25f, 
			0.25f, 
			1.0f, 
			1.0f, 
			1f, 
			0f, 
			0f, 
			1f,
			getStatMinSpeed(2), 
			getStatMaxSpeed(2), 
			220f, 
			360f, 
			0.0735f, 
			0.1303f, 
			getStatMinFuel(2), 
			getStatMaxFuel(2), 
			52.800003f, 
			82.5f, 
			getStatMinDamage(1), 
			getStatMaxDamage(1), 
			getForcedDownforceAirborne(3),
			fFuelRangePercent,
			0f);
		mCarHandling[3].setLights(Lamps.Yellow, Lamps.Red, Lamps.Green, Lamps.Yellow, Lamps.Green);

		mCarHandling[4] = 
		new CarHandling(
			17.0f, 
			24.0f, 
			1f, 
			-0.6f, 
			6.21f, 
			-0.6f, 
			-2.54f, 
			1.1f, 
			1.1f, 
			1.0f, 
			1.0f, 
			0f, 
			0f, 
			1f,
			1f,
			getStatMinSpeed(2), 
			getStatMaxSpeed(2), 
			20f, 
			50f, 
			0.075f, 
			0.133f, 
			getStatMinFuel(2), 
			getStatMaxFuel(2), 
			135f, 
			305f, 
			getStatMinDamage(2), 
			getStatMaxDamage(2), 
			getForcedDownforceAirborne(4),
			fFuelRangePercent,
			0f);
		mCarHandling[4].setLights(Lamps.Yellow, Lamps.Green, Lamps.Green, Lamps.Green, Lamps.Red);

		mCarHandling[5] = 
		new CarHandling(
			26.0f, 
			36.0f, 
			1.0f, 
			-0.64f, 
			5.0f, 
			-0.64f, 
			2.5f, 
			0.2f, 
			0.24f, 
			1.1f,
			1.1f, 
			1f, 
			0f, 
			0f, 
			1f,
			getStatMinSpeed(3), 
			getStatMaxSpeed(3), 
			200f, 
			430f, 
			0.0683f, 
			0.119f, 
			getStatMinFuel(2), 
			getStatMaxFuel(2), 
			64f, 
			99f, 
			getStatMinDamage(1), 
			getStatMaxDamage(1), 
			getForcedDownforceAirborne(5),
			fFuelRangePercent,
			0f);
		mCarHandling[5].setLights(Lamps.Green, Lamps.Red, Lamps.Green, Lamps.Yellow, Lamps.Green);

		mCarHandling[6] = 
		new CarHandling(
			17.0f, 
			24.0f, 
			5.5f, 
			-0.9f, 
			5.0f, 
			-0.9f, 
			0.2f, 
			0.9f, 
			0.9f, 
			1.0f, 
			1.0f, 
			1f, 
			0f,
			0f,
			1f,
			getStatMinSpeed(3), 
			getStatMaxSpeed(3), 
			60f,
			150f, 
			0.068f, 
			0.133f, 
			getStatMinFuel(2), 
			getStatMaxFuel(2), 
			73f, 
			114f, 
			getStatMinDamage(2), 
			getStatMaxDamage(2), 
			getForcedDownforceAirborne(4),
			fFuelRangePercent,
			0f);
		mCarHandling[6].setLights(Lamps.Green, Lamps.Red, Lamps.Green, Lamps.Green, Lamps.Red);

		// Speed tier 4 maps to ladder step 7: 50 + 7 * 4.333 ≈ 80.33, so the range is
		// 80.33..106.33; fuel tier 3 is the last step, 710..1100.
		mCarHandling[7] = 
		new CarHandling(
			26.0f, 
			36.0f, 
			1.3f, 
			-0.58f, 
			1.3f, 
			-0.58f, 
			0.1f, 
			0.3f, 
			0.3f, 
			1.25f, 
			1.25f, 
			1f, 
			0f, 
			0f, 
			1f,
			getStatMinSpeed(4), 
			getStatMaxSpeed(4), 
			595.0f, 
			850.0f, 
			0.066f, 
			0.117f, 
			getStatMinFuel(3), 
			getStatMaxFuel(3), 
			224f, 
			500f, 
			getStatMinDamage(0), 
			getStatMaxDamage(0), 
			getForcedDownforceAirborne(7),
			fFuelRangePercent,
			0f);
		mCarHandling[7].setLights(Lamps.Cyan, Lamps.Green, Lamps.Cyan, Lamps.Red, Lamps.Green);

		mCarHandling[8] = 
		new CarHandling(
			17.0f, 
			24.0f, 
			2.0f, 
			-0.74f, 
			6.26f, 
			-0.74f, 
			-3.0f, 
			0.95f, 
			0.95f, 
			1.0f,
			1.0f, 
			0f, 
			0f, 
			1f,
			1f,
			getStatMinSpeed(4), 
			getStatMaxSpeed(4), 
			260f, 
			400f, 
			0.075f, 
			0.133f, 
			getStatMinFuel(3), 
			getStatMaxFuel(3), 
			67f, 
			105f, 
			getStatMinDamage(2), 
			getStatMaxDamage(2), 
			getForcedDownforceAirborne(8),
			fFuelRangePercent,
			0f);
		mCarHandling[8].setLights(Lamps.Cyan, Lamps.Red, Lamps.Cyan, Lamps.Green, Lamps.Green);

		// Speed tier 5 is ladder step 9, the end of the ladder, so the range is 89..115 and its
		// max equals fTopSpeedMaxPossible.
		mCarHandling[9] = 
		new CarHandling(
			20.0f,
			30.0f, 
			3.0f, 
			-0.7f, 
			4.1f, 
			-0.7f, 
			0.3f, 
			1.5f, 
			1.5f, 
			0.9f,
			0.9f, 
			1f, 
			0f, 
			0f, 
			1f,
			getStatMinSpeed(5), 
			getStatMaxSpeed(5), 
			400f, 
			800f, 
			0.075f, 
			0.133f, 
			getStatMinFuel(3), 
			getStatMaxFuel(3), 
			170f, 
			420f, 
			getStatMinDamage(2), 
			getStatMaxDamage(2), 
			getForcedDownforceAirborne(9),
			fFuelRangePercent,
			0f);
		mCarHandling[9].setLights(Lamps.White, Lamps.Green, Lamps.Cyan, Lamps.Green, Lamps.Green);
	}
	
	/// <summary>
	/// Splits [min_possible_, max_possible_ - span] into n_steps_ equal steps and returns the start
	/// of step index_, where span is range_percent_ of the full width. Speed example: span 26, end
	/// 115 - 26 = 89, step (89 - 50) / 9 ≈ 4.333, so index 3 gives 63. Index n_steps_ lands exactly
	/// on the end, so the matching max never exceeds max_possible_; an n_steps_ of 0 would divide
	/// by zero.
	/// </summary>
	private static float getStatMin(int index_, float min_possible_, float max_possible_, float range_percent_, int n_steps_)
	{ // n_steps_ is 9 for 10 statuses (speed, fuel, damage)
		float fDistance = (max_possible_ - min_possible_) * range_percent_ * 0.01f;
		float f_start = min_possible_;
		float f_end = max_possible_ - fDistance;
		float f_step = (f_end - f_start) / n_steps_;
		return f_start + index_ * f_step;
	}
	
	/// <summary>
	/// Maps tiers 0..5 onto ladder steps 0, 1, 3, 5, 7 and 9. An unknown tier logs an error and
	/// returns 0 rather than throwing, so the car would get a minimum speed of 0.
	/// </summary>
	private static float getStatMinSpeed(int stat_index_)
	{ // 0, 1, 2, 3, 4, 5
		int iStatusIndex;
		if (stat_index_ == 0) // best
			iStatusIndex = 0;
		else if (stat_index_ == 1)
			iStatusIndex = 1;
		else if (stat_index_ == 2)
			iStatusIndex = 3;
		else if (stat_index_ == 3)
			iStatusIndex = 5;
		else if (stat_index_ == 4)
			iStatusIndex = 7;
		else if (stat_index_ == 5) // worst
			iStatusIndex = 9;
		else
		{
			KitDebugInfo.e("Bad stat index: " + stat_index_);
			return 0f;
		}
		return getStatMin(iStatusIndex, fTopSpeedMinPossible, fTopSpeedMaxPossible, fTopSpeedRangePercent, 9);
	}

	/// <summary>
	/// Adds the fixed 26-unit span to the tier's minimum, e.g. tier 2: 63 + 26 = 89.
	/// </summary>
	private static float getStatMaxSpeed(int stat_index_)
	{
		if (stat_index_ < 0 || stat_index_ > 9)
		{
			KitDebugInfo.e("Bad stat index");
			return 0f;
		}
		return getStatMinSpeed(stat_index_) + (fTopSpeedMaxPossible - fTopSpeedMinPossible) * fTopSpeedRangePercent * 0.01f;
	}

	/// <summary>
	/// Four tiers map to ladder steps 0, 3, 6 and 9 on 450..1100 with a 60% span of 390, so the
	/// step is (710 - 450) / 9 ≈ 28.89. Tier 2 gives 450 + 6 * 28.89 ≈ 623.33.
	/// </summary>
	private static float getStatMinFuel(int stat_index_)
	{
		int iStatusIndex;
		if (stat_index_ == 0) // best
			iStatusIndex = 0;
		else if (stat_index_ == 1)
			iStatusIndex = 3;
		else if (stat_index_ == 2)
			iStatusIndex = 6;
		else if (stat_index_ == 3) // worst
			iStatusIndex = 9;
		else
		{
			KitDebugInfo.e("Bad stat index: " + stat_index_);
			return 0f;
		}
		float fFuel = getStatMin(iStatusIndex, fFuelMinPossible, fFuelMaxPossible, fFuelRangePercent, 9);
		return fFuel;
	}
	
	/// <summary>
	/// Has no range check of its own; a bad tier returns 0 from getStatMinFuel, so the max becomes
	/// just the 390 span.
	/// </summary>
	private static float getStatMaxFuel(int stat_index_)
	{
		float fFuel = getStatMinFuel(stat_index_) + (fFuelMaxPossible - fFuelMinPossible) * fFuelRangePercent * 0.01f;
		return fFuel;
	}
	
	/// <summary>
	/// Three tiers map to ladder steps 0, 4 and 9 on 30..120 with a 50% span of 45, so the step is
	/// (75 - 30) / 9 = 5 and tier 1 gives 50.
	/// </summary>
	private static float getStatMinDamage(int stat_index_)
	{
		int iStatusIndex;
		if (stat_index_ == 0) // best
			iStatusIndex = 0;
		else if (stat_index_ == 1)
			iStatusIndex = 4;
		else if (stat_index_ == 2) // worst
			iStatusIndex = 9;
		else
		{
			KitDebugInfo.e("Bad stat index: " + stat_index_);
			return 0f;
		}
		float fDamage = getStatMin(iStatusIndex, fDamageMinPossible, fDamageMaxPossible, fDamageRangePercent, 9);
		return fDamage;
	}
	
	/// <summary>
	/// Tier minimum plus the 45-unit span, e.g. tier 1: 50 + 45 = 95, and tier 2: 75 + 45 = 120.
	/// </summary>
	private static float getStatMaxDamage(int stat_index_)
	{
		float fDamage = getStatMinDamage(stat_index_) + (fDamageMaxPossible - fDamageMinPossible) * fDamageRangePercent * 0.01f;
		return fDamage;
	}

    public static int nMaxCheckpointsFirstRun = 5; // allow that many checkpoints never reached for that first run, so player can see why we get out of fuel (we lose money in first game as well)
    
    /// <summary>
    /// Declared below the stat helpers, but as static fields they are initialized with the class,
    /// before Awake can call those helpers. Editing them at run time changes only CarHandling
    /// objects built afterwards.
    /// </summary>
    public static float fTopSpeedMinPossible = 250f / 5.0f;
    public static float fTopSpeedMaxPossible = 575f / 5.0f;
    public static float fFuelMinPossible = 450f; // 3 pairs of refuel + 1 for winning level
    public static float fFuelMaxPossible = 1100f;
    public static float fDamageMinPossible = 30f;
    public static float fDamageMaxPossible = 120f;
	public static float fFuelRefuelCheckpoint = 290f;
	public static float fFuelStartRatio = 0.5f;
    public static float[] fFuelStatConsume = { 0.97f, 1.00f, 1.00f, 0.95f, 1.00f, 1.00f, 1.0f, 1f, 1f, 1f };
	public static float fImpactHealthReductionFactorSoftDamage = 0.75f;
    public static float[] fLevelScale = { 0.95f, 0.99f, 0.99f, 1f, 0.95f, 0.95f, 0.9f, 0.95f, 1f, 1f };
	public static float fSpeedReductionFactorAtSpeedMaxHard = 0.25f;
	public static float fSpeedReductionFactorAtSpeedMaxSoft = 0.33f;
	public static float fDownforceAirborneMin = -510000f;
	public static float fDownforceAirborneMax = -5600000f;

	/// <summary>
	/// Passes the car index against the source range 0..9 to KitUtil.interpolate, which uses it to
	/// pick a value between fDownforceAirborneMin and fDownforceAirborneMax. Awake passes some
	/// indexes twice, such as 4 for cars 1, 4 and 6, so those cars share a value.
	/// </summary>
	private static float getForcedDownforceAirborne(int car_index_)
	{
		return KitUtil.interpolate(fDownforceAirborneMin, fDownforceAirborneMax, 0f, 9f, car_index_);
	}

	/// <summary>
	/// Must stay above fTrackWidthStart: static initializers run in textual order, and if ts came
	/// later the products would read it as 0.
	/// </summary>
	public static float ts = 0.91f; // track size factor
    /// <summary>
    /// Each level's base width is scaled by ts, e.g. level 0: 0.91 * 8.95 ≈ 8.14.
    /// </summary>
    public static float[] fTrackWidthStart = { ts * 8.95f, ts * 11.3f, ts * 11.8f, ts * 8.8f, ts * 8f, ts * 9.4f, ts * 10.5f, ts * 6.5f, ts * 7.5f, ts * 7.1f};
    public static float[] fTrackWidthEnd = { 6f, 6f, 6f, 6f, 6f, 6f, 6f, 6f, 6f, 6f };
	public static float fTrackWidthGarage = 5.7f;
	public static int nIndexTrackWidthShrinkStart = 500000; // set a high number here, and we won't have anything shrinking
    public static int nIndexTrackWidthShrinkDelta = 10;
	/// <summary>
	/// Stability limits grouped as Cross and Mul Min/Max pairs; no code here reads them.
	/// </summary>
	public static float fStabilityCrossMin = 0.5f;
	public static float fStabilityCrossMax = 1.0f;
	public static float fStabilityMulMin = 0.0f;
	public static float fStabilityMulMax = 2600000f;
	public static float fDistCarCamFactorGame_iPad = 1.15f;
	public static float fDistCarCamFactorGame_iPhone5 = 1.10f;
	public static float fDistCarCamFactorGame_Else = 1.10f;
	
    /// <summary>
    /// One value per level in the same ten-entry layout as the other tables.
    /// </summary>
    public static float[] fTrackGripFactor = { 0.13f, 0.128f, 0.108f, 0.155f, 0.175f, 0.14f, 0.16f, 0.125f, 0.106f, 0.177f };
	
	// main level settings: checkpoints
    public static int[] nCheckpointSumInitial = { 155, 350, 360, 400, 370, 360, 430, 380, 370, 320 }; // checkpoint sum at segment #0
	public static int[] nCheckpointSumStage = { 670, 670, 665, 660, 800, 635, 710, 675, 710, 720 }; // checkpoint sum per stage
    /// <summary>
    /// Every level uses the same step of 18.
    /// </summary>
    public static int[] nCheckpointSumStageStep = { 18, 18, 18, 18, 18, 18, 18, 18, 18, 18 };

	/// <summary>
	/// These four arrays hold two entries each, one per forced checkpoint. mCheckpointForceOffset
	/// starts as zeros and is not filled here.
	/// </summary>
	public static int[] mCheckpointForceLevel = { 0, 8 }; // which levels
	public static int[] mCheckpointForceIndex = { 0, 16 }; // which indexes
	public static int[] mCheckpointForceSign = { 1, 1 }; // positive offset
	public static int[] mCheckpointForceOffset = new int[2]; // which offsets - will be set by GameController based on points and random indexes
	
	/// <summary>
	/// Every entry is 1, one per level.
	/// </summary>
	public static float[] mInterpolateAmp1 = { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
	public static float[] mInterpolateAmp2 = { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
}
