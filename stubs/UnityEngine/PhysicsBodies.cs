// Stands in for the engine's physics: rigidbodies and colliders (box, mesh, wheel) hold their
// values and nothing is simulated, except trigger overlaps: after each fixed step, a trigger collider
// whose bounds begin to overlap those of a collider with a rigidbody (on its object or a parent) sends
// OnTriggerEnter to the scripts of both sides, as the engine does.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static List<Collider> mColliders = new List<Collider>();
		static HashSet<KeyValuePair<Collider, Collider>> mOverlaps = new HashSet<KeyValuePair<Collider, Collider>>();
		static HashSet<int> mIgnoredLayers = new HashSet<int>();
		static readonly System.Action pStep = step;

		public static void IgnoreLayerCollision(int layer1_, int layer2_, bool ignore_)
		{
			if (ignore_) mIgnoredLayers.Add(pair(layer1_, layer2_)); else mIgnoredLayers.Remove(pair(layer1_, layer2_));
		}

		static int pair(int layer1_, int layer2_) { return Mathf.Min(layer1_, layer2_) * 32 + Mathf.Max(layer1_, layer2_); }

		internal static void add(Collider c_)
		{
			if (!EngineHost.onFixedStepEnd.Contains(pStep))
			{
				EngineHost.onFixedStepEnd.Add(pStep);
			}
			mColliders.Add(c_);
		}

		static bool live(Collider c_)
		{
			return c_.enabled && !c_.pGameObject.bPrefab && c_.pGameObject.activeInHierarchy;
		}

		static void step()
		{
			mColliders.RemoveAll(c => c == null);
			Collider[] all = mColliders.FindAll(c => c.pGameObject != null && live(c)).ToArray();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (Collider t in all)
			{
				if (!t.isTrigger) continue;
				foreach (Collider c in all)
				{
					Rigidbody r = c.attachedRigidbody;
					if (c.isTrigger || r == null || r == t.attachedRigidbody) continue;
					if (mIgnoredLayers.Contains(pair(t.gameObject.layer, c.gameObject.layer))) continue;
					if (!t.bounds.Intersects(c.bounds)) continue;
					KeyValuePair<Collider, Collider> p = new KeyValuePair<Collider, Collider>(t, c);
					now.Add(p);
					if (mOverlaps.Contains(p)) continue;
					t.gameObject.SendMessage("OnTriggerEnter", c, SendMessageOptions.DontRequireReceiver);
					r.gameObject.SendMessage("OnTriggerEnter", t, SendMessageOptions.DontRequireReceiver);
				}
			}
			mOverlaps = now;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Collider() { Physics.add(this); }

		/// The rigidbody on this object or the nearest parent.
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		/// World bounds, without rotation: a point at the object's position unless the shape says more.
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		protected static Vector3 abs(Vector3 v_) { return new Vector3(Mathf.Abs(v_.x), Mathf.Abs(v_.y), Mathf.Abs(v_.z)); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return new Bounds(transform.position, abs(Vector3.Scale(size, transform.lossyScale))); } }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public struct WheelHit
	{
		public Vector3 point;
	}

	/// No ground is simulated, so a wheel never reports a hit.
	public class WheelCollider : Collider
	{
		public float radius = 0.5f;
		public float suspensionDistance = 0.1f;

		public bool GetGroundHit(out WheelHit hit_)
		{
			hit_ = new WheelHit();
			return false;
		}
	}

	public class Rigidbody : Component
	{
		public void AddForceAtPosition(Vector3 force_, Vector3 position_) { }
	}
}
