using System;
using UnityEngine;

using FuseMisc;



/// <summary>
/// Checkpoints, bests and other specials.
/// </summary>
public class WorldSpecials
{
	/// <summary>
	/// Number of checkpoints spawned.
	/// </summary>
	static int nCheckpointsSpawned;


	/// <summary>
	/// Debug checkpoint reached time.
	/// </summary>
	static float debug_fTimeReachedCheckpoint;


	/// <summary>
	/// If true spawning specials is disabled (rotating menu).
	/// </summary>
	static bool bDisabled;


	/// <summary>
	/// Checkpoint pool.
	/// </summary>
	public static ObjectPool mCheckpoints;


	/// <summary>
	/// Best pool.
	/// </summary>
	public static ObjectPool mBest;


	/// <summary>
	/// Indices at which to spawn specials.
	/// </summary>
	static int[] mDiscIndexSpawn;


	/// <summary>
	/// Index within the spawn index array.
	/// </summary>
	static int nIndexSpawnArrayIndex;


	/// <summary>
	/// Disc index at which to spawn the next special.
	/// </summary>
	static int nDiscIndexSpawnNext;



	/// <summary>
	/// Applied to the spawn calculation.
	/// </summary>
	static float fRoadTwistnessBase                 = 7f;
	/// <summary>
	/// Each disc adds fRoadTwistnessBase + angle * this factor to the running sum. A disc with
	/// angle 10 adds 7 + 11 = 18, so twisty stretches reach the threshold sooner and get closer
	/// checkpoints.
	/// </summary>
	static float fRoadTwistnessAngleFactor          = 1.1f;


	/// <summary>
	/// If delta Y from car body (up) to object exceeds this value roof collider gets enabled.
	/// </summary>
	static float fDeltaYEnableRoof                  = 1000f;


	/// <summary>
	/// Enables or disabled props neighborhood for the object, computing distance from a given disc.
	/// </summary>
	static void setNoProps(int disc_index_, bool set_)
	{
		// The window covers disc_index_ - 3 up to disc_index_ + 2. For disc 10 that is discs 7 to
		// 12. The lower end is clamped at 0.
		int disc_index_from = disc_index_ - Defines.nCheckpointNoPropsNearIndexRange;

		if(disc_index_from < 0)
		{
			disc_index_from = 0;
		}

		int disc_index_to = disc_index_ + Defines.nCheckpointNoPropsNearIndexRange;

		for(int j = disc_index_from; j < disc_index_to; j++)
		{
			World.setNoProps(j, set_);
		}
	}


	static PooledObject enableSpecial(ObjectPool pool_, int disc_index_)
	{
		// Skipping disc 0 also keeps the disc_index_ - 1 lookup below from reading before the
		// first disc.
		if(disc_index_ == 0)
		{
			// Don't spawn specials in the first disc
			return null;
		}

		PooledObject pool_obj = pool_.enable();

		// The pool is exhausted. The caller treats this as not spawned, so the next spawn index is
		// not advanced.
		if(pool_obj == null)
		{
			return null;
		}

		pool_obj.nUserData = disc_index_;
		pool_obj.mObject.transform.position = World.mMiddleDiscrete.get(disc_index_);
		// The direction from the previous disc to this one makes the special face along the road.
		Vector3 v = World.mMiddleDiscrete.get(disc_index_) - World.mMiddleDiscrete.get(disc_index_ - 1);
		v.Normalize();
		pool_obj.mObject.transform.rotation = Quaternion.LookRotation(v);

		// Props near the special are turned off here and turned back on in disableSpecial.
		setNoProps(disc_index_, false);

		return pool_obj;
	}


	static void disableSpecial(ObjectPool pool_, PooledObject obj_)
	{
		setNoProps(obj_.nUserData, true);

		pool_.disable(obj_, true);
	}


	static bool onWorldPiece(ObjectPool pool_, WorldPiece piece_, bool enable_, int disc_index_, int curvature_sign_, int curvature_offset_, int force_rotation_sign_)
	{
		// A negative index, for example after a negative forced offset, spawns and removes
		// nothing.
		if(disc_index_ < 0)
		{
			return false;
		}

		if(enable_)
		{
			// Only spawn when the target disc belongs to the piece being created.
			if(World.getPiece(disc_index_) == piece_)
			{
				PooledObject pool_obj = enableSpecial(pool_, disc_index_);

				if(pool_obj == null || pool_obj.mObject == null)
				{
					return false;
				}

				if(force_rotation_sign_ != 0)
				{
					// Only 1 turns the special by 180 degrees. Any other nonzero value keeps the
					// default heading but still skips the curvature check.
					int sign = (force_rotation_sign_ == 1) ? 1 : 0;
					pool_obj.mObject.transform.Rotate(new Vector3(0, 180 * sign, 0));
				}
				else if(curvature_sign_ != 0)
				{
					Vector3 dir  = World.getDirectionsAtPointCross(disc_index_ + curvature_offset_);
					int sgn = KitUtil.getSign(dir.y);

					// Flip when the curve at disc_index_ + curvature_offset_ bends against the
					// requested sign.
					if(sgn * curvature_sign_ < 0)
					{
						pool_obj.mObject.transform.Rotate(new Vector3(0, 180, 0));
					}
				}

				return true;
			}
		}
		else
		{
			// Only the first special found on the removed piece is disabled per call.
			int n = pool_.mList.nItems;

			for(int j = 0; j < n; j++)
			{
				if(World.getPiece(pool_.mList.mList[j].pData.nUserData) == piece_)
				{
					disableSpecial(pool_, pool_.mList.mList[j].pData);

					return true;
				}
			}
		}

		return false;
	}


	/// <summary>
	/// Returns the next checkpoint disc index and increases the index in the index array.
	/// </summary>
	static int incDiscIndexNext()
	{
		// The current entry is returned before the index moves on.
		int disc_index_next = mDiscIndexSpawn[nIndexSpawnArrayIndex];

		// Wraps after 100 entries, matching the array size in initialize and the loop in
		// calculateSpawnIndices.
		if(nIndexSpawnArrayIndex < 99)
		{
			nIndexSpawnArrayIndex++;
		}
		else
		{
			nIndexSpawnArrayIndex = 0;
		}

		return disc_index_next;
	}


	/// <summary>
	/// Calculates the next spawn from current one.
	/// </summary>
	static int calculateSpawnIndexNext(int disc_index_now_, float sum_until_next_, bool debug_)
	{
		// Caps the search at 10000 discs. On reaching the cap it logs an error and returns the
		// disc reached.
		int safe_loop_counter = 0;
		int safe_loop_max = 10000;
		float angle;
		float sum = 0;

		while(true)
		{
			angle = World.getDirectionsAtPointAngle(disc_index_now_);

			// The starting disc counts too. With angle 0 and a threshold of 20, the sums are 7,
			// 14, 21, so the result is the start + 2.
			sum += (fRoadTwistnessBase + (angle * fRoadTwistnessAngleFactor));

			if(sum > sum_until_next_)
			{
				return disc_index_now_;
			}

			safe_loop_counter++;

			if(safe_loop_counter == safe_loop_max)
			{
				KitDebugInfo.e("safe_loop_counter == safe_loop_max: disc_index_now_=" + disc_index_now_ + ", sum_until_next_=" + sum_until_next_);

				return disc_index_now_;
			}

			disc_index_now_++;
		}
	}


	/// <summary>
	/// Calculates all the checkpoint spawn indices in disc coordinates.
	/// </summary>
	static void calculateSpawnIndices()
	{
		// While disabled, the previously calculated indices stay in place.
		if(bDisabled)
		{
			return;
		}

		// The last loaded level selects the entries in the Defines tables.
		int level = Profile.getLastLevelLoaded();

		int disc_index = World.getInitialCarSpawnIndexLevel(level);

		// The first checkpoint is measured from the car spawn disc. Every later search starts at
		// the previous checkpoint's disc.
		disc_index = calculateSpawnIndexNext(disc_index, Defines.nCheckpointSumInitial[level], true);
		mDiscIndexSpawn[0] = disc_index;

		float sum_until_next = Defines.nCheckpointSumStage[level];

		for(int j = 1; j < Defines.nMaxCheckpointsPerTrack; j++)
		{
			disc_index = calculateSpawnIndexNext(disc_index, sum_until_next, true);

			// The threshold grows by a step per checkpoint, so gaps lengthen along the road.
			sum_until_next += Defines.nCheckpointSumStageStep[level];

			mDiscIndexSpawn[j] = disc_index;
		}
	}


	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public static void initialize()
	{
		mCheckpoints = new ObjectPool(Defines.nCheckpointsPoolSize, Defines.pThis.prefabCheckpoint, Defines.pThis.instancesSpecials, "");
		mBest = new ObjectPool(1, Defines.pThis.prefabBest, Defines.pThis.instancesSpecials, "");

		// The size must stay 100 to match the wrap in incDiscIndexNext and the loop in
		// calculateSpawnIndices.
		mDiscIndexSpawn = new int[Defines.nMaxCheckpointsPerTrack];

		bDisabled = false;

		bReachedBest = false;
	}


	/// <summary>
	/// Raises the level load ended event.
	/// </summary>
	public static void onLevelLoaded()
	{
		calculateSpawnIndices();
	}


	/// <summary>
	/// Called when a checkpoint has been reached.
	/// </summary>
	public static void onCheckpoint(GameObject obj_)
	{
		Transform root = obj_.transform.parent;

		if(root == null)
		{
			KitDebugInfo.e("Checkpoint trigger must be a child of the checkpoint object");

			return;
		}

		PooledObject pool_obj = mCheckpoints.findByGameObject(root.gameObject);

		if(pool_obj == null)
		{
			KitDebugInfo.e("Cannot find checkpoint in pool: pooled_obj=" + root.gameObject.name);

			return;
		}

		PropObjectCheckpoint checkpoint_prop = root.gameObject.GetComponent<PropObjectCheckpoint>();

		if(checkpoint_prop == null)
		{
			KitDebugInfo.e("Cannot find PropObjectCheckpoint: pooled_obj=" + root.gameObject.name);
		}

		// Enable roof trigger: if the body is higher than this checkpoint by a certain amount

		float dy = CarManager.pCarLoaded.getBodyCenter().y - root.position.y;
		// The roof collider is enabled only when the body center is more than fDeltaYEnableRoof
		// above the checkpoint.
		bool enable = dy > fDeltaYEnableRoof;

		checkpoint_prop.enableRoofCollider(enable);

		KitDebugInfo.d("onCheckpoint: enabled roof: " + enable);


		// Score gets the disc index that was stored when the checkpoint was spawned.
		Score.onCheckpoint(pool_obj.nUserData);

		float dt = Time.time - debug_fTimeReachedCheckpoint;
		debug_fTimeReachedCheckpoint = Time.time;

		KitDebugInfo.d("Checkpoint reached time delta: " + dt);
	}


	/// <summary>
	/// Enables specials.
	/// </summary>
	public static void enableSpecials(bool enable_)
	{
		bDisabled = !enable_;
	}


	/// <summary>
	/// Call when the level ended in order to disable all pools and reset stuff.
	/// </summary>
	public static void reset()
	{
		mCheckpoints.disableAll();
		mBest.disableAll();

		// Entry 0 is consumed here, so nDiscIndexSpawnNext is the first checkpoint and the array
		// index becomes 1.
		nIndexSpawnArrayIndex = 0;
		nDiscIndexSpawnNext = incDiscIndexNext();

		nCheckpointsSpawned = 0;

		bReachedBest = false;
	}


	/// <summary>
	/// Call when the player reached a new best.
	/// </summary>
	public static void onNewBest(GameObject obj_)
	{
		// The new best is reported at most once until reset.
		if(bReachedBest)
		{
			return;
		}

		bReachedBest = true;

		UIManager.pThis.moduleHUD.onNewBest();
	}


	static bool bReachedBest;


	/// <summary>
	/// The index and sign of curvature must be forced at the given checkpoint.
	/// </summary>
	static void getForcedCheckpointProperties(ref int sign_, ref int offset_)
	{
		int level = Profile.getLastLevelLoaded();

		int n = Defines.mCheckpointForceSign.Length;
		// Zero sign and offset mean no forcing.
		offset_ = 0;
		sign_ = 0;

		for(int j = 0; j < n; j++)
		{
			// Matches on checkpoints spawned so far and on the level. The first match wins. The
			// other Defines arrays are read with indices up to mCheckpointForceSign.Length.
			if((nCheckpointsSpawned == Defines.mCheckpointForceIndex[j]) && (level == Defines.mCheckpointForceLevel[j]))
			{
				sign_ = Defines.mCheckpointForceSign[j];
				offset_ = Defines.mCheckpointForceOffset[j];

				break;
			}
		}
	}


	/// <summary>
	/// Call when creating / removing world pieces in order to know if a checkpoint or another special
	/// should be spawned / removed.
	/// </summary>
	public static void onWorldPiece(WorldPiece piece_, bool enable_)
	{
		if(bDisabled)
		{
			return;
		}

		// Limit checkpoints in the first run; removal still runs

		if(enable_ && (Profile.getRunsPlayed() == 0) && (nCheckpointsSpawned >= Defines.nMaxCheckpointsFirstRun))
		{
			return;
		}

		bool ret;


		if(!DebugInfo.bNoCheckpoints)
		{
			int sign = 0, offset = 0;

			getForcedCheckpointProperties(ref sign, ref offset);

			// The forced offset shifts the target disc. Checkpoints check curvature two discs back
			// and want a positive sign.
			ret = onWorldPiece(mCheckpoints, piece_, enable_, nDiscIndexSpawnNext + offset, 1, -2, sign);

			// Advance only when a checkpoint was actually placed.
			if(ret && enable_)
			{
				nDiscIndexSpawnNext = incDiscIndexNext();
				nCheckpointsSpawned++;
			}
		}

		if(Score.canShowNewBest())
		{
			// The best marker uses no curvature flip and no forced rotation.
			ret = onWorldPiece(mBest, piece_, enable_, Score.getBestDiscIndex(), 0, 0, 0);
		}
	}
}
