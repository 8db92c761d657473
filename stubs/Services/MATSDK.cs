// Stands in for the install and event tracking SDK (MATSDK: MATBinding, MATEvent): logs what it is told.
namespace MATSDK
{
	public class MATEvent
	{
		public string name;
		public string contentId;
		public string currencyCode;
		public double revenue;
		public int quantity;

		public MATEvent(string name_)
		{
			name = name_;
		}
	}

	public static class MATBinding
	{
		/// <summary>
		/// Every call below only adds a log line here and sends nothing, where the real binding
		/// passes it on to the native SDK.
		/// </summary>
		static void log(string msg_)
		{
			ServiceStandIn.log("Tracking", msg_);
		}

		public static void Init(string advertiser_id_, string conversion_key_) { log("Init"); }
		public static void SetPackageName(string package_name_) { log("SetPackageName: " + package_name_); }
		public static void SetFacebookEventLogging(bool enable_, bool limit_) { log("SetFacebookEventLogging: " + enable_ + ", " + limit_); }
		public static void AutomateIapEventMeasurement(bool automate_) { log("AutomateIapEventMeasurement: " + automate_); }
		public static void SetDebugMode(bool debug_) { log("SetDebugMode: " + debug_); }
		public static void SetAllowDuplicates(bool allow_) { log("SetAllowDuplicates: " + allow_); }
		public static void SetDelegate(bool enable_) { log("SetDelegate: " + enable_); }
		public static void MeasureSession() { log("MeasureSession"); }

		public static void MeasureEvent(MATEvent event_)
		{
			log("MeasureEvent: " + event_.name + " contentId=" + event_.contentId + " revenue=" + event_.revenue + " " + event_.currencyCode + " quantity=" + event_.quantity);
		}
	}
}
