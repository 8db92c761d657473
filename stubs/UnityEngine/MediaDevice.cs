// Stands in for the engine's device side: the screen (a phone held in landscape, as the game runs,
// 1280x720, that SetResolution changes), system info (this machine's cores and memory unless the
// settings DEVICE_CORES and DEVICE_MEMORY_MB give the device's), quality settings, animation curves,
// and the Java bridge (AndroidJavaClass/AndroidJavaObject) as far as Device.cs reads the display size by it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Screen
	{
		public const int nDisplayWidth = 1280, nDisplayHeight = 720;
		public static int width { get; private set; } = nDisplayWidth;
		public static int height { get; private set; } = nDisplayHeight;

		public static void SetResolution(int width_, int height_, bool fullscreen_)
		{
			width = width_;
			height = height_;
		}
	}

	public static class SystemInfo
	{
		public static int processorCount { get { return get("DEVICE_CORES", Environment.ProcessorCount); } }
		public static int systemMemorySize { get { return get("DEVICE_MEMORY_MB", (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20)); } }
		public static int graphicsMemorySize { get { return 512; } }

		static int get(string setting_, int machine_)
		{
			string s = Environment.GetEnvironmentVariable(setting_);
			return string.IsNullOrEmpty(s) ? machine_ : int.Parse(s);
		}
	}

	public static class QualitySettings
	{
		public static int antiAliasing;
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time_, float value_) { time = time_; value = value_; }
	}

	/// Straight lines between the keys (sorted by time); the end keys' values outside them.
	public class AnimationCurve
	{
		Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys_) { keys = keys_; }

		public float Evaluate(float time_)
		{
			if (keys.Length == 0) return 0f;
			if (time_ <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				if (time_ <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					return a.value + (b.value - a.value) * (time_ - a.time) / (b.time - a.time);
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class AndroidJavaObject
	{
		public string sClassName;
		Dictionary<string, object> mFields = new Dictionary<string, object>();

		public AndroidJavaObject(string class_name_, params object[] args_) { sClassName = class_name_; }

		/// An object-returning call gives a bridge object named after the call.
		public T Call<T>(string method_, params object[] args_)
		{
			return (typeof(T) == typeof(AndroidJavaObject)) ? (T)(object)new AndroidJavaObject(method_) : default(T);
		}

		/// The display fills the metrics it is given with the phone's full size.
		public void Call(string method_, params object[] args_)
		{
			if (method_ == "getRealMetrics")
			{
				AndroidJavaObject dm = (AndroidJavaObject)args_[0];
				dm.mFields["widthPixels"] = Screen.nDisplayWidth;
				dm.mFields["heightPixels"] = Screen.nDisplayHeight;
			}
		}

		public T Get<T>(string field_)
		{
			object o;
			return mFields.TryGetValue(field_, out o) ? (T)o : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string class_name_) : base(class_name_) { }

		public T GetStatic<T>(string field_) { return Call<T>(field_); }
	}
}
