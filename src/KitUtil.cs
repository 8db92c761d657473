using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Kit helpers: number and time texts, parsing of remote values, text enhancement with KitDefines'
/// effect colours, layout of UI children, and engine services (URLs, frame rate, memory).
/// </summary>
public class KitUtil
{
	/// <summary>
	/// Thousands grouped with KitDefines.sStringSeparator: 1234567 gives "1,234,567".
	/// </summary>
	public static string getNumberFormatted(int n_)
	{
		return n_.ToString("#,0", CultureInfo.InvariantCulture).Replace(",", KitDefines.sStringSeparator);
	}

	/// <summary>
	/// The same with a "+" before positive amounts and zero: 500 gives "+500".
	/// </summary>
	public static string getNumberFormattedPlus(int n_)
	{
		return ((n_ >= 0) ? "+" : "") + getNumberFormatted(n_);
	}

	/// <summary>
	/// Minutes and seconds, with tenths when dec_: 75.36 gives "1:15.3", or "1:15".
	/// </summary>
	public static string getTimeFormattedMinSecDec(float seconds_, bool dec_)
	{
		int nTenths = (int)(seconds_ * 10f);
		string s = (nTenths / 600) + ":" + (nTenths / 10 % 60).ToString("00");

		return dec_ ? s + "." + (nTenths % 10) : s;
	}

	/// <summary>
	/// Rounds to the nearest multiple of modulo_, halves away from zero: (74, 5) gives 75.
	/// </summary>
	public static int roundModulo(float value_, int modulo_)
	{
		return (int)System.Math.Round(value_ / modulo_, System.MidpointRounding.AwayFromZero) * modulo_;
	}

	public static int roundModulo(int value_, int modulo_)
	{
		return roundModulo((float)value_, modulo_);
	}

	/// <summary>
	/// Maps x_ linearly from the span x0_..x1_ onto a_..b_.
	/// </summary>
	public static float interpolate(float a_, float b_, float x0_, float x1_, int x_)
	{
		return a_ + (b_ - a_) * (x_ - x0_) / (x1_ - x0_);
	}

	/// <summary>
	/// Where value_ lies within min_..max_, as 0..1.
	/// </summary>
	public static float get01(float min_, float max_, float value_)
	{
		return (max_ == min_) ? 0f : (value_ - min_) / (max_ - min_);
	}

	public static int getSign(float f_)
	{
		return (f_ > 0f) ? 1 : ((f_ < 0f) ? -1 : 0);
	}

	public static string removeSpaces(string s_)
	{
		return s_.Replace(" ", string.Empty);
	}

	/// <summary>
	/// Leaves value_ unchanged when str_ is not an integer.
	/// </summary>
	public static void getValueFromString(string str_, ref int value_)
	{
		int n;
		if (int.TryParse(str_.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
		{
			value_ = n;
		}
	}

	public static void getValueFromString(string str_, ref float value_)
	{
		float f;
		if (float.TryParse(str_.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out f))
		{
			value_ = f;
		}
	}

	/// <summary>
	/// Splits str_ at separator_ into numbers ("03, 06" gives {3, 6}). Returns false, leaving
	/// values_ as it was, when str_ is empty or any part is not a number.
	/// </summary>
	public static bool getFloatValuesFromString(ref float[] values_, string str_, char separator_)
	{
		if (string.IsNullOrEmpty(str_))
		{
			return false;
		}

		string[] parts = str_.Split(separator_);
		float[] values = new float[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			if (!float.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
			{
				return false;
			}
		}

		values_ = values;
		return true;
	}

	public static void debug_printDictionary(Dictionary<string, string> dict_)
	{
		foreach (KeyValuePair<string, string> kvp in dict_)
		{
			KitDebugInfo.d("   " + kvp.Key + " = " + kvp.Value);
		}
	}

	/// <summary>
	/// Styles the Text on o_: shadow_ adds a drop shadow and outline_ an outline (each a Shadow
	/// effect in KitDefines' colour, its distance times scale_), and set_color_ sets color_. No
	/// caller asks for the gradient (gradient_). enableEnhancements turns the effects on and off.
	/// </summary>
	public static void enhance(GameObject o_, bool gradient_, bool shadow_, bool outline_, Color color_, bool set_color_ = true, float scale_ = 1f)
	{
		Text text = o_.GetComponent<Text>();
		if (text != null && set_color_)
		{
			text.color = color_;
		}

		if (shadow_)
		{
			Shadow s = o_.AddComponent<Shadow>();
			s.effectColor = KitDefines.mEnhanceTextShadowColor;
			s.effectDistance = KitDefines.mEnhanceTextShadowDistance * scale_;
		}

		if (outline_)
		{
			Shadow s = o_.AddComponent<Shadow>();
			s.effectColor = KitDefines.mEnhanceTextOutlineColor;
			s.effectDistance = KitDefines.mEnhanceTextOutlineDistance * scale_;
		}
	}

	public static void enableEnhancements(GameObject o_, bool enable_)
	{
		foreach (Shadow s in o_.GetComponents<Shadow>())
		{
			s.enabled = enable_;
		}
	}

	/// <summary>
	/// Scales o_ to scale_ (x and y), tweening over duration_ when animate_.
	/// </summary>
	public static void animateScale(GameObject o_, float scale_, float duration_, bool animate_)
	{
		Vector3 v = new Vector3(scale_, scale_, 1f);
		if (animate_)
		{
			LeanTween.scale(o_, v, duration_);
		}
		else
		{
			o_.transform.localScale = v;
		}
	}

	public static void deactivateChildren(GameObject o_)
	{
		foreach (Transform t in o_.transform)
		{
			t.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Places children first_ to last_ of parent_ at x_, y_ onwards, spacing_ apart along a line
	/// (rightwards when horizontal_, else downwards), starting a new line every per_line_ children
	/// (never when per_line_ is -1), lines spacing_lines_ apart. center_ centres each line on x_, y_.
	/// </summary>
	public static void arrangeChildren(RectTransform parent_, float x_, float y_, int first_, int last_,
		float spacing_, float spacing_lines_, int per_line_, bool horizontal_, bool center_)
	{
		int nCount = last_ - first_ + 1;
		int nPerLine = (per_line_ > 0) ? per_line_ : nCount;

		for (int i = first_; i <= last_; i++)
		{
			int k = i - first_;
			int nInLine = Mathf.Min(nPerLine, nCount - k / nPerLine * nPerLine);
			float along = k % nPerLine * spacing_ - (center_ ? (nInLine - 1) * spacing_ * 0.5f : 0f);
			float across = k / nPerLine * spacing_lines_;

			parent_.GetChild(i).localPosition = horizontal_ ?
				new Vector3(x_ + along, y_ - across, 0f) : new Vector3(x_ + across, y_ - along, 0f);
		}
	}

	/// <summary>
	/// A centred row at x_, y_.
	/// </summary>
	public static void arrangeChildren(RectTransform parent_, float x_, float y_, int first_, int last_, float spacing_)
	{
		arrangeChildren(parent_, x_, y_, first_, last_, spacing_, 0f, -1, true, true);
	}

	/// <summary>
	/// Children first_ to last_ centred in the width_ by height_ area around x_, y_, spacing_ apart,
	/// in rows (horizontal_) or columns that wrap to a further line when the area is full.
	/// </summary>
	public static void arrangeChildren(RectTransform parent_, float x_, float y_, float width_, float height_,
		float spacing_, bool horizontal_, int first_, int last_)
	{
		int nPerLine = (int)((horizontal_ ? width_ : height_) / spacing_) + 1;
		int nLines = (last_ - first_) / nPerLine;
		float fHalf = nLines * spacing_ * 0.5f;

		arrangeChildren(parent_, horizontal_ ? x_ : x_ - fHalf, horizontal_ ? y_ + fHalf : y_, first_, last_,
			spacing_, spacing_, nPerLine, horizontal_, true);
	}

	/// <summary>
	/// Child i's Image shows on_ where enabled_[i], else off_.
	/// </summary>
	public static void enableRankBars(bool[] enabled_, RectTransform parent_, Sprite on_, Sprite off_)
	{
		for (int i = 0; i < enabled_.Length && i < parent_.childCount; i++)
		{
			parent_.GetChild(i).GetComponent<Image>().sprite = enabled_[i] ? on_ : off_;
		}
	}

	/// <summary>
	/// Children first_ to last_: on_ for those from on_first_ to on_last_, off_ for the others.
	/// </summary>
	public static void enableRankBars(int first_, int last_, int on_first_, int on_last_, RectTransform parent_, Sprite on_, Sprite off_)
	{
		for (int i = first_; i <= last_; i++)
		{
			parent_.GetChild(i).GetComponent<Image>().sprite = (i >= on_first_ && i <= on_last_) ? on_ : off_;
		}
	}

	/// <summary>
	/// Shows sprite_ on image_ at its own size times scale_.
	/// </summary>
	public static void setImageSpriteWithSize(Image image_, Sprite sprite_, float scale_)
	{
		image_.sprite = sprite_;
		image_.rectTransform.sizeDelta = new Vector2(sprite_.rect.width, sprite_.rect.height) * scale_;
	}

	public static void openURL(string url_)
	{
		KitDebugInfo.d("KitUtil.openURL: " + url_);

		Application.OpenURL(url_);
	}

	public static void setTargetFPS(int fps_)
	{
		Application.targetFrameRate = fps_;
	}

	public static void cleanUpMemory()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}
