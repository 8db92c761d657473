/*
 * Builds the geometry for one piece of a track, covering an inclusive range of discretized path
 * points: a mesh for each of the two sides, a strip mesh for the track surface, and a collision
 * mesh stitched from the side vertices. create drives the work. It builds both sides first,
 * because their vertex arrays and the track's vertex count feed the collider. The ref
 * texture-coordinate and elevation-curve arguments are read and written back so the next piece can
 * continue where this one stopped. reset must run before create, since it allocates
 * fMaxSideElevation, which createSide writes into.
 */
using UnityEngine;
using System;

public class WorldPiece : MonoBehaviour {
	// Components references :
	public MeshFilter[]            pFilterSide;
	public MeshFilter              pFilterTrack;
	public MeshRenderer[]          pRendererSide;
	public MeshRenderer            pRendererTrack;
	public MeshCollider            pCollider;

	public ObjectPool[,]           mPoolsLayers; // [<layer index>, <prefab index>]

	public int                     nDiscIndexStart; // index of the first discrete point of this piece
	/// <summary>
	/// Index of the last discrete point of this piece, inclusive, so a piece spans nDiscIndexEnd -
	/// nDiscIndexStart + 1 points.
	/// </summary>
	public int                     nDiscIndexEnd;
	/// <summary>
	/// One entry per side (0 and 1), taken only from the two end columns of strip row n_strips_ - 1
	/// in createSide.
	/// </summary>
	public float[]                 fMaxSideElevation;
	/// <summary>
	/// Highest y among the path_right_ points of the track; path_left_ points are not checked.
	/// </summary>
	public float                   fMaxTrackElevation;
	public int                     nFixCameraHigh;
	// Color of track sides :
	private static Color           mColorTrackSides = new Color(1,1,1,0);

	/// <summary>
	/// Returns the offset added to a side vertex in strip row index_strip_, where curve_x1_ is the
	/// vertex's position along the elevation curve.
	/// </summary>
	Vector3 createSideAfterCurve(int side_index_, int index_strip_, float curve_x1_) {
		Vector3  v = Vector3.zero;

		// Check wether is within zero block :
		if (index_strip_ < WorldProperties.nSideStripsZero[side_index_]) { // If index strip within "zero" block
			// Rows 0 and 1 stay exactly on the skewed path, and the remaining zero-block rows only
			// get a small random vertical jitter.
			if (index_strip_ < 2) {
				return Vector3.zero;
			}

			return new Vector3(0, KitRand.randFloat(-0.05f, 0.1f), 0);
		}

		// Create camber position :
		float  x = WorldProperties.fSideCurveCamberFactor[side_index_] * index_strip_;
		// Keeps only the fractional part, e.g. a factor of 0.3 at strip 5 gives 1.5, so the camber
		// curve is evaluated at 0.5 and repeats every few strips.
		x -= (int)x; // In [0..1]
		
		// Add elevation from curve :
		v.y = 
			WorldProperties.mSideCurveElevation[side_index_].Evaluate(curve_x1_)
				* WorldProperties.fSideCurveCamberAmp[side_index_] * WorldProperties.mSideCurveCamber[side_index_].Evaluate(x);

		// Fix bottom last :
		if (WorldProperties.bFixSideBottomEnabled && index_strip_ > WorldProperties.nSideStrips[side_index_] - 1) {
			// index_strip_ only exceeds nSideStrips - 1 on the final row when createSide is given
			// n_strips_ = nSideStrips, as create does.
			v.y += WorldProperties.fFixSideBottomLastY;
		}
		
		return v;
	}
	
	// Creates side mesh
	void createSide(int index_start_, int index_end_, 
	                out Vector3[] vertices_, int side_index_, 
	                BezierDiscretization disc_, int n_strips_, 
	                float tiling_x_, float tiling_y_, 
	                bool flip_,
	                float skew_step_, 
	                float skew_step_zero_,
	                ref float side_tex_coord_,
	                ref float side_elevation_curve_x_intial_) {
		// Vertices form a grid of n_strips_ + 1 rows by select_n columns in row-major order, so
		// vertex (row i, column j) sits at select_n * i + j; createCollider relies on this layout.
		int          i, j, select_n, total_v, total_vert, l, l1, ind,
		             index1, index2, index3, index4,
		             count = 0;
		// Working copy of the selected points; it is skewed again after every row, so each row is
		// offset further out from the previous one.
		BezierDiscretization skew_disc = new BezierDiscretization();
		float        curve_x = 0;
		
		if (disc_ == null || disc_.isNull() || disc_.numPoints() == 0) {
			pFilterSide[side_index_].sharedMesh = null;
			vertices_ = null;
			return;
		}
		
		select_n = index_end_ - index_start_ + 1;
		// Number of quads, each of which becomes two triangles (six indices).
		total_v = n_strips_ * (select_n - 1);
		total_vert = (n_strips_ + 1) * select_n;
		
		// Create points : Skew distributions :
		vertices_ = new Vector3[total_vert];
		Color[]    colors = new Color[total_vert];
		int[]      tri = new int[6 * total_v];
		Vector2[]  uvs = new Vector2[total_vert];
		
		skew_disc.copyFrom(disc_, index_start_, index_end_);
		
		count = 0;
		
		// Direction estimates at both ends of the range, taken from the neighbours one point
		// before and after; skewPointsXZ receives them on each call.
		Vector3 left_diff = disc_.get(index_start_+1) - disc_.get(index_start_-1),
		        right_diff = disc_.get(index_end_+1) - disc_.get(index_end_-1);
		// Only this row, one above the last, updates fMaxSideElevation.
		int    highest_disc = n_strips_ - 1;

		fMaxSideElevation[side_index_] = Single.MinValue;

		for (i = 0; i < n_strips_ + 1; i++) {		
			// Every row restarts at the same curve position, so the elevation curve varies along
			// the path but not across the rows.
			curve_x = side_elevation_curve_x_intial_;
			for (j = 0; j < select_n; j++) {
				vertices_[count] = skew_disc.get(j) + createSideAfterCurve(side_index_, i, curve_x);
				// Wraps once per step, e.g. 0.95 + 0.1 gives 1.05 and then 0.05.
				curve_x += WorldProperties.fSideCurveElevationStep[side_index_]; // Will wrap in [0..1]
				if (curve_x > 1) {
					curve_x--;
				}

				colors[count] = mColorTrackSides;
				++count;
			}

			if (i == highest_disc) {
				ind = count - 1;
				if (vertices_[ind].y > fMaxSideElevation[side_index_]) {
					fMaxSideElevation[side_index_] = vertices_[ind].y;
				}
				ind = count - select_n;
				if (vertices_[ind].y > fMaxSideElevation[side_index_]) {
					fMaxSideElevation[side_index_] = vertices_[ind].y;
				}
			}
			
			// skew_step_zero_ applies for rows below nSideStripsZero - 1; create passes the same
			// value for both.
			float  skew_step = skew_step_;
			if (i < WorldProperties.nSideStripsZero[side_index_] - 1) { // Use special for zero-block
				skew_step = skew_step_zero_;
			}
			// The move from row n_strips_ - 1 to the last row is scaled by fFixSideBottomLastAmp.
			if (WorldProperties.bFixSideBottomEnabled && i == n_strips_ - 1) {
				skew_disc.skewPointsXZ(skew_step * WorldProperties.fFixSideBottomLastAmp, left_diff, right_diff);
			} else {
				skew_disc.skewPointsXZ(skew_step, left_diff, right_diff);
			}
		}

		// Hands the caller the curve position one step back from where the loop stopped, to seed
		// the next piece's rows.
		side_elevation_curve_x_intial_ = curve_x - WorldProperties.fSideCurveElevationStep[side_index_];
				
		// Texture coordinate for V texture,
		// this coordinate grows with respect to 3d length :
		float     ymax;
		
		total_vert = count;
		// V runs down each column: it starts at 1 on row 0 and drops by the 3D distance between
		// rows times the Y tiling factor.
		for (j = 0; j < select_n; j++) {
			ymax = 0;
			for (i = 0; i < n_strips_ + 1; i++) {
				l = select_n * i + j;
				
				if (i > 0) {
					l1 = select_n * (i-1) + j;
					ymax += (vertices_[l] - vertices_[l1]).magnitude * WorldProperties.fSideTillingFactorY[side_index_];
				}
				
				uvs[l].y = 1 - ymax;

				// Fix bottom last :
				if (WorldProperties.bFixSideBottomEnabled) {
					// With the bottom fix on, up to five rows counted from the bottom get fixed V
					// values instead of the length-based ones.
					if (i == n_strips_ - WorldProperties.nFixSideBottomLastIndexOffset1) {
						uvs[l].y = WorldProperties.fFixSideBottomLastV1;
					}
					if (i == n_strips_ - WorldProperties.nFixSideBottomLastIndexOffset2) {
						uvs[l].y = WorldProperties.fFixSideBottomLastV2;
					}
					if (i == n_strips_ - WorldProperties.nFixSideBottomLastIndexOffset3) {
						uvs[l].y = WorldProperties.fFixSideBottomLastV3;
					}
					if (i == n_strips_ - WorldProperties.nFixSideBottomLastIndexOffset4) {
						uvs[l].y = WorldProperties.fFixSideBottomLastV4;
					}
					if (i == n_strips_ - WorldProperties.nFixSideBottomLastIndexOffset5) {
						uvs[l].y = WorldProperties.fFixSideBottomLastV5;
					}
				}
			}
		}
		
		// Texture coordinate for U texture,
		// this coordinate grows with respect to 3d length :
		for (j = 0; j < select_n; j++) {
			// U grows with the length of row 0 only, and every row in column j shares that U, so
			// the texture lines up across the rows.
			if (j > 0) {
				side_tex_coord_ += (vertices_[j] - vertices_[j-1]).magnitude * WorldProperties.fSideTillingFactorX[side_index_];
			}
			
			for (i = 0; i < n_strips_ + 1; i++) {
				// Dropping the whole part afterwards keeps the value small, and that fraction is
				// what the next piece starts from.
				uvs[select_n * i + j].x = side_tex_coord_;
			}
		}
		
		// Use modulo to avoid big values :
		side_tex_coord_ -= (int)side_tex_coord_;
		
		// Create faces :
		count = 0;
		// Example with select_n = 4, i = 1, j = 2: the corners are 6, 7, 10 and 11.
		for (i = 0; i < n_strips_; i++) {		
			for (j = 0; j < select_n-1; j++) {
				index1 = select_n * i + j;
				index2 = index1 + 1;
				index3 = index1 + select_n;
				index4 = index3 + 1;
				// Reverses winding so the mirrored side (flip_ true, side 1 in create) faces the
				// same way as side 0.
				if (flip_) {
					tri[count++] = index2;
					tri[count++] = index1;
					tri[count++] = index3;
					tri[count++] = index2;
					tri[count++] = index3;
					tri[count++] = index4;
				} else {
				
					tri[count++] = index1;
					tri[count++] = index2;
					tri[count++] = index3;
					tri[count++] = index3;
					tri[count++] = index2;
					tri[count++] = index4;
				}
			}
		}
		
		// Create the mesh :
		Mesh mesh = new Mesh();
		mesh.vertices = vertices_;
		mesh.colors = colors;
		mesh.uv = uvs;
		mesh.triangles = tri;
		Util.calculateVertexNormals(mesh, false);
		
		// A new Mesh is built on every call and replaces the filter's shared mesh.
		pFilterSide[side_index_].sharedMesh = mesh;
	}

	/// <summary>
	/// Interleaves the two paths, with even vertices taken from path_right_ and odd ones from
	/// path_left_, one pair per point. Returns the vertex count 2 * select_n, or 0 when no track is
	/// built.
	/// </summary>
	int createTrack(int index_start_, int index_end_, BezierDiscretization path_right_, BezierDiscretization path_left_, 
	                ref float track_tex_coord_, int piece_index_) {
		int          total_vert = 0, i, j, n, select_n, size;		

		// Clears both the track mesh and the minimap piece; the 0 return then makes createCollider
		// clear the collider too.
		if (path_left_ == null || path_left_.isNull()) {
			pFilterTrack.sharedMesh = null;
			Minimap.pThis.getPiece(piece_index_).setMesh(null);
			return 0;
		}
		
		// On a length mismatch it logs and returns 0 but leaves the current track mesh in place.
		if (path_left_.numPoints() != path_right_.numPoints()) {
			KitDebugInfo.e("Number of discretized points not the same for 'left' and 'right' paths");
			return 0;
		}
		
		select_n = index_end_ - index_start_ + 1;
		n = select_n - 1;
		total_vert = 2 * select_n;		
		Vector3[]  pos = new Vector3[total_vert];
		Color[]    colors = new Color[total_vert];
		int[]      tri = new int[6*n];

		Vector2[]  uvs = new Vector2[total_vert];
		
		size = 0;
		fMaxTrackElevation = Single.MinValue;
		for (i = 0; i < select_n; i++) {
			pos[size] = path_right_.get(index_start_ + i);
			pos[size+1] = path_left_.get(index_start_ + i);

			colors[size] = mColorTrackSides;
			colors[size+1] = mColorTrackSides;

			if (pos[size].y > fMaxTrackElevation) {
				fMaxTrackElevation = pos[size].y;
			}

			size += 2;
		}
		
		// Build coordinates :
		float        tex = track_tex_coord_;
		size = 0;
		for (i = 0; i < select_n; i++) {
			if (i > 0) {
				// Length along the track is measured on the path_right_ edge, two vertices back
				// being the previous point on that edge.
				tex += (pos[size] - pos[size-2]).magnitude * WorldProperties.fTrackTillingFactorY;
			}
			
			uvs[size].x = tex;
			uvs[size+1].x = tex;
			uvs[size].y = 0;
			// V spans 0 on the right edge to the X tiling factor on the left, so the texture tiles
			// across the width by that amount.
			uvs[size+1].y = WorldProperties.fTrackTillingFactorX;
			size += 2;
		}
		tex -= (int)tex; // Prevent big values
		track_tex_coord_ = tex;
		
		// Create triangles : 
		size = 0;
		for (i = 0; i < n; i++) {
			j = i*2;
			// For segment i = 0 this gives triangles (2,0,1) and (3,2,1), joining point pair 0 to
			// pair 1.
			tri[size++] = 2+j;
			tri[size++] = 0+j;
			tri[size++] = 1+j;
			tri[size++] = 3+j;
			tri[size++] = 2+j;
			tri[size++] = 1+j;
		}
		
		// Build -> apply new mesh :
		Mesh mesh = new Mesh();
		mesh.vertices = pos;
		mesh.colors = colors;
		mesh.uv = uvs;
		mesh.triangles = tri;
		
		Util.calculateVertexNormals(mesh, false);
		
		pFilterTrack.sharedMesh = mesh;

		// The minimap piece receives the same Mesh instance as the track filter.
		Minimap.pThis.getPiece(piece_index_).setMesh(mesh);
		
		return total_vert;
	}
	
	/// <summary>
	/// Takes the first strips_sides_ + 1 rows of each side grid, left then right, and joins them
	/// into one collision mesh. strips_sides_ must not exceed the side strip count, or the reads
	/// run past the side arrays.
	/// </summary>
	void createCollider(ref Vector3[] left_, ref Vector3[] right_, int track_total_, int strips_sides_) {
		if (track_total_ == 0) {
			pCollider.sharedMesh = null;
			return;
		}

		int          i, j, k, k_max, index1, index2, index3, index4;
		// The track vertex count is two per point, so halving it gives the column count of the
		// side grids.
		int          select_n = track_total_ / 2;
		int          n = select_n - 1;
		int          total_strip_v = (2 * strips_sides_) + 1;

		Vector3[]    pos = new Vector3[(2 + 2 * strips_sides_) * select_n];
		// 2 * strips_sides_ side quad rows plus one bridging row, each with select_n - 1 quads of
		// six indices.
		int[]        tri = new int[6 * total_strip_v * (select_n-1)];
		
		k_max = (strips_sides_ + 1) * select_n;
		k = 0;
		for (i = 0; i < (strips_sides_ + 1) * select_n; i++) {
			pos[k++] = left_[i];
		}
		for (i = 0; i < (strips_sides_ + 1) * select_n; i++) {
			pos[k++] = right_[i];
		}

		// Create triangles :
		k = 0;
		// Left-side quads use the same winding as the unflipped side mesh.
		for (j = 0; j < strips_sides_; j++) {
			k_max = select_n * j;
			for (i = 0; i < n; i++) {
				index1 = k_max + i;
				index2 = index1 + 1;
				index3 = index1 + select_n;
				index4 = index3 + 1;
				
				tri[k++] = index1;
				tri[k++] = index2;
				tri[k++] = index3;
				tri[k++] = index3;
				tri[k++] = index2;
				tri[k++] = index4;
			}
		}

		// Right-side quads start after the left block and use the flipped winding of side 1.
		for (j = 0; j < strips_sides_; j++) {
			k_max = select_n * (strips_sides_ + 1) + select_n * j;
			for (i = 0; i < n; i++) {
				index1 = k_max + i;
				index2 = index1 + 1;
				index3 = index1 + select_n;
				index4 = index3 + 1;
				
				tri[k++] = index2;
				tri[k++] = index1;
				tri[k++] = index3;
				tri[k++] = index2;
				tri[k++] = index3;
				tri[k++] = index4;
			}
		}
		
		// Bridges row 0 of the left block to row 0 of the right block, covering the area between
		// the two sides.
		for (i = 0; i < n; i++) {
			index1 = i;
			index2 = index1 + 1;
			index3 = select_n * (strips_sides_+1) + i;
			index4 = index3 + 1;
			
			tri[k++] = index2;
			tri[k++] = index1;
			tri[k++] = index3;
			tri[k++] = index2;
			tri[k++] = index3;
			tri[k++] = index4;
		}

		Mesh mesh = new Mesh();
		mesh.vertices = pos;
		mesh.triangles = tri;
		
		pCollider.sharedMesh = mesh;
	}

	public void reset() {
		// One pool per layer and prefab slot; pool size and parent come from the layer, and the
		// prefab from the slot.
		mPoolsLayers = new ObjectPool[Defines.nPropsLayers, Defines.nPropsPerLayer];
		int      i, j;
		for (i = 0; i < Defines.nPropsLayers; ++i) {
			for (j = 0; j < Defines.nPropsPerLayer; ++j) {
				mPoolsLayers[i,j] = new ObjectPool(WorldProperties.nPropsPoolsSize[i], 
				                                   WorldProperties.pLayerPrefabs[i,j],
				                                   Defines.pThis.instancesLayers[i],
				                                   String.Empty);
			}
		}
		nDiscIndexStart = 0;
		nDiscIndexEnd = 0;
		nFixCameraHigh = -1;
		// Must exist before create runs, since createSide writes fMaxSideElevation[0] and [1].
		fMaxSideElevation = new float[2];
	}

	/// <summary>
	/// Returns false, leaving the stored indices unchanged, when there is no middle path or the
	/// range is empty; otherwise rebuilds all meshes and records the range.
	/// </summary>
	public bool create(int index_start_, int index_end_, 
	                   ref float side_tex_coord0_, ref float side_tex_coord1_,
	                   ref float side_elevation_curve_x_intial0_, ref float side_elevation_curve_x_intial1_,
	                   ref float track_tex_coord_, int piece_index_) {
		if (World.mMiddleDiscrete.isNull()) {
			return false;
		}

		Vector3[]      pos_left = null, pos_right = null;
		// A negative start is clamped to 0 before the range check, so only start >= end is
		// rejected.
		if (index_start_ < 0) {
			index_start_ = 0;
		}
		if (index_start_ >= index_end_) {
			KitDebugInfo.e("WorldPiece.create: index_start_=" + index_start_ + ", index_end_=" + index_end_);
			return false;
		}
		// Side 0 skews by the negative step and side 1, flipped, by the positive one, so the two
		// sides move in opposite directions.
		createSide(index_start_, index_end_, out pos_left, 0, World.mSideDiscrete[0], WorldProperties.nSideStrips[0], 1, 1, false, 
		           -WorldProperties.fSideSkewStep[0], -WorldProperties.fSideSkewStep[0],
		           ref side_tex_coord0_, ref side_elevation_curve_x_intial0_);
		createSide(index_start_, index_end_, out pos_right, 1, World.mSideDiscrete[1], WorldProperties.nSideStrips[1], 1, 1, true, 
		           WorldProperties.fSideSkewStep[1], WorldProperties.fSideSkewStep[1],
		           ref side_tex_coord1_, ref side_elevation_curve_x_intial1_);

		// path_right_ receives side 0's path and path_left_ receives side 1's path.
		int total_track_vert = createTrack(index_start_, index_end_, World.mSideDiscrete[0], World.mSideDiscrete[1], 
		                                   ref track_tex_coord_, piece_index_);

		// pos_left and pos_right are the side vertex arrays just built by createSide.
		createCollider(ref pos_left, ref pos_right, total_track_vert, Defines.nSideStripsCollisionMesh);
		
		nDiscIndexStart = index_start_;
		nDiscIndexEnd = index_end_;

		return true;
	}
	
	/// <summary>
	/// Both sides share one material.
	/// </summary>
	public void applyMaterials() {
		pRendererTrack.sharedMaterial = WorldProperties.pMaterialTrack;
		pRendererSide[0].sharedMaterial = WorldProperties.pMaterialSide;
		pRendererSide[1].sharedMaterial = WorldProperties.pMaterialSide;
	}
}
