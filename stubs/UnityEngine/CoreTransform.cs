// Stand-in for the engine's Transform and RectTransform: the parent/child tree and the position, rotation and
// scale maths. Every object gets a RectTransform, so UI code finds one wherever it looks.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Transform pParent;
		internal List<Transform> lChildren = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return pParent; } set { SetParent(value, true); } }
		public Transform root { get { return pParent == null ? this : pParent.root; } }
		public int childCount { get { return lChildren.Count; } }
		public Transform GetChild(int index_) { return lChildren[index_]; }
		public IEnumerator GetEnumerator() { return lChildren.ToArray().GetEnumerator(); }
		/// <summary>
		/// A root object always reports index 0 here, and SetSiblingIndex leaves roots as they are,
		/// while the engine orders root objects within the scene.
		/// </summary>
		public int GetSiblingIndex() { return pParent == null ? 0 : pParent.lChildren.IndexOf(this); }
		public void SetSiblingIndex(int index_)
		{
			if (pParent == null) { return; }
			pParent.lChildren.Remove(this);
			pParent.lChildren.Insert(Mathf.Clamp(index_, 0, pParent.lChildren.Count), this);
		}
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public void SetAsFirstSibling() { SetSiblingIndex(0); }

		/// Child by name, or by a path of names "a/b".
		public Transform Find(string name_)
		{
			Transform t = this;
			foreach (string s in name_.Split('/'))
			{
				Transform f = null;
				foreach (Transform c in t.lChildren) { if (c.pGameObject.sName == s) { f = c; break; } }
				if (f == null) { return null; }
				t = f;
			}
			return t;
		}

		public void SetParent(Transform parent_) { SetParent(parent_, true); }
		public void SetParent(Transform parent_, bool world_position_stays_)
		{
			if (pParent == parent_) { return; }
			Vector3 p = position, s = lossyScale;
			Quaternion r = rotation;
			bool was = pGameObject.activeInHierarchy;
			if (pParent != null) { pParent.lChildren.Remove(this); }
			pParent = parent_;
			if (pParent != null) { pParent.lChildren.Add(this); }
			if (world_position_stays_)
			{
				position = p;
				rotation = r;
				Vector3 ps = pParent == null ? Vector3.one : pParent.lossyScale;
				localScale = new Vector3(div(s.x, ps.x), div(s.y, ps.y), div(s.z, ps.z));
			}
			if (was != pGameObject.activeInHierarchy) { EngineHost.onActiveChanged(pGameObject, !was); }
		}
		static float div(float a_, float b_) { return b_ == 0f ? 0f : a_ / b_; }

		public Vector3 position
		{
			get { return pParent == null ? localPosition : pParent.TransformPoint(localPosition); }
			set { localPosition = pParent == null ? value : pParent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return pParent == null ? localRotation : pParent.rotation * localRotation; }
			set { localRotation = pParent == null ? value : Quaternion.Inverse(pParent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return pParent == null ? localScale : Vector3.Scale(pParent.lossyScale, localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p_)
		{
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, p_);
			return pParent == null ? p : pParent.TransformPoint(p);
		}
		public Vector3 TransformPoint(float x_, float y_, float z_) { return TransformPoint(new Vector3(x_, y_, z_)); }
		public Vector3 InverseTransformPoint(Vector3 p_)
		{
			Vector3 p = Quaternion.Inverse(localRotation) * ((pParent == null ? p_ : pParent.InverseTransformPoint(p_)) - localPosition);
			return new Vector3(div(p.x, localScale.x), div(p.y, localScale.y), div(p.z, localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d_) { return rotation * d_; }
		public Vector3 InverseTransformDirection(Vector3 d_) { return Quaternion.Inverse(rotation) * d_; }

		public void LookAt(Vector3 target_, Vector3 up_) { rotation = Quaternion.LookRotation(target_ - position, up_); }
		public void LookAt(Vector3 target_) { LookAt(target_, Vector3.up); }
		public void LookAt(Transform target_) { LookAt(target_.position, Vector3.up); }
		public void Rotate(Vector3 euler_, Space space_ = Space.Self)
		{
			Quaternion q = Quaternion.Euler(euler_);
			if (space_ == Space.Self) { localRotation = localRotation * q; }
			else { rotation = q * rotation; }
		}
		public void Rotate(float x_, float y_, float z_, Space space_ = Space.Self) { Rotate(new Vector3(x_, y_, z_), space_); }
		public void Rotate(Vector3 axis_, float angle_, Space space_ = Space.Self)
		{
			if (space_ == Space.Self) { localRotation = localRotation * Quaternion.AngleAxis(angle_, axis_); }
			else { rotation = Quaternion.AngleAxis(angle_, axis_) * rotation; }
		}
		public void Translate(Vector3 d_, Space space_ = Space.Self) { position = position + (space_ == Space.Self ? TransformDirection(d_) : d_); }
		public void Translate(float x_, float y_, float z_, Space space_ = Space.Self) { Translate(new Vector3(x_, y_, z_), space_); }
	}

	/// No layout is run: the anchored position is the local x and y, and the rect is the size around the pivot.
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// The anchors are stored but nothing here reads them, so stretched anchors do not widen
		/// rect. In the engine, the rect size adds the parent's size times anchorMax minus
		/// anchorMin to sizeDelta.
		/// </summary>
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
	}
}
