using UnityEngine;

/// <summary>
/// Props beside the road. When World builds a piece, each point of it rolls for a prop of each
/// layer (WorldModulationProps gives the chance) from the piece's pools, placed in the layer's band
/// of the terrain strips on a random side: layer 0 next to the road, the last layer farthest.
/// </summary>
public class WorldProps
{
	/// <summary>
	/// Per point of the road: false where props must not grow (World.setNoProps).
	/// </summary>
	public static bool[] bPropsAllowed = new bool[0];

	public static void reset()
	{
		bPropsAllowed = new bool[World.mMiddleDiscrete.numPoints()];
		for (int i = 0; i < bPropsAllowed.Length; i++)
		{
			bPropsAllowed[i] = true;
		}
	}

	/// <summary>
	/// enable_ true scatters the props of a piece just built, false takes them all back.
	/// </summary>
	public static void onWorldPiece(WorldPiece piece_, bool enable_)
	{
		if (!enable_)
		{
			foreach (ObjectPool pool in piece_.mPoolsLayers)
			{
				pool.disableAll();
			}
			return;
		}

		for (int d = piece_.nDiscIndexStart; d < piece_.nDiscIndexEnd; d++)
		{
			if (!bPropsAllowed[d])
			{
				continue;
			}
			for (int i = 0; i < Defines.nPropsLayers; i++)
			{
				if (KitRand.randChance() >= WorldModulationProps.getChance(i, d))
				{
					continue;
				}
				PooledObject obj = piece_.mPoolsLayers[i, (int)KitRand.randFloat(0f, Defines.nPropsPerLayer - 0.01f)].enable();
				if (obj == null)
				{
					continue;
				}
				int      side = (KitRand.randChance() < 50f) ? 0 : 1;
				Vector3  t = World.mMiddleDiscrete.get(d + 1) - World.mMiddleDiscrete.get(d - 1);
				// Outward: to the right for side 0, to the left for side 1.
				Vector3  outward = new Vector3(-t.z, 0, t.x).normalized * ((side == 0) ? -1 : 1);
				float    band = WorldProperties.nSideStrips[side] * Mathf.Abs(WorldProperties.fSideSkewStep[side]) / Defines.nPropsLayers;
				obj.nUserData = d;
				obj.mObject.transform.position = World.mSideDiscrete[side].get(d) + outward * (band * (i + KitRand.randFloat(0.1f, 0.8f)));
				obj.mObject.transform.rotation = Quaternion.Euler(0, KitRand.randFloat(0f, 360f), 0);
			}
		}
	}
}
