using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The garage's four upgrades of the loaded car, in CarUpgrade.Type order (Speed, Fuel,
/// Acceleration, Damage): each row shows its title, its steps bought out of
/// Defines.nMaxCarUpgrades and the price of the next step (Prices.mCarUpgrades). The buy buttons
/// show only for an unlocked car. Too few coins opens the currency screen with the shortfall. Beside
/// them the car's five lamps (CarHandling.mLights), each with UIManager's sprite of its colour.
/// </summary>
public class UIUpgrades : UIBaseModule
{
	public Text textTitle0, textTitle1, textTitle2, textTitle3;
	public Text textLevel0, textLevel1, textLevel2, textLevel3;
	public Text textPrice0, textPrice1, textPrice2, textPrice3;
	public RectTransform buttons;
	public Image imageLight0, imageLight1, imageLight2, imageLight3, imageLight4;

	private Text[] mTitles;
	private Text[] mLevels;
	private Text[] mPrices;
	private Image[] mLights;

	public override void initialize()
	{
		mTitles = new Text[] { textTitle0, textTitle1, textTitle2, textTitle3 };
		mLevels = new Text[] { textLevel0, textLevel1, textLevel2, textLevel3 };
		mPrices = new Text[] { textPrice0, textPrice1, textPrice2, textPrice3 };
		mLights = new Image[] { imageLight0, imageLight1, imageLight2, imageLight3, imageLight4 };

		for (int i = 0; i < 4; i++)
		{
			KitUtil.enhance(mTitles[i].gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1f);
			KitUtil.enhance(mLevels[i].gameObject, false, true, true, UIManager.pThis.mColorText5, true, 1f);
			KitUtil.enhance(mPrices[i].gameObject, false, true, true, UIManager.pThis.mColorText2, true, 1f);
		}
	}

	public override void updateUI()
	{
		int nCar = Profile.getLastCarLoaded();
		if (nCar < 0)
		{
			return;
		}

		for (int i = 0; i < 4; i++)
		{
			int n = Profile.getCarUpgrade(nCar, i).getUpgrade();

			mTitles[i].text = Strings.sCarUpgradeTitles[i];
			mLevels[i].text = n + "/" + Defines.nMaxCarUpgrades;
			mPrices[i].text = (n < Defines.nMaxCarUpgrades) ? KitUtil.getNumberFormatted(Prices.mCarUpgrades[nCar, n]) : Strings.sFull;
		}

		// In the order of Lamps.
		UIManager ui = UIManager.pThis;
		Sprite[] sprites = { ui.spriteLightRed, ui.spriteLightYellow, ui.spriteLightGreen, ui.spriteLightCyan, ui.spriteLightWhite };
		for (int i = 0; i < mLights.Length; i++)
		{
			mLights[i].sprite = sprites[(int)Defines.mCarHandling[nCar].mLights[i]];
		}
	}

	/// <summary>
	/// upgrading_ shows the buy buttons (the car is unlocked).
	/// </summary>
	public void show(bool show_, bool upgrading_)
	{
		KitAnimationTransitions.animate(buttons.gameObject, show_ && upgrading_);

		show(show_);
	}

	void buy(int type_)
	{
		if (KitAnimationTransitions.isAnimating() || Profile.isLoadedCarLocked())
		{
			return;
		}

		int nCar = Profile.getLastCarLoaded();
		CarUpgrade upgrade = Profile.getCarUpgrade(nCar, type_);
		int n = upgrade.getUpgrade();

		if (n >= Defines.nMaxCarUpgrades)
		{
			return;
		}

		SoundManager.onButton1();

		int nPrice = Prices.mCarUpgrades[nCar, n];
		if (Profile.getCoins() < nPrice)
		{
			UIManager.pThis.showScreenCurrencyOpen(nPrice - Profile.getCoins(), UICurrencyOpen.NeedReason.Upgrade, true);
			return;
		}

		Profile.addCoins(-nPrice, UIDefines.fCurrencyDurationIncrementGeneric);
		upgrade.upgrade();
		AchievementsManager.onCarUpgrade(nCar);
		Storage.saveProfile();

		updateUI();

		// The upgrade hint's arrows point at the first two and the last two rows.
		if (UIManager.pThis.moduleTutorials.bShowingUpgrade)
		{
			if (type_ < 2)
			{
				UIManager.pThis.moduleTutorials.onUpgradeLeft();
			}
			else
			{
				UIManager.pThis.moduleTutorials.onUpgradeRight();
			}
		}
	}

	public void onClickUpgrade0()
	{
		buy(0);
	}

	public void onClickUpgrade1()
	{
		buy(1);
	}

	public void onClickUpgrade2()
	{
		buy(2);
	}

	public void onClickUpgrade3()
	{
		buy(3);
	}
}
