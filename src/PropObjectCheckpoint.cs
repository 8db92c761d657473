using UnityEngine;

/// <summary>
/// The checkpoint gate. Its roof collider is on only while the car passes above the gate
/// (WorldSpecials.onCheckpoint), and off again when the pool takes the gate back.
/// </summary>
public class PropObjectCheckpoint : PropObject
{
	public Collider pRoofCollider;

	public void enableRoofCollider(bool enable_)
	{
		pRoofCollider.enabled = enable_;
	}

	public override void onDisable()
	{
		enableRoofCollider(false);
	}
}
