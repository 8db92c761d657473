using UnityEngine;



/// <summary>
/// Lamp colors.
/// </summary>
public enum Lamps
{
	/// <summary>
	/// Values run 0 to 4 in declaration order. Red is the default.
	/// </summary>
	Red,
	Yellow,
	Green,
	Cyan,
	White
}
