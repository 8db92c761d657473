/*
 * Runs the unlock panel for a locked car or level. updateUI records the item in the static
 * UnlockInfo and shows either the cups still needed or the coin price, and the button and play
 * handlers later act on that record. Affordable items are bought through ShopManager, a coin
 * shortage opens the currency screen, and cup-locked items show a message or send navigation back
 * to the last valid choice. updateUI must run for the current item before either handler.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIUnlock : UIBaseModule {

	/// <summary>
	/// Static record of the item last passed to updateUI; bCarOrLevel is true for cars. All
	/// instances share this one copy.
	/// </summary>
	class UnlockInfo {
		public static int nCupsRemaining;
		public static bool bCarOrLevel; 
		public static bool bLocked;
		public static int nPrice;
		public static int nIndex;
		public static string sCupsRemaining;

		public static void initialize() {
			nCupsRemaining = 0;
			bCarOrLevel = true;
			bLocked = true;
			nPrice = 0;
			nIndex = 0;
			sCupsRemaining = string.Empty;
		}
	}

	public Text priceAmountCoin;
	public Text priceAmountCup;
	public Text textCoin;
	public Text textCup;
	public RectTransform containerButton;
	public Image background;
	public Image padlock;

	/// <summary>
	/// Jiggles the button, returns to the last valid car or level, and lets the tutorials drop an
	/// auto-select banner.
	/// </summary>
	void navigateToLastValid() {
		UIManager.pThis.mJiggle1.startJiggle(containerButton);
		UINavigation.Mode mode =
			UIUnlock.UnlockInfo.bCarOrLevel ?
			UINavigation.Mode.CarUnlocked : UINavigation.Mode.LevelUnlocked;
		UIManager.pThis.moduleNavigation.startSelectLastValid(mode);
		UIManager.pThis.moduleTutorials.onNavigateToLastValid();
	}

	/// <summary>
	/// delta_coins_ is negative, so the currency screen gets the shortage: 300 coins against a
	/// price of 500 give -200, which is shown as 200 needed.
	/// </summary>
	void notEnoughCoins(int delta_coins_) {
		UICurrencyOpen.NeedReason reason = UICurrencyOpen.NeedReason.Level;
		if (UIUnlock.UnlockInfo.bCarOrLevel == true) {
			reason = UICurrencyOpen.NeedReason.Car;
		}
		UIManager.pThis.showScreenCurrencyOpen(-delta_coins_, reason, true);
	}

	/// <summary>
	/// Buys the recorded item; it also serves as the Yes callback of the confirm dialog.
	/// </summary>
	void onUnlockConfirmYes() {
		ShopItem item;
		if (UIUnlock.UnlockInfo.bCarOrLevel == true) {
			item = Profile.mItemCar[UIUnlock.UnlockInfo.nIndex];
		}
		else {
			item = Profile.mItemLevel[UIUnlock.UnlockInfo.nIndex];
		}
		ShopManager.buyAttempt(item);
	}

	public override void initialize() {
		base.initialize();
		KitUtil.enhance(priceAmountCoin.gameObject, false, true, false,
		                UIManager.pThis.mColorText2, true, 1f);
		KitUtil.enhance(priceAmountCup.gameObject, false, true, false,
		                UIManager.pThis.mColorText5, true, 1f);
		KitUtil.enhance(textCoin.gameObject, false, true, false,
		                UIManager.pThis.mColorText1, true, 1f);
		KitUtil.enhance(textCup.gameObject, false, true, true,
		                UIManager.pThis.mColorText5, true, 1f);

		// Screens with the iPad ratio get the smaller cup text.
		if (Device.isRatio4_iPad()) {
			textCup.fontSize = UIUnlock.nTextCupFontSize1;
		}
		else {
			textCup.fontSize = UIUnlock.nTextCupFontSize2;
		}
		textCoin.text = Strings.sUnlock;

		UIUnlock.UnlockInfo.initialize();
	}

	/// <summary>
	/// These are static initializers, so they are set before initialize reads them even though they
	/// are declared after it.
	/// </summary>
	static int nTextCupFontSize1 = 42;
	static int nTextCupFontSize2 = 50;
	
	/// <summary>
	/// Resets the record, then chooses a view for a locked item. Missing cups show won/required
	/// with a padlock, so 3 won of 5 required shows "3/5"; otherwise the coin price is shown. An
	/// unlocked item changes no widgets and leaves the price at 0.
	/// </summary>
	public void updateUI(bool car_or_level_, int index_) {
		base.updateUI();
		UIUnlock.UnlockInfo.nCupsRemaining = 0;
		UIUnlock.UnlockInfo.bCarOrLevel = car_or_level_;
		UIUnlock.UnlockInfo.bLocked = Profile.isLocked(car_or_level_, index_);
		UIUnlock.UnlockInfo.nPrice = 0;
		UIUnlock.UnlockInfo.nIndex = index_;
		UIUnlock.UnlockInfo.sCupsRemaining = string.Empty;
		if (UIUnlock.UnlockInfo.bLocked == true) {
			int cupsWon = Profile.getCupsWon();
			UIUnlock.UnlockInfo.nCupsRemaining = Profile.getCupsRemainingToUnlock(car_or_level_, index_,
			                                                         cupsWon);
			int cupsRequired = Profile.getCupsRequiredToUnlock(car_or_level_, index_);
			if (UIUnlock.UnlockInfo.nCupsRemaining > 0) {
				priceAmountCoin.gameObject.SetActive(false);
				priceAmountCup.gameObject.SetActive(true);
				textCup.gameObject.SetActive(true);
				padlock.gameObject.SetActive(true);
				background.sprite = UIManager.pThis.spriteUnlockBackgroundOff;
				priceAmountCup.text = cupsWon + "/" + cupsRequired;
				if (car_or_level_ == true) {
					UIUnlock.UnlockInfo.sCupsRemaining = Strings.getCupsMessage(
						UIUnlock.UnlockInfo.nCupsRemaining, true, cupsWon == 0).
						Replace("<1>", UIUnlock.UnlockInfo.nCupsRemaining.ToString());
				}
				else {
					UIUnlock.UnlockInfo.sCupsRemaining = Strings.getCupsMessage(
						UIUnlock.UnlockInfo.nCupsRemaining, false, cupsWon == 0).
						Replace("<1>", UIUnlock.UnlockInfo.nCupsRemaining.ToString());
				}
				textCup.text = UIUnlock.UnlockInfo.sCupsRemaining;
			}
			else {
				priceAmountCoin.gameObject.SetActive(true);
				priceAmountCup.gameObject.SetActive(false);
				textCup.gameObject.SetActive(false);
				padlock.gameObject.SetActive(false);
				background.sprite = UIManager.pThis.spriteUnlockBackgroundOnLight;
				UIUnlock.UnlockInfo.nPrice = Profile.getUnlockPrice(car_or_level_, index_);
				priceAmountCoin.text =
					KitUtil.getNumberFormatted(UIUnlock.UnlockInfo.nPrice);
			}
		}
	}

	/// <summary>
	/// For a cup-locked item this shows the message with only an OK button. For a price-locked item
	/// it buys without asking when coins cover the price, and otherwise opens the currency screen;
	/// unlocked items do nothing.
	/// </summary>
	public void onButtonClicked() {
		if (UIUnlock.UnlockInfo.bLocked == true) {
			if (UIUnlock.UnlockInfo.nCupsRemaining > 0) {
				UIManager.pThis.moduleConfirm.showConfirm(
					UIUnlock.UnlockInfo.sCupsRemaining
					, 0
					, false
					, null
					, null
					, Strings.sOk
					, string.Empty
					);
			}
			else {
				int delta = Profile.getCoins() - UIUnlock.UnlockInfo.nPrice;
				if (delta >= 0) {
					onUnlockConfirmYes();
				}
				else {
					notEnoughCoins(delta);
				}
			}
		}
	}

	/// <summary>
	/// Unlike onButtonClicked, an affordable item asks for confirmation first, and a coin shortage
	/// returns to the last valid choice. An unlocked car leads to the levels screen and an unlocked
	/// level to the offers shown before play.
	/// </summary>
	public void onPlayClicked() {
		if (UIUnlock.UnlockInfo.bLocked == true) {
			if (UIUnlock.UnlockInfo.nCupsRemaining > 0) {
				KitDebugInfo.d("UIUnlock.onPlayClicked: locked by cups");
				navigateToLastValid();
			}
			else {
				int delta = Profile.getCoins() - UIUnlock.UnlockInfo.nPrice;
				if (delta >= 0) {
					KitDebugInfo.d("UIUnlock.onPlayClicked: has enough coins, confirm");
					showUnlockConfirmDialog();
				}
				else {
					KitDebugInfo.d("UIUnlock.onPlayClicked: not enough coins, select last valid");
					navigateToLastValid();
				}
			}
			return;
		}
		KitDebugInfo.d("UIUnlock.onPlayClicked: unlocked, UnlockInfo.bCarOrLevel=" + UIUnlock.UnlockInfo.bCarOrLevel);
		if (UIUnlock.UnlockInfo.bCarOrLevel == true) {
			UIManager.pThis.showScreenLevels();
		}
		else {
			UIManager.pThis.showOffersBeforeGameplay();
		}
	}

	/// <summary>
	/// Asks for confirmation showing the item's price; Yes buys it through onUnlockConfirmYes, and
	/// No does nothing.
	/// </summary>
	public void showUnlockConfirmDialog() {
		string message;
		if (UIUnlock.UnlockInfo.bCarOrLevel == true) {
			message = Strings.getConfirmUnlockCar(UIUnlock.UnlockInfo.nIndex);
		}
		else {
			message = Strings.getConfirmUnlockLevel(UIUnlock.UnlockInfo.nIndex);
		}
		UIManager.pThis.moduleConfirm.showConfirm(message, UIUnlock.UnlockInfo.nPrice,
		                                          false, onUnlockConfirmYes, null,
		                                          Strings.sYes, Strings.sNo);
	}
}
