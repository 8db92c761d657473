// Stands in for the engine's rendering, sound and particle objects (sprites, textures, materials,
// meshes, renderers, cameras, lights, particle systems, projectors, audio clips and sources, render
// settings): they hold what the game sets on them and draw, play or emit nothing.
namespace UnityEngine
{
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public class Sprite : Object
	{
		public Rect rect;
	}

	public class Texture : Object
	{
	}

	public class AudioClip : Object
	{
	}

	/// Holds its clip, volume and loop, and whether it was told to play.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class PhysicMaterial : Object
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;

		public Material() { }
		public Material(Material source_) { name = source_.name; color = source_.color; }
		public void SetFloat(string name_, float value_) { }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material pMaterial;
		bool bOwnMaterial;

		public Material sharedMaterial
		{
			get { return pMaterial; }
			set { pMaterial = value; bOwnMaterial = false; }
		}

		/// Like the engine: the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!bOwnMaterial && pMaterial != null)
				{
					pMaterial = new Material(pMaterial);
					bOwnMaterial = true;
				}
				return pMaterial;
			}
			set { pMaterial = value; bOwnMaterial = true; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float farClipPlane = 1000f;

		/// Viewport (0..1, 0..1, distance) to world, for a perspective camera filling the screen.
		public Vector3 ViewportToWorldPoint(Vector3 p_)
		{
			float h = 2f * p_.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float w = h * Screen.width / Screen.height;
			return transform.position + transform.rotation * new Vector3((p_.x - 0.5f) * w, (p_.y - 0.5f) * h, p_.z);
		}
	}

	public class Light : Behaviour
	{
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
		public void Stop() { }
		public void Clear() { }
	}

	public class Projector : Behaviour
	{
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}
}
