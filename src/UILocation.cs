using UnityEngine;



/// <summary>
/// Screens of the user interface.
/// </summary>
public enum UILocation
{
	/// <summary>
	/// None is 0, so an unset location reads as None.
	/// </summary>
	None,
	Loading,
	Main,
	Garage,
	Result,
	Levels,
	More,
	Settings,
	Currency,
	Pause,
	InGame,
	Legal,
	Credits,
	Customize,
	Achievements,
	OfferAds,
	OfferPackIndependent,
	OfferPackIAP,
	Rate
}
