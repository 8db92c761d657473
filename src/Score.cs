using UnityEngine;

/// <summary>
/// The run: setLevelInfo and onPlay start it, update follows the loaded car each fixed step
/// (distance, a cup won, the active challenge's drift or jump seconds, empty fuel), and it ends by a
/// death: empty fuel with the car nearly stopped, damage (explosion) or quit (pause screen). The
/// death writes the run into the profile (best, cup, runs played; LevelItem.onRunEnded), then drives
/// GameManager.setGameStateDeath and UIManager.onDeathBegin. The coins earned at checkpoints are
/// credited by the result screen (UIResult). The getters keep answering about the last run until
/// the next one starts.
/// </summary>
public class Score
{
	/// <summary>
	/// The values index UIDefines.mDeathModeDelayDurations.
	/// </summary>
	public enum DeathMode
	{
		None = 0,
		OutOfFuel = 2,
		Explosion = 3,
		Quit = 4,
	}

	/// <summary>
	/// Time.time when the run started, 0 before the first run.
	/// </summary>
	public static float fTimePlayStart;

	private static LevelItem pLevel;
	private static int nLevel;
	private static int nCar;
	private static bool bPlaying;
	private static DeathMode mDeathMode;
	private static int nDistance;
	private static int nEarned;
	private static int nCheckpoints;
	private static int nCheckpointDiscLast;
	private static int nCupsBeforeStarting;
	private static bool bHadCup;
	private static bool bWonCup;
	private static bool bOutOfFuel;
	private static VRAchievement pChallenge;

	public static void setLevelInfo(int level_index_)
	{
		nLevel = level_index_;
		pLevel = Profile.mItemLevel[level_index_];
	}

	public static void onPlay(int level_index_)
	{
		setLevelInfo(level_index_);

		nCar = Profile.getLastValidSelectedCar();
		bPlaying = true;
		mDeathMode = DeathMode.None;
		nDistance = 0;
		nEarned = 0;
		nCheckpoints = 0;
		nCheckpointDiscLast = -1;
		nCupsBeforeStarting = Profile.getCupsWon();
		bHadCup = Profile.hasCup(nLevel, nCar);
		bWonCup = false;
		bOutOfFuel = false;
		pChallenge = ChallengeManager.getActiveChallenge();
		fTimePlayStart = Time.time;

		KitDebugInfo.d("Score.onPlay: level=" + nLevel + ", car=" + nCar + ", cup distance=" + DefinesRemote.getDistanceRequiredForCup(nLevel, nCar));
	}

	public static void update()
	{
		Car car = CarManager.pCarLoaded;

		if (!bPlaying || mDeathMode != DeathMode.None || car == null)
		{
			return;
		}

		nDistance = Mathf.Max(nDistance, (int)car.getDistance());

		if (!bHadCup && !bWonCup && nDistance >= DefinesRemote.getDistanceRequiredForCup(nLevel, nCar))
		{
			bWonCup = true;
			KitDebugInfo.d("Score: cup won at " + nDistance);
		}

		if (pChallenge != null &&
			((pChallenge.getType() == VRAchievement.Type.Drift && car.isDrifting()) ||
			 (pChallenge.getType() == VRAchievement.Type.Jump && car.isAirborne())))
		{
			pChallenge.updateDelta(Time.fixedDeltaTime * DebugInfo.fChallengeMultiplier);
		}

		if (car.getHealth() <= 0f)
		{
			onDeath(DeathMode.Explosion);
			return;
		}

		if (car.getFuel() <= 0f)
		{
			if (!bOutOfFuel)
			{
				bOutOfFuel = true;
				UIManager.pThis.onOutOfFuel();
			}

			if (Mathf.Abs(car.getCurrentSpeed()) < Defines.fOutOfFuelSpeedBelowDeath)
			{
				onDeath(DeathMode.OutOfFuel);
			}
		}
	}

	static bool isRunning()
	{
		return bPlaying && mDeathMode == DeathMode.None;
	}

	/// <summary>
	/// The checkpoint spawned at disc_index_: coins (the first gives nCheckpointCoinsBase, each one
	/// after nCheckpointCoinsPerCheckpoint more, up to nCheckpointMultiplierMax steps; doubled with
	/// the double coins item) and fuel (Defines.fFuelRefuelCheckpoint).
	/// </summary>
	public static void onCheckpoint(int disc_index_)
	{
		if (!isRunning() || disc_index_ <= nCheckpointDiscLast)
		{
			return;
		}

		nCheckpointDiscLast = disc_index_;
		nCheckpoints++;

		int coins = DefinesRemote.nCheckpointCoinsBase +
			Mathf.Min(nCheckpoints - 1, DefinesRemote.nCheckpointMultiplierMax) * DefinesRemote.nCheckpointCoinsPerCheckpoint +
			DebugInfo.nFakeCoinsAtCheckpoint;
		if (Profile.isDoubleCoinsOn())
		{
			coins *= 2;
		}
		nEarned += coins;

		bOutOfFuel = false;
		CarManager.pCarLoaded.refuel(Defines.fFuelRefuelCheckpoint);

		UIManager.pThis.onCheckpoint();
	}

	/// <summary>
	/// From the car: it went into a curve too fast. ratio_ is the hit's strength, 0 to 1.
	/// </summary>
	public static void onHit(float ratio_, bool hard_)
	{
		if (!isRunning())
		{
			return;
		}

		UIManager.pThis.onHit(ratio_, hard_);
	}

	/// <summary>
	/// From the pause screen.
	/// </summary>
	public static void onQuit()
	{
		onDeath(DeathMode.Quit);
	}

	static void onDeath(DeathMode mode_)
	{
		if (!isRunning())
		{
			return;
		}

		mDeathMode = mode_;

		KitDebugInfo.d("Score.onDeath: mode=" + mode_ + ", distance=" + nDistance + ", earned=" + nEarned + ", cup=" + bWonCup);

		bool bBest = nDistance > pLevel.getBest();

		pLevel.onRunEnded(nCar, nDistance, CarManager.pCarLoaded.getClosestSegPointBodyIndex(), bWonCup);

		if (bWonCup)
		{
			AchievementsManager.onCupWon();
		}

		if (bBest)
		{
			PluginGameServices.postScore(nLevel, nDistance);
		}

		Storage.saveProfile();

		GameManager.pThis.setGameStateDeath();
		UIManager.pThis.onDeathBegin();
	}

	public static DeathMode getDeathMode()
	{
		return mDeathMode;
	}

	public static LevelItem getLevelInfo()
	{
		return pLevel;
	}

	public static int getDistance()
	{
		return nDistance;
	}

	public static int getEarnedInRun()
	{
		return nEarned;
	}

	public static int getCupsBeforeStarting()
	{
		return nCupsBeforeStarting;
	}

	public static bool hadCupBeforeStarting()
	{
		return bHadCup;
	}

	public static bool hasWonCupThisRun()
	{
		return bWonCup;
	}

	public static int getCupReward()
	{
		return Prices.getCupReward(nEarned);
	}

	/// <summary>
	/// The reward of the active challenge by its place in the level (0 when there is none).
	/// </summary>
	public static int getChallengeReward()
	{
		VRAchievement challenge = ChallengeManager.getActiveChallenge();

		if (challenge == null)
		{
			return 0;
		}

		return Prices.getRewardChallengeCompleted(nLevel, AchievementsManager.getChallengePerLevelIndex(challenge));
	}

	/// <summary>
	/// The best marker stands where the level's best run ended.
	/// </summary>
	public static bool canShowNewBest()
	{
		return pLevel != null && pLevel.getBest() > 0;
	}

	public static int getBestDiscIndex()
	{
		return pLevel.getBestDiscIndex();
	}
}
