using System.Globalization;
using UnityEngine;

/// <summary>
/// Game helpers: UI children from prefabs, mesh normals and distance texts (distances are in
/// meters).
/// </summary>
public class Util
{
	/// <summary>
	/// Instantiates prefab_ as the last child of parent_, keeping the prefab's local layout.
	/// </summary>
	public static GameObject attachChild(RectTransform parent_, GameObject prefab_)
	{
		GameObject o = (GameObject)Object.Instantiate(prefab_);
		o.transform.SetParent(parent_, false);
		return o;
	}

	/// <summary>
	/// Smooth normals: each vertex gets the normalized sum of its triangles' area-weighted normals,
	/// pointing the other way when invert_.
	/// </summary>
	public static void calculateVertexNormals(Mesh mesh_, bool invert_)
	{
		Vector3[] v = mesh_.vertices;
		int[] t = mesh_.triangles;
		Vector3[] n = new Vector3[v.Length];

		for (int i = 0; i + 2 < t.Length; i += 3)
		{
			Vector3 f = Vector3.Cross(v[t[i + 1]] - v[t[i]], v[t[i + 2]] - v[t[i]]);
			n[t[i]] += f;
			n[t[i + 1]] += f;
			n[t[i + 2]] += f;
		}

		for (int i = 0; i < n.Length; i++)
		{
			n[i] = (invert_ ? -n[i] : n[i]).normalized;
		}

		mesh_.normals = n;
	}

	/// <summary>
	/// 12345.6 gives "12,345 m".
	/// </summary>
	public static string getDistanceFormatted(float distance_)
	{
		return KitUtil.getNumberFormatted((int)distance_) + " m";
	}

	/// <summary>
	/// 3000 gives "3 km" and 12500 "12.5 km"; decimals_ always shows one decimal ("3.0 km").
	/// </summary>
	public static string getDistanceFormattedKM(float distance_, bool decimals_)
	{
		return (distance_ / 1000f).ToString(decimals_ ? "0.0" : "0.#", CultureInfo.InvariantCulture) + " km";
	}
}
