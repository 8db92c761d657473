using UnityEngine;



/// <summary>
/// Defines the type of a track handle object, which is used when editing a track.
/// </summary>
public enum TrackHandleType
{
	/// <summary>
	/// None is -1, so the default value 0 is WorldTrackBezierPosition, not None.
	/// </summary>
	None = -1,
	WorldTrackBezierPosition,
	WorldTrackBezierControl
}
