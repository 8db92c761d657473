// Stand-in for the engine's object model: Object (null after Destroy, Instantiate), GameObject, Component,
// Behaviour, MonoBehaviour, and the attributes the scripts put on fields and classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// A destroyed Object compares equal to null and converts to false, GameObjects keep their
	/// components in a list whose first entry is the transform, and creation, destruction,
	/// activation and messages go through EngineHost.
	/// </summary>
	public class Object
	{
		internal string sName = "";
		internal bool bDestroyed;
		public virtual string name { get { return sName; } set { sName = value; } }

		static bool isNull(Object o_) { return (object)o_ == null || o_.bDestroyed; }
		public static bool operator ==(Object a_, Object b_)
		{
			if ((object)a_ == (object)b_) { return true; }
			if ((object)a_ == null) { return isNull(b_); }
			if ((object)b_ == null) { return isNull(a_); }
			return false;
		}
		public static bool operator !=(Object a_, Object b_) { return !(a_ == b_); }
		public static implicit operator bool(Object o_) { return !isNull(o_); }
		public override bool Equals(object o_) { return base.Equals(o_); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public int GetInstanceID() { return base.GetHashCode(); }

		/// Takes effect at the end of the current frame (at once between frames).
		public static void Destroy(Object o_) { EngineHost.destroy(o_, false); }
		/// <summary>
		/// The delay is ignored, so the object goes as with Destroy(o_), while Unity waits delay_
		/// seconds.
		/// </summary>
		public static void Destroy(Object o_, float delay_) { EngineHost.destroy(o_, false); }
		public static void DestroyImmediate(Object o_) { EngineHost.destroy(o_, true); }
		public static Object Instantiate(Object o_) { return EngineHost.instantiate(o_); }
		public static Object Instantiate(Object o_, Vector3 position_, Quaternion rotation_)
		{
			Object o = EngineHost.instantiate(o_);
			Transform t = o is GameObject ? ((GameObject)o).transform : (o is Component ? ((Component)o).transform : null);
			if (t != null) { t.position = position_; t.rotation = rotation_; }
			return o;
		}
		public static T Instantiate<T>(T o_) where T : Object { return (T)EngineHost.instantiate(o_); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> lComponents = new List<Component>();
		internal bool bActive = true;
		internal bool bPrefab;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name_)
		{
			sName = name_;
			// Unity gives a new GameObject a plain Transform, not a RectTransform.
			RectTransform t = new RectTransform();
			t.pGameObject = this;
			lComponents.Add(t);
			EngineHost.lObjects.Add(this);
		}
		public GameObject(string name_, params Type[] components_) : this(name_)
		{
			foreach (Type t in components_) { AddComponent(t); }
		}

		public Transform transform { get { return (Transform)lComponents[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return bActive; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.pParent) { if (!t.pGameObject.bActive) { return false; } }
				return true;
			}
		}
		public void SetActive(bool active_)
		{
			if (bActive == active_) { return; }
			bool was = activeInHierarchy;
			bActive = active_;
			if (was != activeInHierarchy) { EngineHost.onActiveChanged(this, !was); }
		}
		/// <summary>
		/// Unity reports an error for an undefined tag; here any string is just compared.
		/// </summary>
		public bool CompareTag(string tag_) { return tag == tag_; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type_)
		{
			foreach (RequireComponent r in type_.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(r.m_Type0) == null) { AddComponent(r.m_Type0); }
			}
			Component c = (Component)Activator.CreateInstance(type_, true);
			EngineHost.attach(this, c);
			return c;
		}

		public Component GetComponent(Type type_)
		{
			foreach (Component c in lComponents) { if (!c.bDestroyed && type_.IsInstanceOfType(c)) { return c; } }
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>()
		{
			List<T> l = new List<T>();
			foreach (Component c in lComponents) { if (!c.bDestroyed && c is T) { l.Add((T)(object)c); } }
			return l.ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool include_inactive_)
		{
			List<T> l = new List<T>();
			collect(l, include_inactive_);
			return l.ToArray();
		}
		void collect<T>(List<T> l_, bool include_inactive_)
		{
			if (!include_inactive_ && !activeInHierarchy) { return; }
			l_.AddRange(GetComponents<T>());
			foreach (Transform t in transform.lChildren) { t.pGameObject.collect(l_, include_inactive_); }
		}
		public T GetComponentInChildren<T>()
		{
			T[] a = GetComponentsInChildren<T>(false);
			return a.Length > 0 ? a[0] : default(T);
		}
		public T GetComponentInParent<T>()
		{
			// Inactive objects are searched too, while Unity's GetComponentInParent skips them by
			// default.
			for (Transform t = transform; t != null; t = t.pParent)
			{
				T c = t.pGameObject.GetComponent<T>();
				if (c != null) { return c; }
			}
			return default(T);
		}

		/// Calls the named method (public or not; no argument or one) on every script of the object.
		public void SendMessage(string method_, object arg_ = null, SendMessageOptions options_ = SendMessageOptions.RequireReceiver)
		{
			bool found = false;
			// Unity sends nothing to an inactive GameObject; this stub calls the scripts
			// regardless.
			foreach (Component c in lComponents.ToArray())
			{
				if (c is MonoBehaviour && !c.bDestroyed) { found |= EngineHost.call((MonoBehaviour)c, method_, arg_, true); }
			}
			if (!found && options_ == SendMessageOptions.RequireReceiver) { Debug.LogError("SendMessage " + method_ + " has no receiver on " + name); }
		}
		public void SendMessage(string method_, SendMessageOptions options_) { SendMessage(method_, null, options_); }

		/// First active object of that name.
		public static GameObject Find(string name_)
		{
			// Matches whole names only; Unity's Find also reads a name containing '/' as a
			// hierarchy path.
			foreach (GameObject g in EngineHost.lObjects) { if (!g.bDestroyed && g.sName == name_ && !g.bPrefab && g.activeInHierarchy) { return g; } }
			return null;
		}
		public static GameObject CreatePrimitive(PrimitiveType type_)
		{
			// Unity's primitives also get a collider and a mesh.
			GameObject g = new GameObject(type_.ToString());
			g.AddComponent<MeshFilter>();
			g.AddComponent<MeshRenderer>();
			return g;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		internal GameObject pGameObject;
		public GameObject gameObject { get { return pGameObject; } }
		public Transform transform { get { return pGameObject.transform; } }
		public override string name { get { return pGameObject.name; } set { pGameObject.name = value; } }
		public string tag { get { return pGameObject.tag; } set { pGameObject.tag = value; } }
		public bool CompareTag(string tag_) { return pGameObject.tag == tag_; }
		public Component GetComponent(Type type_) { return pGameObject.GetComponent(type_); }
		public T GetComponent<T>() { return pGameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return pGameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return pGameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return pGameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool include_inactive_) { return pGameObject.GetComponentsInChildren<T>(include_inactive_); }
		public T GetComponentInParent<T>() { return pGameObject.GetComponentInParent<T>(); }
		public void SendMessage(string method_, object arg_ = null, SendMessageOptions options_ = SendMessageOptions.RequireReceiver) { pGameObject.SendMessage(method_, arg_, options_); }

		public Rigidbody rigidbody { get { return pGameObject.rigidbody; } }
		public Renderer renderer { get { return pGameObject.renderer; } }
		public Collider collider { get { return pGameObject.collider; } }
		public Camera camera { get { return pGameObject.camera; } }
		public Light light { get { return pGameObject.light; } }
		public ParticleSystem particleSystem { get { return pGameObject.particleSystem; } }
	}

	public class Behaviour : Component
	{
		internal bool bEnabled = true;
		public bool enabled
		{
			get { return bEnabled; }
			set
			{
				if (bEnabled == value) { return; }
				bEnabled = value;
				MonoBehaviour m = this as MonoBehaviour;
				if (m != null && m.bAwoken && pGameObject.activeInHierarchy && !pGameObject.bPrefab) { EngineHost.call(m, value ? "OnEnable" : "OnDisable", null, false); }
			}
		}
		public bool isActiveAndEnabled { get { return bEnabled && pGameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool bAwoken, bStarted;
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string s_) { } }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string s_) { } }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min_, float max_) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type t_) { m_Type0 = t_; } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
}
