// Stands in for the age gate with terms (Terms) and the offers bubble (Offers) of the terms-and-offers SDK.
// Terms answers through the callbacks registered by object name and method name: opening the session
// sends the pending-dialog message, and the terms UI then answers "criteria met", or "not met" when the
// environment variable AGE_GATE_UNDER_LIMIT is 1. Offers keeps whether its UI is active.
// Both stay in the global namespace, as their callers use them; the vendor's namespace Tallelix, which
// Defines.cs imports and uses nothing from, holds only a marker (see the end of the file).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Terms
{
	public enum AgeVerificationCallbackIdentifier
	{
		UnityTermsAgeVerificationCriteriaMet,
		UnityTermsAgeVerificationCriteriaNotMet,
		UnityTermsAgeVerificationPendingDialogDisplay,
	}

	public enum ComplianceLevel { UnityTermsCOPPACompliant }

	static Dictionary<AgeVerificationCallbackIdentifier, string[]> mCallbacks = new Dictionary<AgeVerificationCallbackIdentifier, string[]>();

	public static void registerForTermsNotification(AgeVerificationCallbackIdentifier id_, string object_name_, string method_name_)
	{
		mCallbacks[id_] = new string[] { object_name_, method_name_ };
	}

	static void send(AgeVerificationCallbackIdentifier id_, string message_)
	{
		ServiceStandIn.log("Terms", id_ + ": " + message_);
		string[] c;
		if (!mCallbacks.TryGetValue(id_, out c))
		{
			return;
		}
		GameObject go = GameObject.Find(c[0]);
		if (go != null)
		{
			go.SendMessage(c[1], message_);
		}
	}

	public static void initialiseTermsSession(bool manual_page_entry_, bool direct_to_eula_, ComplianceLevel level_)
	{
		ServiceStandIn.log("Terms", "initialiseTermsSession: " + level_);
		ServiceStandIn.later(() => send(AgeVerificationCallbackIdentifier.UnityTermsAgeVerificationPendingDialogDisplay, "age gate pending display"));
	}

	public static void showTermsUI()
	{
		bool under_limit = Environment.GetEnvironmentVariable("AGE_GATE_UNDER_LIMIT") == "1";
		ServiceStandIn.log("Terms", "showTermsUI");
		ServiceStandIn.later(() =>
		{
			if (under_limit) send(AgeVerificationCallbackIdentifier.UnityTermsAgeVerificationCriteriaNotMet, "age under the limit");
			else send(AgeVerificationCallbackIdentifier.UnityTermsAgeVerificationCriteriaMet, "age over the limit");
		});
	}

	public static void closeTermsSession()
	{
		ServiceStandIn.log("Terms", "closeTermsSession");
	}

	public static string urlForEULA() { return "https://terms.example/eula"; }
	public static string urlForPrivacyPolicy() { return "https://terms.example/privacy"; }
	public static string urlForTOS() { return "https://terms.example/tos"; }
}

public static class Offers
{
	public enum OffersInterfaceOrientationMask { ORIENTATION_SENSOR_PORTRAIT }
	public enum OffersAndroidStoreType { OffersAndroidStoreType_GooglePlay }
	public enum OffersUIUpdateMethod { OFFERS_METHOD_SECOND }
	public enum OffersCornerToDisplayFrom { OFFERS_CORNER_BOTTOM_RIGHT }

	public static bool bUIActive;

	public static void initialiseOffersSession(string placement_, OffersInterfaceOrientationMask orientation_, OffersAndroidStoreType store_)
	{
		ServiceStandIn.log("Offers", "initialiseOffersSession: " + placement_);
	}

	public static void setOffersUpdateMethod(OffersUIUpdateMethod method_)
	{
		ServiceStandIn.log("Offers", "setOffersUpdateMethod: " + method_);
	}

	public static void activateOffersUI(OffersCornerToDisplayFrom corner_)
	{
		ServiceStandIn.log("Offers", "activateOffersUI: " + corner_);
		bUIActive = true;
	}

	public static void deactivateOffersUI()
	{
		ServiceStandIn.log("Offers", "deactivateOffersUI");
		bUIActive = false;
	}

	public static void closeOffersSession()
	{
		ServiceStandIn.log("Offers", "closeOffersSession");
		bUIActive = false;
	}
}

// The vendor's own namespace: Defines.cs has `using Tallelix;` but uses nothing from it, so one marker
// type for the SDK that Terms and Offers stand in for is all it needs to exist.
namespace Tallelix { public static class TermsAndOffersSDK { } }
