/*
 * Connects the game to the terms and offers plugins. initializeTerms registers this object's three
 * age-verification handlers by its GameObject name and opens a COPPA-compliant terms session. The
 * session's results come back through those handlers and go on to Booter. initializeOffers opens
 * the offers session in portrait sensor orientation, showBubble shows or hides the offers UI, and
 * OnApplicationQuit closes both sessions. The static initializers depend on Awake having set pThis
 * first.
 */
using UnityEngine;

public class PluginPopTheOffer : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; the static initializers read it to get the GameObject name the plugin calls
	/// back to, and they do nothing while it is null.
	/// </summary>
	public static PluginPopTheOffer pThis = null;

	/// <summary>
	/// Only ever set to true, when the age check passes; nothing in this class clears it.
	/// </summary>
	public static bool bAgeVerificationCriteriaMet;

	/// <summary>
	/// The terms plugin calls this by name after initializeTerms registers it, so renaming it
	/// breaks the callback.
	/// </summary>
	public void onAgeVerificationCriteriaMet( string message )
	{
		KitDebugInfo.d( "PluginPopTheOffer.onAgeVerificationCriteriaMet: message=" + message );
		bAgeVerificationCriteriaMet = true;
		Booter.onAgeGateClosed( true );		// age gate passed
	}

	public void onAgeVerificationCriteriaNotMet( string message )
	{
		KitDebugInfo.d( "PluginPopTheOffer.onAgeVerificationCriteriaNotMet: message=" + message );
		Booter.onAgeGateClosed( false );	// age gate failed
	}

	/// <summary>
	/// Forwards the plugin's request to show its pending age dialog to Booter; the message is only
	/// logged.
	/// </summary>
	public void onAgeVerificationPendingDialogDisplay( string message )
	{
		KitDebugInfo.d( "PluginPopTheOffer.onAgeVerificationPendingDialogDisplay: notifying Booter, message=" + message );
		Booter.onAgeGateRequestDisplay();
	}

	public static void onSplashDisabled()
	{
		KitDebugInfo.d( "PluginPopTheOffer.onSplashDisabled: showing Terms..." );
		Terms.showTermsUI();
	}

	public static void onSplashEnabled( bool age_gate_passed_ )
	{
		KitDebugInfo.d( "PluginPopTheOffer.onSplashEnabled: age_gate_passed_=" + age_gate_passed_ );
		GameManager.initializeAfterAgeGate( age_gate_passed_ );
	}

	void OnApplicationQuit()
	{
		KitDebugInfo.d( "PluginPopTheOffer.OnApplicationQuit" );
		Terms.closeTermsSession();
		Offers.closeOffersSession();
	}

	public void Awake()
	{
		KitDebugInfo.d( "PluginPopTheOffer.Awake" );
		pThis = this;
	}

	public static void initializeTerms()
	{
		if ( pThis == null )
		{
			return;
		}
		KitDebugInfo.d( "PluginPopTheOffer.initializeTerms" );

		// The plugin addresses callbacks by GameObject name, so each registration pairs an event
		// with one of the handler method names above, written as a string.
		string gameObjectName = pThis.gameObject.name;
		Terms.registerForTermsNotification( Terms.AgeVerificationCallbackIdentifier.UnityTermsAgeVerificationCriteriaMet, gameObjectName, "onAgeVerificationCriteriaMet" );
		Terms.registerForTermsNotification( Terms.AgeVerificationCallbackIdentifier.UnityTermsAgeVerificationCriteriaNotMet, gameObjectName, "onAgeVerificationCriteriaNotMet" );
		Terms.registerForTermsNotification( Terms.AgeVerificationCallbackIdentifier.UnityTermsAgeVerificationPendingDialogDisplay, gameObjectName, "onAgeVerificationPendingDialogDisplay" );

		bool manual_page_entry = false;		// manully require age entry/interact with attract/splash?
		bool direct_to_eula = false;		// skip TOS and PP and go straight to T&C?
		// Runs after the three registrations, so the handlers are already registered when the
		// session starts.
		Terms.initialiseTermsSession( manual_page_entry, direct_to_eula, Terms.ComplianceLevel.UnityTermsCOPPACompliant );
	}

	public static void initializeOffers()
	{
		if ( pThis == null )
		{
			return;
		}
		KitDebugInfo.d( "PluginPopTheOffer.initializeOffers" );

		Offers.initialiseOffersSession( "universal", Offers.OffersInterfaceOrientationMask.ORIENTATION_SENSOR_PORTRAIT, Offers.OffersAndroidStoreType.OffersAndroidStoreType_GooglePlay );
		Offers.setOffersUpdateMethod( Offers.OffersUIUpdateMethod.OFFERS_METHOD_SECOND );		// yes auto-updated every second
	}

	public static void showBubble( bool show_ )
	{
		KitDebugInfo.d( "PluginPopTheOffer.showBubble: show_=" + show_ );
		if ( show_ )
		{
			Offers.activateOffersUI( Offers.OffersCornerToDisplayFrom.OFFERS_CORNER_BOTTOM_RIGHT );
		}
		else
		{
			Offers.deactivateOffersUI();
		}
	}

	public static string getURL_EULA()
	{
		return Terms.urlForEULA();
	}

	public static string getURL_PrivacyPolicy()
	{
		return Terms.urlForPrivacyPolicy();
	}

	public static string getURL_TOS()
	{
		return Terms.urlForTOS();
	}
}
