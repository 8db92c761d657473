using UnityEngine;
using System.IO;

/// <summary>
/// The level's look, read from its properties file: materials, the props of each layer, and the
/// shape of the terrain strips beside the road that WorldPiece builds. Arrays indexed by side are
/// [0] right, [1] left.
/// </summary>
public class WorldProperties
{
	public static Material pMaterialTrack;
	public static Material pMaterialSide;
	public static Material pMaterialSkybox;
	public static GameObject[,] pLayerPrefabs;
	public static int[] nPropsPoolsSize;

	public static int[] nSideStrips;
	public static int[] nSideStripsZero; // strips next to the road that stay flat
	public static float[] fSideSkewStep; // width of a strip
	public static float[] fSideCurveCamberAmp;
	public static float[] fSideCurveCamberFactor;
	public static float[] fSideCurveElevationStep;
	public static float[] fSideTillingFactorX;
	public static float[] fSideTillingFactorY;
	public static AnimationCurve[] mSideCurveCamber;
	public static AnimationCurve[] mSideCurveElevation;
	public static float fTrackTillingFactorX;
	public static float fTrackTillingFactorY;

	// The last strips drop by fFixSideBottomLastY, the cliff below the terrain :
	public static bool bFixSideBottomEnabled;
	public static float fFixSideBottomLastAmp;
	public static float fFixSideBottomLastY;
	public static int nFixSideBottomLastIndexOffset1, nFixSideBottomLastIndexOffset2, nFixSideBottomLastIndexOffset3, nFixSideBottomLastIndexOffset4, nFixSideBottomLastIndexOffset5;
	public static float fFixSideBottomLastV1, fFixSideBottomLastV2, fFixSideBottomLastV3, fFixSideBottomLastV4, fFixSideBottomLastV5;

	public static void initialize()
	{
		pLayerPrefabs = new GameObject[Defines.nPropsLayers, Defines.nPropsPerLayer];
		nPropsPoolsSize = new int[Defines.nPropsLayers];
		nSideStrips = new int[2];
		nSideStripsZero = new int[2];
		fSideSkewStep = new float[2];
		fSideCurveCamberAmp = new float[2];
		fSideCurveCamberFactor = new float[2];
		fSideCurveElevationStep = new float[2];
		fSideTillingFactorX = new float[2];
		fSideTillingFactorY = new float[2];
		mSideCurveCamber = new AnimationCurve[2];
		mSideCurveElevation = new AnimationCurve[2];
	}

	/// <summary>
	/// Reads the properties file (little endian, strings as BinaryWriter writes them): the track,
	/// side and skybox material names; the prop prefab names, layer by layer (Defines.sPathProps);
	/// the pool size of each layer; per side: int strips, int flat strips, floats skew step, camber
	/// amplitude, camber factor, elevation step, tiling X and Y, then the camber and the elevation
	/// curves (int keys, then time and value of each); floats track tiling X and Y; bool bottom fix,
	/// floats its skew amplitude and drop, then 5 times int strip offset and float V.
	/// </summary>
	public static void loadLevel(BinaryReader br_)
	{
		pMaterialTrack = Resources.Load<Material>(Defines.sPathMaterialsTrack + br_.ReadString());
		pMaterialSide = Resources.Load<Material>(Defines.sPathMaterialsSide + br_.ReadString());
		pMaterialSkybox = Resources.Load<Material>(Defines.sPathMaterialsSkybox + br_.ReadString());
		int i, j;
		for (i = 0; i < Defines.nPropsLayers; i++)
		{
			for (j = 0; j < Defines.nPropsPerLayer; j++)
			{
				pLayerPrefabs[i, j] = Resources.Load<GameObject>(Defines.sPathProps + br_.ReadString());
			}
		}
		for (i = 0; i < Defines.nPropsLayers; i++)
		{
			nPropsPoolsSize[i] = br_.ReadInt32();
		}
		for (i = 0; i < 2; i++)
		{
			nSideStrips[i] = br_.ReadInt32();
			nSideStripsZero[i] = br_.ReadInt32();
			fSideSkewStep[i] = br_.ReadSingle();
			fSideCurveCamberAmp[i] = br_.ReadSingle();
			fSideCurveCamberFactor[i] = br_.ReadSingle();
			fSideCurveElevationStep[i] = br_.ReadSingle();
			fSideTillingFactorX[i] = br_.ReadSingle();
			fSideTillingFactorY[i] = br_.ReadSingle();
			mSideCurveCamber[i] = readCurve(br_);
			mSideCurveElevation[i] = readCurve(br_);
		}
		fTrackTillingFactorX = br_.ReadSingle();
		fTrackTillingFactorY = br_.ReadSingle();
		bFixSideBottomEnabled = br_.ReadBoolean();
		fFixSideBottomLastAmp = br_.ReadSingle();
		fFixSideBottomLastY = br_.ReadSingle();
		nFixSideBottomLastIndexOffset1 = br_.ReadInt32();
		fFixSideBottomLastV1 = br_.ReadSingle();
		nFixSideBottomLastIndexOffset2 = br_.ReadInt32();
		fFixSideBottomLastV2 = br_.ReadSingle();
		nFixSideBottomLastIndexOffset3 = br_.ReadInt32();
		fFixSideBottomLastV3 = br_.ReadSingle();
		nFixSideBottomLastIndexOffset4 = br_.ReadInt32();
		fFixSideBottomLastV4 = br_.ReadSingle();
		nFixSideBottomLastIndexOffset5 = br_.ReadInt32();
		fFixSideBottomLastV5 = br_.ReadSingle();
	}

	static AnimationCurve readCurve(BinaryReader br_)
	{
		Keyframe[] keys = new Keyframe[br_.ReadInt32()];
		for (int i = 0; i < keys.Length; i++)
		{
			keys[i] = new Keyframe(br_.ReadSingle(), br_.ReadSingle());
		}
		return new AnimationCurve(keys);
	}
}
