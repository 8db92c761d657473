using UnityEngine;
using System.IO;

/// <summary>
/// The level's road. loadLevel builds it from the track file: mMiddleDiscrete is its middle line,
/// mSideDiscrete[0] and [1] its right and left edges, with one point each Defines.fDiscreteLength
/// (4) metres along the road: a distance in metres is 4 times a difference of disc indices. A level
/// road is about 45 km (some 11400 points), longer than the longest cup distance of DefinesRemote
/// (34 km). update keeps GraphicsSettings.nWorldPieces pieces built around the car: chunk k of the
/// road (points k * nWorldPieceLength to (k + 1) * nWorldPieceLength) goes to a free piece.
/// </summary>
public class World
{
	public static BezierDiscretization mMiddleDiscrete = new BezierDiscretization();
	public static BezierDiscretization[] mSideDiscrete;
	public static WorldPiece[] mPieces;
	/// <summary>
	/// First point of the built road, the start of the lowest built chunk.
	/// </summary>
	public static int nDiscIndexFirst;

	const int nCurvesPerCrest = 3;		// every this many curves a crest, where a car at speed takes off (Car)
	const float fCrestSlope = 0.15f;	// up to the crest and down behind it, times Defines.fAmplifyBumpsBigger

	static int[] nPieceChunk; // the chunk each piece holds, -1 for none
	static int nChunkFirst;
	// Texture and side curve phases carried from one built piece to the next :
	static float fSideTex0, fSideTex1, fSideCurve0, fSideCurve1, fTrackTex;

	public static void initialize()
	{
		setGravity(Defines.fGravity);
		mPieces = new WorldPiece[GraphicsSettings.nWorldPieces];
		nPieceChunk = new int[mPieces.Length];
		for (int i = 0; i < mPieces.Length; i++)
		{
			GameObject obj = Object.Instantiate(Defines.pThis.prefabWorldPiece) as GameObject;
			obj.transform.parent = Defines.pThis.instancesWorldPieces.transform;
			obj.SetActive(false);
			mPieces[i] = obj.GetComponent<WorldPiece>();
			nPieceChunk[i] = -1;
		}
	}

	/// <summary>
	/// Reads the track file (little endian): int seed, int number of curves, int number of straight
	/// flat curves at the start, float curve length, float largest turn per curve (degrees), float
	/// largest slope. The curves are drawn from the seed; the heading is pulled back towards the
	/// start heading, so the road winds on without turning back on itself. Every nCurvesPerCrest
	/// curves after the straight ones, a curve rises to a crest and the next one starts down at the
	/// same slope. The edges lie half the level's track width (Defines) to either side.
	/// </summary>
	public static void loadLevel(BinaryReader br_)
	{
		int                 seed = br_.ReadInt32(), curves = br_.ReadInt32(), straight = br_.ReadInt32();
		float               length = br_.ReadSingle(), turn = br_.ReadSingle(), slope = br_.ReadSingle();
		System.Random       rand = new System.Random(seed);
		Vector3             p = Vector3.zero, dir0 = Vector3.forward, dir1, q;
		float               heading = 0, slope0 = 0, slope1 = 0, h = length / 3;
		int                 i, level = Profile.getLastLevelLoaded();
		bool                crest;

		mMiddleDiscrete = new BezierDiscretization();
		for (i = 0; i < curves; i++)
		{
			if (i >= straight)
			{
				heading = heading * 0.5f + ((float)rand.NextDouble() * 2 - 1) * turn;
				slope1 = ((float)rand.NextDouble() * 2 - 1) * slope;
			}
			crest = i >= straight && (i - straight) % nCurvesPerCrest == nCurvesPerCrest - 1;
			if (crest)
			{
				slope1 = fCrestSlope * Defines.fAmplifyBumpsBigger[level];
			}
			dir1 = new Vector3(Mathf.Sin(heading * Mathf.Deg2Rad), 0, Mathf.Cos(heading * Mathf.Deg2Rad));
			q = p + (dir0 + dir1).normalized * length;
			q.y = p.y + (slope0 + slope1) * 0.5f * length;
			mMiddleDiscrete.addCurve(p, p + (dir0 + Vector3.up * slope0) * h, q - (dir1 + Vector3.up * slope1) * h, q);
			p = q;
			dir0 = dir1;
			slope0 = crest ? -slope1 : slope1;
		}

		mSideDiscrete = new BezierDiscretization[] { new BezierDiscretization(), new BezierDiscretization() };
		for (i = 0; i < mMiddleDiscrete.numPoints(); i++)
		{
			Vector3 t = mMiddleDiscrete.get(i + 1) - mMiddleDiscrete.get(i - 1);
			float   w = Storage.inGarage() ? Defines.fTrackWidthGarage :
				Mathf.Lerp(Defines.fTrackWidthStart[level], Defines.fTrackWidthEnd[level], (float)(i - Defines.nIndexTrackWidthShrinkStart) / Defines.nIndexTrackWidthShrinkDelta);
			Vector3 left = new Vector3(-t.z, 0, t.x).normalized * (w * 0.5f);
			mSideDiscrete[0].add(mMiddleDiscrete.get(i) - left);
			mSideDiscrete[1].add(mMiddleDiscrete.get(i) + left);
		}

		KitDebugInfo.d("World.loadLevel: points=" + mMiddleDiscrete.numPoints());

		WorldSpecials.onLevelLoaded();
	}

	/// <summary>
	/// Call after a level was loaded: takes back all pieces with their props (the level may have
	/// other props and materials) and builds the road around the spawn point.
	/// </summary>
	public static void reset()
	{
		for (int i = 0; i < mPieces.Length; i++)
		{
			WorldPiece piece = mPieces[i];
			if (piece.mPoolsLayers != null)
			{
				foreach (ObjectPool pool in piece.mPoolsLayers)
				{
					for (int j = 0; j < pool.mList.nItems; j++)
					{
						Object.Destroy(pool.mList.mList[j].pData.mObject);
					}
				}
			}
			piece.reset();
			piece.applyMaterials();
			piece.gameObject.SetActive(false);
			nPieceChunk[i] = -1;
			Minimap.pThis.getPiece(i).setMesh(null);
		}
		nChunkFirst = -1;
		fSideTex0 = fSideTex1 = fSideCurve0 = fSideCurve1 = fTrackTex = 0;

		updatePieces(Defines.nIndexOffsetSpawnCar);
	}

	public static void update()
	{
		if (mMiddleDiscrete.isNull())
		{
			return;
		}
		updatePieces(getCarDiscIndex());
	}

	/// <summary>
	/// The point the car is at, or the spawn point while no car is loaded.
	/// </summary>
	public static int getCarDiscIndex()
	{
		if (CarManager.pCarLoaded == null)
		{
			return Defines.nIndexOffsetSpawnCar;
		}
		return CarManager.pCarLoaded.getClosestSegPointBodyIndex();
	}

	/// <summary>
	/// Builds the chunks from the first one needed so that the last built chunk reaches
	/// GraphicsSettings.nWorldEnablePieceMinDistance points ahead of disc_index_. The built road
	/// never moves back during a run, so the car cannot reverse off it (InvisibleWall stands at its
	/// start). Pieces left behind are taken back and built again ahead, in road order, so textures
	/// run on from piece to piece.
	/// </summary>
	static void updatePieces(int disc_index_)
	{
		int    n = mPieces.Length, l = GraphicsSettings.nWorldPieceLength, i, k;
		int    first = Mathf.Max(nChunkFirst, Mathf.Max(0, (disc_index_ + GraphicsSettings.nWorldEnablePieceMinDistance) / l - n + 1));

		if (first == nChunkFirst)
		{
			return;
		}
		nChunkFirst = first;
		nDiscIndexFirst = first * l;

		for (i = 0; i < n; i++)
		{
			if (nPieceChunk[i] >= 0 && nPieceChunk[i] < first)
			{
				WorldSpecials.onWorldPiece(mPieces[i], false);
				WorldProps.onWorldPiece(mPieces[i], false);
				mPieces[i].gameObject.SetActive(false);
				nPieceChunk[i] = -1;
			}
		}

		for (k = first; k < first + n; k++)
		{
			int start = k * l, end = Mathf.Min(start + l, mMiddleDiscrete.numPoints() - 1);
			if (start >= end)
			{
				break;
			}
			if (System.Array.IndexOf(nPieceChunk, k) >= 0)
			{
				continue;
			}
			i = System.Array.IndexOf(nPieceChunk, -1);
			WorldPiece piece = mPieces[i];
			WorldModulationElevation.apply(start);
			WorldModulationTrack.apply(start);
			piece.gameObject.SetActive(true);
			piece.create(start, end, ref fSideTex0, ref fSideTex1, ref fSideCurve0, ref fSideCurve1, ref fTrackTex, i);
			nPieceChunk[i] = k;
			WorldSpecials.onWorldPiece(piece, true);
			WorldProps.onWorldPiece(piece, true);
		}
	}

	/// <summary>
	/// The built piece holding the point, or null.
	/// </summary>
	public static WorldPiece getPiece(int disc_index_)
	{
		for (int i = 0; i < mPieces.Length; i++)
		{
			if (nPieceChunk[i] >= 0 && disc_index_ >= mPieces[i].nDiscIndexStart && disc_index_ < mPieces[i].nDiscIndexEnd)
			{
				return mPieces[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Turn of the road at the point in degrees: the angle between the directions in and out of it.
	/// </summary>
	public static float getDirectionsAtPointAngle(int disc_index_)
	{
		int i = Mathf.Clamp(disc_index_, 1, mMiddleDiscrete.numPoints() - 2);
		return Vector3.Angle(mMiddleDiscrete.get(i) - mMiddleDiscrete.get(i - 1), mMiddleDiscrete.get(i + 1) - mMiddleDiscrete.get(i));
	}

	/// <summary>
	/// Cross product of the directions in and out of the point: y is positive in a right turn.
	/// </summary>
	public static Vector3 getDirectionsAtPointCross(int disc_index_)
	{
		int i = Mathf.Clamp(disc_index_, 1, mMiddleDiscrete.numPoints() - 2);
		return Vector3.Cross(mMiddleDiscrete.get(i) - mMiddleDiscrete.get(i - 1), mMiddleDiscrete.get(i + 1) - mMiddleDiscrete.get(i));
	}

	public static int getInitialCarSpawnIndexLevel(int level_index_)
	{
		return Defines.nIndexOffsetSpawnCar;
	}

	public static int getInitialCarSpawnIndexGarage(int car_index_)
	{
		return Defines.nIndexOffsetSpawnCar;
	}

	/// <summary>
	/// set_ false keeps props off the point (WorldSpecials clears the points around a special),
	/// true lets them grow there again.
	/// </summary>
	public static void setNoProps(int disc_index_, bool set_)
	{
		if (disc_index_ < WorldProps.bPropsAllowed.Length)
		{
			WorldProps.bPropsAllowed[disc_index_] = set_;
		}
	}

	public static void setGravity(float gravity_)
	{
		Physics.gravity = new Vector3(0, gravity_, 0);
	}
}
