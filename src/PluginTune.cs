/*
 * Sets up install and event measurement through MATBinding. initialize configures the tracker and
 * measures a first session, OnApplicationPause measures a new session on each resume, and
 * onIAPPurchaseSuccess reports a purchase event. Both later paths do nothing until initialize has
 * set bInitialized. The three instance methods only log the tracker's responses.
 */
using UnityEngine;
using MATSDK;

public class PluginTune : MonoBehaviour
{
	const bool bDebugMode = false;
	const string sAdvertiserID = "YOUR_ADVERTISER_ID";
	const string sConversionKey = "YOUR_CONVERSION_KEY";

	static bool bInitialized = false;

	public void trackerDidSucceed( string data )
	{
		KitDebugInfo.d( "PluginTune.trackerDidSucceed: [" + decodeResponse( data ) + "]" );
	}

	public void trackerDidFail( string error )
	{
		KitDebugInfo.e( "PluginTune.trackerDidFail: [" + error + "]" );
	}

	public void trackerDidEnqueueRequest( string refId )
	{
		KitDebugInfo.d( "PluginTune.trackerDidEnqueueRequest: [" + refId + "]" );
	}

	/// <summary>
	/// Returns the response unchanged, so the success log shows the raw data.
	/// </summary>
	static string decodeResponse( string response )
	{
	    return response;
	}

	public static void initialize()
	{
		KitDebugInfo.d( "PluginTune.initialize" );
		MATBinding.Init( sAdvertiserID, sConversionKey );
		MATBinding.SetPackageName( Defines.getPackageName() );
		MATBinding.SetFacebookEventLogging( true, false );
		MATBinding.AutomateIapEventMeasurement( true );
		MATBinding.SetDebugMode( bDebugMode );
		MATBinding.SetAllowDuplicates( false );
		MATBinding.SetDelegate( false );
		MATBinding.MeasureSession();
		bInitialized = true;
	}

	public void OnApplicationPause( bool pauseStatus )
	{
		if ( !bInitialized )
		{
			return;
		}
		// pauseStatus false means the app is resuming, which is measured as a new session; the
		// pause itself is not reported.
		if ( !pauseStatus )
		{
			KitDebugInfo.d( "PluginTune.OnApplicationPause" );
			MATBinding.MeasureSession();
		}
	}

	public static void onIAPPurchaseSuccess( ShopItem item_ )
	{
		if ( !bInitialized )
		{
			return;
		}
		if ( item_ == null )
		{
			return;
		}
		KitDebugInfo.d( "PluginTune.onIAPPurchaseSuccess" );
		MATEvent eventIAP = new MATEvent( "purchase" );
		eventIAP.contentId = item_.getIAPID();
		// Revenue is the item's numeric price cast to double, and quantity is fixed at one per
		// call.
		eventIAP.revenue = (double) item_.getPriceNumeric();
		eventIAP.currencyCode = PluginIAP.getCurrencyCode();
		eventIAP.quantity = 1;
		MATBinding.MeasureEvent( eventIAP );
	}
}
