using UnityEngine;

/// <summary>
/// The road map of the race: one MinimapPiece (Defines.prefabMinimapPiece under
/// Defines.instancesMinimapPieces, lifted by UIDefines.mMinimapOffset) per WorldPiece, with the
/// same index. The HUD shows it when the profile's minimap setting is on.
/// </summary>
public class Minimap : MonoBehaviour
{
	public static Minimap pThis;

	MinimapPiece[] mPieces;

	void Awake()
	{
		pThis = this;
	}

	public void initialize()
	{
		mPieces = new MinimapPiece[GraphicsSettings.nWorldPieces];
		for (int i = 0; i < mPieces.Length; i++)
		{
			GameObject obj = Object.Instantiate(Defines.pThis.prefabMinimapPiece) as GameObject;
			obj.transform.parent = Defines.pThis.instancesMinimapPieces.transform;
			obj.transform.localPosition = UIDefines.mMinimapOffset;
			mPieces[i] = obj.GetComponent<MinimapPiece>();
		}
		show(false);
	}

	public void show(bool show_)
	{
		show_ = show_ && !DebugInfo.bUINoMinimap;
		gameObject.SetActive(show_);
		Defines.pThis.instancesMinimapPieces.SetActive(show_);
	}

	public MinimapPiece getPiece(int index_)
	{
		return mPieces[index_];
	}
}
