/*
 * Spins its object two degrees around the Y axis every physics step.
 */
using UnityEngine;

public class PowerupTime : MonoBehaviour
{
	public void FixedUpdate()
	{
		transform.Rotate( 0, 2, 0 );
	}
}
