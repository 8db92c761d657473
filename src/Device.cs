/*
 * Answers questions about the device screen and hardware through static helpers. getResolution
 * first asks Android for the real display metrics through JNI and falls back to Unity's Screen
 * size. forceResolution applies a full-screen resolution, capping the width while keeping the
 * aspect ratio. getDeviceType and the isRatio checks classify the device from its processor count
 * and width-to-height ratio.
 */
using System;
using UnityEngine;

// ------------------------------------------------------
public class Device
{
	// ------------------------------------------------------
	public enum Performance
	{
		High,
		Mid,
		Low
	}
	public enum PostProcessing
	{
		Yes,
		No
	}

	// ------------------------------------------------------
	// ANDROID ONLY
	// ------------------------------------------------------
	private static bool getResolutionNative_Android(ref int out_width_, ref int out_height_)
	{
		// Any exception, including the one thrown where the Java classes are unavailable, is
		// logged and reported as false.
		try
		{
			AndroidJavaClass actUP = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			if(actUP == null)							return false;

			AndroidJavaObject dm = new AndroidJavaObject("android.util.DisplayMetrics");
			if(dm == null)								return false;

			AndroidJavaObject actAct = actUP.GetStatic<AndroidJavaObject>("currentActivity");
			if(actAct == null)							return false;

			AndroidJavaObject windowManager = actAct.Call<AndroidJavaObject>("getWindowManager");
			if(windowManager == null)					return false;

			AndroidJavaObject display = windowManager.Call<AndroidJavaObject>("getDefaultDisplay");
			if(display == null)							return false;

			// getRealMetrics fills dm with the full physical display size.
			display.Call("getRealMetrics", dm);

			// A non-positive width or height counts as failure. A failed height check can leave
			// out_width_ already written, but getResolution overwrites both values anyway.
			out_width_ = dm.Get<int>("widthPixels");	if(out_width_ <= 0)	return false;
			out_height_ = dm.Get<int>("heightPixels");	if(out_height_ <= 0) return false;
		}
		catch(Exception e)
		{
			KitDebugInfo.d("Device.getResolutionNative_Android: EXCEPTION: " + e.Message);
			return false;
		}

		KitDebugInfo.d("Device.getResolutionNative_Android: w=" + out_width_ + ", h=" + out_height_);
		return true;
	}

	// ------------------------------------------------------
	// NO PUBLIC
	// ------------------------------------------------------
	private static float getRatio()
	{
		// Width over height, so a landscape screen gives a ratio above 1 and a portrait screen
		// gives a ratio below 1.
		return ((float)Screen.width / (float)Screen.height);
	}

	// ------------------------------------------------------
	// get native resolution
	// e.g. Apple retina returns 1242 when accurate resolution is 1920
	// ------------------------------------------------------
	public static void getResolution(ref int out_width_, ref int out_height_)
	{
		// The Android result wins when available. Otherwise Screen.width and Screen.height are
		// used.
		if(getResolutionNative_Android(ref out_width_, ref out_height_))
		{
			return; // Android OK
		}

		// default Unity method
		out_width_ = Screen.width;
		out_height_ = Screen.height;
	}

	// ------------------------------------------------------
	// reduce to browser or native values
	// set resolution max 1024
	// ------------------------------------------------------
	public static void forceResolution(int width_in_, int height_in_, bool limit_max_, ref int width_out_, ref int height_out_, string debug_)
	{
		// Non-positive input changes neither the outputs nor the screen.
		if(width_in_ < 1)		return;
		if(height_in_ < 1)		return;

		// --------------------------------------------------
		if(limit_max_ && (width_in_ > Defines.nMaxScreenWidth))
		{
			// The height is scaled to keep the input's aspect ratio. For example, 2048x1536 with a
			// cap of 1024 gives a ratio of 1.333 and a height of 768.
			float ratio = (float)width_in_ / (float)height_in_;

			width_out_ = Defines.nMaxScreenWidth;
			height_out_ = (int)((float)width_out_ / ratio);
		}
		else
		{
			width_out_ = width_in_;
			height_out_ = height_in_;
		}

		// --------------------------------------------------
		Screen.SetResolution(width_out_, height_out_, true);
		KitDebugInfo.d("Device.forceResolution[" + debug_ + "]: width_in=" + width_in_ + ", height_in=" + height_in_ + ", width_out=" + width_out_ + ", height_out=" + height_out_);
	}

	// ------------------------------------------------------
	// www.everyaspectratio.com
	// ------------------------------------------------------
	public static void getDeviceType(ref Performance perf_, ref PostProcessing post_)
	{
		// default easy mode
		perf_ = Performance.High;
		post_ = PostProcessing.Yes;

		// Exactly four cores, a screen wider than 2400 and an iPad-like ratio drop the tier to
		// Mid.
		if((SystemInfo.processorCount == 4) && (Screen.width > 2400) && isRatio4_iPad())
		{
			perf_ = Performance.Mid;
		}
		// Fewer than four cores also give Mid. post_ stays Yes in every case.
		if(SystemInfo.processorCount < 4)
		{
			perf_ = Performance.Mid;
		}
	}

	// ------------------------------------------------------
	public static bool isRatio1_iPhone5()
	{
		// The thresholds overlap. A 16:9 ratio of 1.777 passes the first three checks, so callers
		// should test them from highest to lowest.
		return (Device.getRatio() > 1.75f);
	}
	public static bool isRatio2_GS2()
	{
		return (Device.getRatio() > 1.64f);
	}
	public static bool isRatio3_iPhone4()
	{
		return (Device.getRatio() > 1.48f);
	}
	public static bool isRatio4_iPad()
	{
		// The exact complement of isRatio3_iPhone4, so any portrait ratio below 1 lands here.
		return (Device.getRatio() <= 1.48f);
	}

	// ------------------------------------------------------
	public static string debug_getInfo()
	{
		return
			"Device.debug_getInfo:" +
			" processorCount=" + SystemInfo.processorCount +
			", systemMemorySize=" + SystemInfo.systemMemorySize +
			", graphicsMemorySize=" + SystemInfo.graphicsMemorySize;
	}
}
