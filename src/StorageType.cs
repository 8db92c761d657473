using UnityEngine;



/// <summary>
/// Kinds of stored level data.
/// </summary>
public enum StorageType
{
	/// <summary>
	/// LevelProperties is 0 and so the default value.
	/// </summary>
	LevelProperties,
	LevelTrack
}
