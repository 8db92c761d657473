using UnityEngine;

/// <summary>
/// A level in the shop, with its run record: the best distance, the best before the last run that
/// beat it, the road point where the best ended (for the best marker), one cup per car (bit i of
/// nCupPerCar for car i), the runs played, per car the runs played before its cup was won, and the
/// index of the level's active challenge.
/// </summary>
public class LevelItem : ShopItem
{
	private int nBest;
	private int nBestOld;
	private int nBestDiscIndex;
	private int nCupPerCar;
	private int nRunsPlayed;
	private int nIndexChallengeActive;
	private int[] nRunsPerCarUntilGotCup = new int[Defines.nCars];

	public int getBest()
	{
		return nBest;
	}

	public int getBestOld()
	{
		return nBestOld;
	}

	public int getBestDiscIndex()
	{
		return nBestDiscIndex;
	}

	public void debug_resetBest()
	{
		nBest = 0;
		nBestOld = 0;
		nBestDiscIndex = 0;
	}

	public bool hasCup(int car_index_)
	{
		return (nCupPerCar & (1 << car_index_)) != 0;
	}

	public void setCup(int car_index_)
	{
		nCupPerCar |= 1 << car_index_;
	}

	public void clearCup(int car_index_)
	{
		nCupPerCar &= ~(1 << car_index_);
	}

	public int getRunsPlayed()
	{
		return nRunsPlayed;
	}

	public int getRunsPerCarUntilGotCup(int car_index_)
	{
		return nRunsPerCarUntilGotCup[car_index_];
	}

	public int getIndexChallengeActive()
	{
		return nIndexChallengeActive;
	}

	public void setIndexChallengeActive(int index_)
	{
		nIndexChallengeActive = index_;
	}

	/// <summary>
	/// Records a finished run of this level with car car_index_. A distance above the best becomes
	/// the best, and the previous best becomes the old best. A car without its cup counts the run
	/// toward getRunsPerCarUntilGotCup unless won_cup_, which gives it the cup.
	/// </summary>
	public void onRunEnded(int car_index_, int distance_, int disc_index_, bool won_cup_)
	{
		nRunsPlayed++;

		if (distance_ > nBest)
		{
			nBestOld = nBest;
			nBest = distance_;
			nBestDiscIndex = disc_index_;
		}

		if (!hasCup(car_index_))
		{
			if (won_cup_)
			{
				setCup(car_index_);
			}
			else
			{
				nRunsPerCarUntilGotCup[car_index_]++;
			}
		}
	}

	public override void save(string id_)
	{
		base.save(id_);

		StorageBase.saveInt(id_ + Profile.sID_LevelItem_mBest, nBest);
		StorageBase.saveInt(id_ + Profile.sID_LevelItem_mBestOld, nBestOld);
		StorageBase.saveInt(id_ + Profile.sID_LevelItem_mBestDiscIndex, nBestDiscIndex);
		StorageBase.saveInt(id_ + Profile.sID_LevelItem_nCupPerCar, nCupPerCar);
		StorageBase.saveInt(id_ + Profile.sID_LevelItem_nRunsPlayed, nRunsPlayed);
		StorageBase.saveInt(id_ + Profile.sID_LevelItem_nIndexChallengeActive, nIndexChallengeActive);

		for (int i = 0; i < Defines.nCars; i++)
		{
			StorageBase.saveInt(id_ + Profile.sID_LevelItem_mRunsPerCarUntilGotCup + i, nRunsPerCarUntilGotCup[i]);
		}
	}

	public override void load(string id_)
	{
		base.load(id_);

		nBest = StorageBase.loadInt(id_ + Profile.sID_LevelItem_mBest, 0);
		nBestOld = StorageBase.loadInt(id_ + Profile.sID_LevelItem_mBestOld, 0);
		nBestDiscIndex = StorageBase.loadInt(id_ + Profile.sID_LevelItem_mBestDiscIndex, 0);
		nCupPerCar = StorageBase.loadInt(id_ + Profile.sID_LevelItem_nCupPerCar, 0);
		nRunsPlayed = StorageBase.loadInt(id_ + Profile.sID_LevelItem_nRunsPlayed, 0);
		nIndexChallengeActive = StorageBase.loadInt(id_ + Profile.sID_LevelItem_nIndexChallengeActive, 0);

		for (int i = 0; i < Defines.nCars; i++)
		{
			nRunsPerCarUntilGotCup[i] = StorageBase.loadInt(id_ + Profile.sID_LevelItem_mRunsPerCarUntilGotCup + i, 0);
		}
	}

	/// <summary>
	/// The better best comes with its old best and road point; cups won on either side are kept;
	/// counters and the challenge index keep the larger value.
	/// </summary>
	public override bool loadBestValues(string id_)
	{
		bool bChanged = base.loadBestValues(id_);

		int n = StorageBase.loadInt(id_ + Profile.sID_LevelItem_mBest, 0);
		if (nBest < n)
		{
			nBest = n;
			nBestOld = StorageBase.loadInt(id_ + Profile.sID_LevelItem_mBestOld, 0);
			nBestDiscIndex = StorageBase.loadInt(id_ + Profile.sID_LevelItem_mBestDiscIndex, 0);
			bChanged = true;
		}

		n = nCupPerCar | StorageBase.loadInt(id_ + Profile.sID_LevelItem_nCupPerCar, 0);
		if (nCupPerCar != n)
		{
			nCupPerCar = n;
			bChanged = true;
		}

		n = StorageBase.loadInt(id_ + Profile.sID_LevelItem_nRunsPlayed, 0);
		if (nRunsPlayed < n)
		{
			nRunsPlayed = n;
			bChanged = true;
		}

		n = StorageBase.loadInt(id_ + Profile.sID_LevelItem_nIndexChallengeActive, 0);
		if (nIndexChallengeActive < n)
		{
			nIndexChallengeActive = n;
			bChanged = true;
		}

		for (int i = 0; i < Defines.nCars; i++)
		{
			n = StorageBase.loadInt(id_ + Profile.sID_LevelItem_mRunsPerCarUntilGotCup + i, 0);
			if (nRunsPerCarUntilGotCup[i] < n)
			{
				nRunsPerCarUntilGotCup[i] = n;
				bChanged = true;
			}
		}

		return bChanged;
	}
}
