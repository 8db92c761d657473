/*
 * Declares a two-level quality setting where Mobile is 0 and Standard is 1.
 */
using UnityEngine;

#pragma warning disable 0219

namespace AmplifyColor
{
	public enum Quality
	{
		Mobile,
		Standard
	}
}
