using UnityEngine;

/// <summary>
/// The two custom colours of a car. A colour ratio (0 to 1, a customize slider) is read off the
/// spectrum CarItem describes: black up to CarItem.fColorRatioBlack, white from
/// CarItem.fColorRatioWhite, and the hue wheel from red round to red between them.
/// </summary>
public class CarCustomize
{
	/// <summary>
	/// Black is the car's minimum white level (Defines.fMinimumWhiteLevel) in grey. The hue wheel
	/// keeps the brightness of the car's default colour, not below that level. A negative ratio (no
	/// colour chosen) gives the default colour.
	/// </summary>
	public static Color getColorFromSpectrum(float ratio_, Color default_, float minimum_white_level_)
	{
		if (ratio_ < 0f)
		{
			return default_;
		}

		if (ratio_ <= CarItem.fColorRatioBlack)
		{
			return new Color(minimum_white_level_, minimum_white_level_, minimum_white_level_);
		}

		if (ratio_ >= CarItem.fColorRatioWhite)
		{
			return Color.white;
		}

		float v = Mathf.Max(Mathf.Max(default_.r, Mathf.Max(default_.g, default_.b)), minimum_white_level_);
		float h = (ratio_ - CarItem.fColorRatioBlack) / (CarItem.fColorRatioWhite - CarItem.fColorRatioBlack) * 6f;

		// Each sixth of the wheel moves one channel between full and none: red, yellow, green, cyan,
		// blue, magenta, red.
		float r = Mathf.Clamp01(Mathf.Abs(h - 3f) - 1f);
		float g = Mathf.Clamp01(2f - Mathf.Abs(h - 2f));
		float b = Mathf.Clamp01(2f - Mathf.Abs(h - 4f));

		return new Color(r * v, g * v, b * v);
	}

	/// <summary>
	/// Colour i goes to the car's renderer i (body, then trim).
	/// </summary>
	public static void applyColors(Car car_, Color[] colors_)
	{
		Renderer[] renderers = car_.GetComponentsInChildren<Renderer>();

		for (int i = 0; i < colors_.Length && i < car_.mCustomColors.Length; i++)
		{
			car_.mCustomColors[i] = colors_[i];

			if (i < renderers.Length && renderers[i].sharedMaterial != null)
			{
				renderers[i].material.color = colors_[i];
			}
		}
	}

	/// <summary>
	/// The colours saved for the car; a colour with no saved ratio (-1) is the default one.
	/// </summary>
	public static void applyColorsFromUserProfile(Car car_, int car_index_)
	{
		float ratio1 = Profile.getCarCustomColorSliderRatio(car_index_, 0);
		float ratio2 = Profile.getCarCustomColorSliderRatio(car_index_, 1);

		applyColors(car_, new Color[] {
			getColorFromSpectrum(ratio1, car_.mCustomColorsDefault[0], Defines.fMinimumWhiteLevel[car_index_]),
			getColorFromSpectrum(ratio2, car_.mCustomColorsDefault[1], Defines.fMinimumWhiteLevel[car_index_]) });
	}
}
