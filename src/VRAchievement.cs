using UnityEngine;

/// <summary>
/// One achievement or per-level challenge: an amount to reach (cups, seconds of drift or jump, one
/// unlock...). A blocked one does not advance until unblocked. Reaching the amount reports it once
/// to UIManager.onAchievementCompleted.
/// </summary>
public class VRAchievement
{
	public enum Type
	{
		UnlockCar,
		UnlockLevel,
		Upgrade,
		Cups,
		Drift,
		Jump,
		Misc_ChangeColor,
		Misc_Credits,
		Misc_RedCar,
		Misc_WhiteCar,
		Misc_BlackCar
	}

	private string sID;
	private float fAmountRequired;
	private float fAmountCompleted;
	/// <summary>
	/// Car index for car unlocks and upgrades, level index for level unlocks and challenges.
	/// </summary>
	private int nMetaInfo;
	private Type mType;
	private bool bBlocked;
	private string sDescription = string.Empty;

	public VRAchievement(string id_, float amount_required_, int meta_info_, Type type_, bool blocked_)
	{
		sID = id_;
		fAmountRequired = amount_required_;
		nMetaInfo = meta_info_;
		mType = type_;
		bBlocked = blocked_;
	}

	public string getID()
	{
		return sID;
	}

	public int getMetaInfo()
	{
		return nMetaInfo;
	}

	public Type getType()
	{
		return mType;
	}

	public float getAmountRequired()
	{
		return fAmountRequired;
	}

	public float getAmountCompleted()
	{
		return fAmountCompleted;
	}

	public string getDescription()
	{
		return sDescription;
	}

	public bool isChallenge()
	{
		return mType == Type.Drift || mType == Type.Jump;
	}

	public bool isCompleted()
	{
		return fAmountCompleted >= fAmountRequired;
	}

	public void unblock()
	{
		bBlocked = false;
	}

	public void forceSetCompletedAndUnblocked()
	{
		fAmountCompleted = fAmountRequired;
		bBlocked = false;
	}

	public void debug_forceReset()
	{
		fAmountCompleted = 0f;
		bBlocked = false;
	}

	/// <summary>
	/// Adds delta_ to the amount completed.
	/// </summary>
	public void updateDelta(float delta_)
	{
		updateTotal(fAmountCompleted + delta_);
	}

	/// <summary>
	/// Raises the amount completed to total_; a lower total changes nothing.
	/// </summary>
	public void updateTotal(float total_)
	{
		if (bBlocked || isCompleted() || total_ <= fAmountCompleted)
		{
			return;
		}

		fAmountCompleted = Mathf.Min(total_, fAmountRequired);

		if (isCompleted())
		{
			KitDebugInfo.d("VRAchievement completed: " + sID + " " + sDescription);

			if (UIManager.pThis != null)
			{
				UIManager.pThis.onAchievementCompleted(this);
			}
		}
	}

	public void onLanguageUpdate()
	{
		string sRequired = ((int)fAmountRequired).ToString();

		switch (mType)
		{
		case Type.UnlockCar:
			sDescription = Strings.sAchievementDescriptionUnlock.Replace("<1>", Strings.getCarNameShort(nMetaInfo, false));
			break;
		case Type.UnlockLevel:
			sDescription = Strings.sAchievementDescriptionUnlock.Replace("<1>", Strings.getLevelNameShort(nMetaInfo, false));
			break;
		case Type.Upgrade:
			sDescription = Strings.sAchievementDescriptionUpgrade.Replace("<1>", Strings.getCarNameShort(nMetaInfo, false));
			break;
		case Type.Cups:
			sDescription = Strings.sAchievementDescriptionCups.Replace("<1>", sRequired);
			break;
		case Type.Drift:
			sDescription = Strings.sAchievementDescriptionDrift.Replace("<1>", sRequired).Replace("<2>", Strings.getLevelNameShort(nMetaInfo, false));
			break;
		case Type.Jump:
			sDescription = Strings.sAchievementDescriptionJump.Replace("<1>", sRequired).Replace("<2>", Strings.getLevelNameShort(nMetaInfo, false));
			break;
		case Type.Misc_ChangeColor:
			sDescription = Strings.sAchievementDescriptionChangeCarColor;
			break;
		case Type.Misc_Credits:
			sDescription = Strings.sAchievementDescriptionCredits;
			break;
		case Type.Misc_RedCar:
			sDescription = Strings.sAchievementDescriptionRedCar;
			break;
		case Type.Misc_WhiteCar:
			sDescription = Strings.sAchievementDescriptionWhiteCar;
			break;
		case Type.Misc_BlackCar:
			sDescription = Strings.sAchievementDescriptionBlackCar;
			break;
		}
	}

	/// <summary>
	/// slot_ is the achievement's position in AchievementsManager.mAll.
	/// </summary>
	public void save(int slot_)
	{
		StorageBase.saveBool(Profile.sID_Achievement_bBlocked + slot_, bBlocked);
		StorageBase.saveFloat(Profile.sID_Achievement_fAmountCompleted + slot_, fAmountCompleted);
	}

	public void load(int slot_)
	{
		bBlocked = StorageBase.loadBool(Profile.sID_Achievement_bBlocked + slot_, bBlocked);
		fAmountCompleted = StorageBase.loadFloat(Profile.sID_Achievement_fAmountCompleted + slot_, 0f);
	}

	/// <summary>
	/// Keeps the larger amount, and unblocked stays unblocked. Completion from the other save is not
	/// reported again.
	/// </summary>
	public bool loadBestValues(int slot_)
	{
		bool bChanged = false;

		if (bBlocked && !StorageBase.loadBool(Profile.sID_Achievement_bBlocked + slot_, true))
		{
			bBlocked = false;
			bChanged = true;
		}

		float f = StorageBase.loadFloat(Profile.sID_Achievement_fAmountCompleted + slot_, 0f);
		if (fAmountCompleted < f)
		{
			fAmountCompleted = f;
			bChanged = true;
		}

		return bChanged;
	}
}
