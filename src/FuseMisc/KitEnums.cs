using FuseMisc;



/// <summary>
/// Fuse misc enum declarations.
/// </summary>
namespace FuseMisc
{
	/// <summary>
	///  Bundles an error together with a more verbose description
	///  of the error. These are used throughout all of the Gateway APIs.
	/// </summary>
	public enum FuseError
	{
		/// <summary>
		///  Unused value.
		/// </summary>
		NONE,

		/// <summary>
		///  Occurs when you attempt to use a module that requires you to login
		///  but you are not logged in using a valid account.
		/// </summary>
		NOT_CONNECTED,

		/// <summary>
		///  This is self explanatory, the request failed.
		/// </summary>
		REQUEST_FAILED,

		/// <summary>
		///  Signifies an error occured on the server. This would be
		///  the result of a module not working correctly, or a typo
		///  in a module's code.
		/// </summary>
		SERVER_ERROR,

		/// <summary>
		///  This means the server sent back unintelligible data
		///  that the SDK could not read correctly.
		/// </summary>
		BAD_DATA,

		/// <summary>
		///  There was a probelm with the session ID being passed to the server.
		///  This could be because the session ID has expired (usually happens
		///  after two days of no activity) or because Fuse saw that you were
		///  logged in from two different locations.
		/// </summary>
		SESSION_FAILURE,

		/// <summary>
		///  Returned by the Gateway Server if a parameter you supplied is not
		///  of acceptable format. This usually means you have messed up the format
		///  of a hash.
		/// </summary>
		INVALID_REQUEST,

		/// <summary>
		///  No string exists for this error code. If you see this value, it means
		///  you are using a new SDK with an old SDK that does not include the latest
		///  errors.
		/// </summary>
		UNDEFINED
	}

	/// <summary>
	/// NONE is 0, so an unset account type reads as NONE.
	/// </summary>
	public enum AccountType
	{
		NONE,
		GAMECENTER,
		FACEBOOK,
		TWITTER,
		OPENFEINT,
		USER,
		EMAIL,
		DEVICE_ID,
		GOOGLE_PLAY
	}

	/// <summary>
	/// UNKNOWN is 0 and so the default value of an unset field.
	/// </summary>
	public enum Gender
	{
		/// <summary>
		/// Gender has not been selected.
		/// </summary>
		UNKNOWN,
		/// <summary>
		/// Select the male gender.
		/// </summary>
		MALE,
		/// <summary>
		/// Select the female gender.
		/// </summary>
		FEMALE,
		/// <summary>
		/// Specify an undecided gender.
		/// </summary>
		UNDECIDED,
		/// <summary>
		/// Refuse to share gender information.
		/// </summary>
		WITHHELD
	}

	/// <summary>
	/// PURCHASED is set to 0, so an unset state reads as PURCHASED.
	/// </summary>
	public enum IAPState
	{
		/// <summary>
		/// Item is now available to the user.
		/// </summary>
		PURCHASED = 0,
		/// <summary>
		/// The user cancelled before the purchase was completed.
		/// </summary>
		CANCELED,
		/// <summary>
		/// The user was refunded for this purchase.
		/// </summary>
		REFUNDED
	}

}

namespace MATSDK
{
	/// <summary>
	/// BOTTOM_CENTER is 0 and so the default position.
	/// </summary>
	public enum MATBannerPosition
	{
		BOTTOM_CENTER,
		TOP_CENTER
	}

	/// <summary>
	/// UNKNOWN, MALE and FEMALE have the same numbers, 0 to 2, as in Gender.
	/// </summary>
	public enum MATAdGender {
		UNKNOWN=0,
		MALE,
		FEMALE
	};
}
