/*
 * Shared constants: the list separator, the colors and offsets for the enhanced text's gradient,
 * shadow and outline, and the jiggle amplitude used by KitAnimation.jiggle.
 */
using UnityEngine;

public class KitDefines
{
	public const string sStringSeparator = ",";

	public static Color mEnhanceTextColorGradient1 = new Color(1f, 1f, 1f);
	public static Color mEnhanceTextColorGradient2 = new Color(0.7f, 0.7f, 0.7f);
	public static Color mEnhanceTextShadowColor = new Color(0f, 0f, 0f, 1);
	/// <summary>
	/// A positive x and negative y place the shadow to the right of and below the text.
	/// </summary>
	public static Vector2 mEnhanceTextShadowDistance = new Vector2(1.4f, -1.4f);
	public static Color mEnhanceTextOutlineColor = new Color(0.1f, 0.1f, 0.1f, 0.5f);
	public static Vector2 mEnhanceTextOutlineDistance = new Vector2(1.1f, -1.1f);

	public const float fJiggleDeltaX = 1.3f;
	public const float fJiggleDeltaY = 1.3f;
}
