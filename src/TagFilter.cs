using UnityEngine;



/// <summary>
/// Tag filters.
/// </summary>
public enum TagFilter
{
	/// <summary>
	/// The only value, 0, which is also the default.
	/// </summary>
	generation
}
