/*
 * Lets the player recolour the loaded car with two sliders, previewing each colour live and
 * charging currency for each slider that moved away from its saved value. reset() must run each
 * time the screen opens, because it loads the car and its index, places the sliders and sets the
 * handles. Each slider change enables its handle, rebuilds one of the two preview colours, applies
 * both to the car and calls updateStatus. updateStatus recomputes the price and pushes it to the
 * play module's apply button. onApply either buys and saves both ratios to the profile, or opens
 * the currency screen; onCancel restores the profile colours.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICustomizeOpen : UIBaseModule {

	/// <summary>
	/// Both sliders get this 0..999 range in initialize; stored ratios are independent of it, since
	/// they are converted through the slider's min and max.
	/// </summary>
	public const int nSliderValueMin = 0;
	public const int nSliderValueMax = 999;

	public Slider sliderColor1;
	public Slider sliderColor2;
	public Text cancelText;
	public Text infoText;
	public Image handle1;
	public Image handle2;
	public RectTransform colorContainer1;
	public RectTransform colorContainer2;
	public RectTransform colorsContainer;
	public RectTransform colorsAnchor1;
	public RectTransform colorsAnchor2;
	public GameObject buttonCancel;

	private int nPrice;
	private int nCarIndex;
	private Car pCar;
	private float[] fRatioChangedReference = new float[2];
	/// <summary>
	/// Holds both preview colours, so applying the colours after one slider moves still keeps the
	/// other slider's current colour on the car.
	/// </summary>
	private Color[] mColorsTemporary = {Color.white, Color.white};

	public override void initialize() {
		KitUtil.enhance(cancelText.gameObject,false,false,false,UIManager.pThis.mColorText4,true,1f);
		KitUtil.enhance(infoText.gameObject,false,true,true,UIManager.pThis.mColorText1,true,1f);

		cancelText.text = Strings.sCancel;
		infoText.text = Strings.sTapToChoose;

		// Set slider ranges
		sliderColor1.minValue = nSliderValueMin;
		sliderColor1.maxValue = nSliderValueMax;
		sliderColor2.minValue = nSliderValueMin;
		sliderColor2.maxValue = nSliderValueMax;

		// Color scales preview width
		float f = 0;
		// Preview strip width per device aspect; any device that is neither of the two checked
		// gets 860.
		if (Device.isRatio1_iPhone5()) {
			f = 1050f;
		} else if (Device.isRatio4_iPad()) {
			f = 770f;
		} else {
			f = 860;
		}
		colorContainer1.sizeDelta = new Vector2(f,colorContainer1.rect.height);
		colorContainer2.sizeDelta = new Vector2(f,colorContainer2.rect.height);

		// Position depending on device
		if (Device.isRatio4_iPad()) {
			colorsContainer.position = colorsAnchor1.position;
		} else {
			colorsContainer.position = colorsAnchor2.position;
		}
	}

	private float getSliderRatio(Slider slider_) {
		// Ratio of the slider value within its own min..max range, as computed by KitUtil.get01;
		// this is the form stored in the profile.
		return KitUtil.get01(slider_.minValue,slider_.maxValue,slider_.value);
	}

	private void setSliderRatio(Slider slider_, float ratio_) {
		// Maps a ratio back onto the range, e.g. 0.5 gives 0 + 0.5 * 999 = 499.5.
		slider_.value = slider_.minValue + ratio_ * (slider_.maxValue - slider_.minValue);
	}

	private bool sliderValueeChanged(Slider slider_, int color_index_) {
		// Compares against the profile's saved ratio, not a cached copy, so a ratio saved by
		// onApply becomes the new baseline. With no saved colour the reference is -1; any slider
		// ratio then differs, e.g. |-1 - 0.5| = 1.5, so it counts as changed.
		float reference = Profile.getCarCustomColorSliderRatio(nCarIndex,color_index_);
		float difference = Mathf.Abs(reference - getSliderRatio(slider_));
		return difference > 0.0001f;
	}

	private void updateInfo() {
		// The hint shows only while neither slider has been touched or loaded with a saved colour.
		infoText.enabled = !handle1.enabled && !handle2.enabled;
	}

	private void updateStatus() {
		// Without a loaded car index there is no price table entry to read.
		if (nCarIndex == -1) {
			return;
		}
		// Price
		nPrice = 0;
		int cost = Prices.mCarCustomizeChangeColor[nCarIndex];
		// A slider adds the per-car cost only when its handle is on and its ratio differs from the
		// profile by more than 0.0001. For example, with a cost of 50 and both sliders changed,
		// the price is 100.
		if (handle1.enabled && sliderValueeChanged(sliderColor1,0)) {	// first slider has own color and has been changed
			nPrice += cost;
		}
		if (handle2.enabled && sliderValueeChanged(sliderColor2,1)) { // second slider has custom color and is different from current profile value
			nPrice += cost;
		}
		UIManager.pThis.modulePlay.setModeApplyCarCustomize(nPrice);
		// Other
		updateInfo();
		// Cancel is offered only while there is something to pay for.
		buttonCancel.SetActive(nPrice > 0);
	}

	// Buttons

	public void onReset() {}

	public void onCancel() {
		if (KitAnimationTransitions.isAnimating()) {
			return;
		}
		SoundManager.onButton1();
		// Puts the car back to its saved colours, undoing the live preview, and clears the price
		// before returning to the garage.
		CarCustomize.applyColorsFromUserProfile(pCar,nCarIndex);
		PluginFlurry.logCustomizeClosed(false);
		UIManager.pThis.modulePlay.setModeApplyCarCustomize(0);
		UIManager.pThis.showScreenGarage();
	}

	public void onApply() {
		if (KitAnimationTransitions.isAnimating()) {
			return;
		}
		if (nCarIndex == -1) {
			return;
		}
		if (nPrice > 0) {
			// Result 0 means the purchase succeeded; any other value is passed to the currency
			// screen as the reason the purchase could not be made.
			int result = ShopManager.buyCarCustomize(nPrice);
			if (result == 0) {
				// A slider whose handle is off was never touched: its saved ratio (-1 for the default
				// colour) stays. Both ratios are written, then saved before the screen closes.
				float ratio1 = handle1.enabled ? getSliderRatio(sliderColor1) : Profile.getCarCustomColorSliderRatio(nCarIndex,0);
				float ratio2 = handle2.enabled ? getSliderRatio(sliderColor2) : Profile.getCarCustomColorSliderRatio(nCarIndex,1);
				Profile.setCarCustomColorRatio(nCarIndex,0,ratio1);
				Profile.setCarCustomColorRatio(nCarIndex,1,ratio2);
				AchievementsManager.onChangeCarColor(nCarIndex,ratio1,ratio2);
				Storage.saveProfile();
				UIManager.pThis.modulePlay.setModeApplyCarCustomize(0);
				UIManager.pThis.showScreenGarage();
				UIParticles.onBuy(true);
				PluginFlurry.logCustomizeClosed(true);
				KitDebugInfo.d("ratio1=" + ratio1 + ", ratio2=" + ratio2);
			} else {
				UIManager.pThis.showScreenCurrencyOpen(result,UICurrencyOpen.NeedReason.CarCustomize,true);
			}
		} else {
			// no money involved; just apply
			PluginFlurry.logCustomizeClosed(false);
			UIManager.pThis.modulePlay.setModeApplyCarCustomize(0);
			UIManager.pThis.showScreenGarage();
		}
	}

	public void onChangedColor1() {
		if (KitAnimationTransitions.isAnimating()) {
			return;
		}
		if (pCar == null) {
			return;
		}
		if (nCarIndex == -1) {
			return;
		}
		// The handle is enabled before updateStatus, so this slider counts toward the price from
		// its first move.
		handle1.enabled = true;
		// The colour comes from the slider ratio, the car's default colour for this slot and this
		// car's minimum white level.
		mColorsTemporary[0] = CarCustomize.getColorFromSpectrum(getSliderRatio(sliderColor1),pCar.mCustomColorsDefault[0],Defines.fMinimumWhiteLevel[nCarIndex]);
		CarCustomize.applyColors(pCar,mColorsTemporary);
		updateStatus();
		PluginFlurry.Info.onCustomizeChanged();
	}

	public void onChangedColor2() {
		if (KitAnimationTransitions.isAnimating()) {
			return;
		}
		if (pCar == null) {
			return;
		}
		if (nCarIndex == -1) {
			return;
		}
		handle2.enabled = true;
		mColorsTemporary[1] = CarCustomize.getColorFromSpectrum(getSliderRatio(sliderColor2),pCar.mCustomColorsDefault[1],Defines.fMinimumWhiteLevel[nCarIndex]);
		CarCustomize.applyColors(pCar,mColorsTemporary);
		updateStatus();
		PluginFlurry.Info.onCustomizeChanged();
	}

	// Modes

	public void reset() {
		// Get data
		pCar = CarManager.pCarLoaded;
		nCarIndex = Profile.getLastCarLoaded();
		float ratio1 = Profile.getCarCustomColorSliderRatio(nCarIndex,0);
		float ratio2 = Profile.getCarCustomColorSliderRatio(nCarIndex,1);
		// The preview starts from the car's colours as saved, default where a ratio is -1
		mColorsTemporary[0] = pCar.mCustomColors[0];
		mColorsTemporary[1] = pCar.mCustomColors[1];

		// Override the slider ratio test when no ratios are saved
		if (ratio1 == -1 || ratio2 == -1) {
			fRatioChangedReference[0] = -1f;
			fRatioChangedReference[1] = -1f;
			handle1.enabled = false;
			handle2.enabled = false;
		// Else use saved ratios as reference
		} else {
			// With saved ratios, both handles start enabled and the sliders are placed at the
			// saved values, so the price stays 0 until a slider moves away from them.
			fRatioChangedReference[0] = ratio1;
			fRatioChangedReference[1] = ratio2;
			setSliderRatio(sliderColor1,ratio1);
			setSliderRatio(sliderColor2,ratio2);
			handle1.enabled = true;
			handle2.enabled = true;
		}

		// Disable cancel button until changes in customization
		buttonCancel.SetActive(false);

		// Customize cost = 0
		nPrice = 0;

		// Set price to zero because at this point there's no customization selected
		UIManager.pThis.modulePlay.setModeApplyCarCustomize(0);

		// Update info
		updateInfo();
	}
}
