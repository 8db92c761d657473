using UnityEngine;

/// <summary>
/// On a prefab that an ObjectPool copies. PooledObject turns the renderers of pFilter and the
/// projector (a blob shadow) on and off, and calls onDisable when the pool takes the copy back.
/// </summary>
public class PropObject : MonoBehaviour
{
	public MeshFilter[] pFilter;
	public Projector pProjector;

	public virtual void onDisable()
	{
	}
}
