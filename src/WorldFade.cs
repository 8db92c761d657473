using UnityEngine;

/// <summary>
/// The world shows only near the car: the road and terrain are opaque up to a length of points
/// ahead of the car and behind it, then fade out over a few more points (vertex alpha of the piece
/// meshes); props and specials further out are hidden. The lengths depend on the mode (Defines,
/// and GraphicsSettings ahead of the car in a race).
/// </summary>
public class WorldFade
{
	static int nFront, nFrontFade, nBack, nBackFade, nCar;
	static float fTimeTerrain, fTimeProps;

	public static void setModeMain()
	{
		setMode(Defines.nLengthCar1FrontMain, Defines.nLength1To0FrontMain, Defines.nLengthCar1BackMain, Defines.nLength1To0BackMain);
	}

	public static void setModeGarage()
	{
		setMode(Defines.nLengthCar1FrontGarage, Defines.nLength1To0FrontGarage, Defines.nLengthCar1BackGarage, Defines.nLength1To0BackGarage);
	}

	public static void setModeGame()
	{
		setMode(GraphicsSettings.nLengthCar1FrontGame, Defines.nLength1To0FrontGame, Defines.nLengthCar1BackGame, Defines.nLength1To0BackGame);
	}

	static void setMode(int front_, int front_fade_, int back_, int back_fade_)
	{
		nFront = front_;
		nFrontFade = front_fade_;
		nBack = back_;
		nBackFade = back_fade_;
	}

	public static void forceUpdateImmediate()
	{
		fTimeTerrain = fTimeProps = 0;
		update();
	}

	/// <summary>
	/// The terrain every Defines.fTimeCheckLastFadeTerrainEvery, props every
	/// Defines.fTimeCheckLastFadePropsEvery.
	/// </summary>
	public static void update()
	{
		bool terrain = Time.time >= fTimeTerrain, props = Time.time >= fTimeProps;
		nCar = World.getCarDiscIndex();
		if (terrain)
		{
			fTimeTerrain = Time.time + Defines.fTimeCheckLastFadeTerrainEvery;
		}
		if (props)
		{
			fTimeProps = Time.time + Defines.fTimeCheckLastFadePropsEvery;
			fadePool(WorldSpecials.mCheckpoints);
			fadePool(WorldSpecials.mBest);
		}
		foreach (WorldPiece piece in World.mPieces)
		{
			if (!piece.gameObject.activeSelf)
			{
				continue;
			}
			if (terrain)
			{
				int n = piece.nDiscIndexEnd - piece.nDiscIndexStart + 1;
				fadeMesh(piece.pFilterTrack.sharedMesh, piece.nDiscIndexStart, n, true);
				fadeMesh(piece.pFilterSide[0].sharedMesh, piece.nDiscIndexStart, n, false);
				fadeMesh(piece.pFilterSide[1].sharedMesh, piece.nDiscIndexStart, n, false);
			}
			if (props)
			{
				foreach (ObjectPool pool in piece.mPoolsLayers)
				{
					fadePool(pool);
				}
			}
		}
	}

	static float getAlpha(int disc_index_)
	{
		int d = disc_index_ - nCar;
		if (d >= 0)
		{
			return Mathf.Clamp01(1f - (float)(d - nFront) / nFrontFade);
		}
		return Mathf.Clamp01(1f - (float)(-d - nBack) / nBackFade);
	}

	/// <summary>
	/// Track vertices come in pairs per point; side vertices in rows of n_ points.
	/// </summary>
	static void fadeMesh(Mesh mesh_, int start_, int n_, bool track_)
	{
		if (mesh_ == null)
		{
			return;
		}
		Color[] colors = mesh_.colors;
		for (int i = 0; i < colors.Length; i++)
		{
			colors[i].a = getAlpha(start_ + (track_ ? i / 2 : i % n_));
		}
		mesh_.colors = colors;
	}

	static void fadePool(ObjectPool pool_)
	{
		for (int i = 0; i < pool_.mList.nItems; i++)
		{
			PooledObject obj = pool_.mList.mList[i].pData;
			if (obj.bEnabled)
			{
				obj.setVisible(getAlpha(obj.nUserData) > 0);
			}
		}
	}
}
