using UnityEngine;

/// <summary>
/// How many steps (0 to Defines.nMaxCarUpgrades) one of a car's four upgrades has been bought. A
/// car's mUpgrades is indexed by Type.
/// </summary>
public class CarUpgrade
{
	/// <summary>
	/// In the order of Strings.sCarUpgradeTitles: Speed, Fuel, Acceleration, Damage.
	/// </summary>
	public enum Type
	{
		Top_Speed,
		Handling,
		Acceleration,
		Stability
	}

	private int nUpgrades;

	public int getUpgrade()
	{
		return nUpgrades;
	}

	/// <summary>
	/// Adds one step; returns false, changing nothing, when already at the maximum.
	/// </summary>
	public bool upgrade()
	{
		if (nUpgrades >= Defines.nMaxCarUpgrades)
		{
			return false;
		}

		nUpgrades++;
		return true;
	}

	public void save(string id_)
	{
		StorageBase.saveInt(id_ + Profile.sID_CarUpgrade_nUpgrades, nUpgrades);
	}

	public void load(string id_)
	{
		nUpgrades = StorageBase.loadInt(id_ + Profile.sID_CarUpgrade_nUpgrades, 0);
	}

	public bool loadBestValues(string id_)
	{
		int n = StorageBase.loadInt(id_ + Profile.sID_CarUpgrade_nUpgrades, 0);
		if (nUpgrades < n)
		{
			nUpgrades = n;
			return true;
		}

		return false;
	}
}
