using UnityEngine;

/// <summary>
/// The minimap's copy of one WorldPiece: it shows the piece's road mesh (null hides it). The
/// prefab needs a MeshFilter and a MeshRenderer beside this.
/// </summary>
public class MinimapPiece : MonoBehaviour
{
	public void setMesh(Mesh mesh_)
	{
		GetComponent<MeshFilter>().sharedMesh = mesh_;
	}
}
