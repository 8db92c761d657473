using UnityEngine;

/// <summary>
/// A car in the shop, with its four upgrades (indexed by CarUpgrade.Type) and its two custom colour
/// slider ratios (0 to 1, -1 while the car keeps its default colours).
/// </summary>
public class CarItem : ShopItem
{
	/// <summary>
	/// The colour spectrum a ratio stands for (CarCustomize.getColorFromSpectrum follows it): black
	/// up to fColorRatioBlack, white from fColorRatioWhite, and in between the hue wheel from red
	/// round to red again.
	/// </summary>
	public const float fColorRatioBlack = 0.05f;
	public const float fColorRatioWhite = 0.95f;
	public const float fColorRatioRedBand = 0.04f;

	public CarUpgrade[] mUpgrades;
	public float[] fCustomColorRatio;

	public void initialize()
	{
		mUpgrades = new CarUpgrade[4];
		for (int i = 0; i < 4; i++)
		{
			mUpgrades[i] = new CarUpgrade();
		}

		fCustomColorRatio = new float[] { -1f, -1f };
	}

	public static bool isColorRatioBlack(float ratio_)
	{
		return ratio_ >= 0f && ratio_ <= fColorRatioBlack;
	}

	public static bool isColorRatioWhite(float ratio_)
	{
		return ratio_ >= fColorRatioWhite;
	}

	/// <summary>
	/// Red sits at both ends of the hue part of the spectrum.
	/// </summary>
	public static bool isColorRatioRed(float ratio_)
	{
		return (ratio_ > fColorRatioBlack && ratio_ <= fColorRatioBlack + fColorRatioRedBand) ||
			(ratio_ < fColorRatioWhite && ratio_ >= fColorRatioWhite - fColorRatioRedBand);
	}

	public override void save(string id_)
	{
		base.save(id_);

		StorageBase.saveFloat(id_ + Profile.sID_CarItem_fCustomColorSliderValue1, fCustomColorRatio[0]);
		StorageBase.saveFloat(id_ + Profile.sID_CarItem_fCustomColorSliderValue2, fCustomColorRatio[1]);

		for (int i = 0; i < 4; i++)
		{
			mUpgrades[i].save(id_ + Profile.sID_CarItem_mUpgrades + i);
		}
	}

	public override void load(string id_)
	{
		base.load(id_);

		fCustomColorRatio[0] = StorageBase.loadFloat(id_ + Profile.sID_CarItem_fCustomColorSliderValue1, -1f);
		fCustomColorRatio[1] = StorageBase.loadFloat(id_ + Profile.sID_CarItem_fCustomColorSliderValue2, -1f);

		for (int i = 0; i < 4; i++)
		{
			mUpgrades[i].load(id_ + Profile.sID_CarItem_mUpgrades + i);
		}
	}

	/// <summary>
	/// Upgrades keep the higher step. The colours are taken from the other save only while this car
	/// still has its default colours, so a local choice is never overwritten.
	/// </summary>
	public override bool loadBestValues(string id_)
	{
		bool bChanged = base.loadBestValues(id_);

		if (fCustomColorRatio[0] == -1f || fCustomColorRatio[1] == -1f)
		{
			float f1 = StorageBase.loadFloat(id_ + Profile.sID_CarItem_fCustomColorSliderValue1, -1f);
			float f2 = StorageBase.loadFloat(id_ + Profile.sID_CarItem_fCustomColorSliderValue2, -1f);
			if (f1 != -1f && f2 != -1f)
			{
				fCustomColorRatio[0] = f1;
				fCustomColorRatio[1] = f2;
				bChanged = true;
			}
		}

		for (int i = 0; i < 4; i++)
		{
			bool b = mUpgrades[i].loadBestValues(id_ + Profile.sID_CarItem_mUpgrades + i);
			bChanged = bChanged || b;
		}

		return bChanged;
	}
}
