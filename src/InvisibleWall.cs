using UnityEngine;

/// <summary>
/// The wall behind the car in a race (Defines.invisibleWallBack): it stands across the road at the
/// start of the built road, so the car cannot reverse off it.
/// </summary>
public class InvisibleWall
{
	static bool bEnabled;

	public static void enable(bool enable_)
	{
		bEnabled = enable_;
		Defines.pThis.invisibleWallBack.gameObject.SetActive(enable_);
	}

	public static void reset()
	{
		update();
	}

	public static void update()
	{
		if (!bEnabled || World.mMiddleDiscrete.isNull())
		{
			return;
		}
		int        d = World.nDiscIndexFirst + 2;
		Transform  wall = Defines.pThis.invisibleWallBack;
		wall.position = World.mMiddleDiscrete.get(d);
		wall.rotation = Quaternion.LookRotation(World.mMiddleDiscrete.get(d + 1) - World.mMiddleDiscrete.get(d));
	}
}
