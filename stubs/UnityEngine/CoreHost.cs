// Stand-in for the engine's player loop and scene loading (EngineHost, driven by the start or the tests), and for
// its messages to scripts (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy,
// OnApplicationPause, OnApplicationFocus, OnApplicationQuit), found by name as the engine does. Time is virtual: a
// frame is 0.02 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float fFrameTime = 0.02f;
		public static bool bQuit;
		public static float fTime;
		public static List<Action> onFixedStepEnd = new List<Action>();
		public static List<Action> onFrameEnd = new List<Action>();

		internal static List<GameObject> lObjects = new List<GameObject>();
		static List<MonoBehaviour> lBehaviours = new List<MonoBehaviour>();
		static List<Object> lDestroy = new List<Object>();
		static List<MonoBehaviour> lBuilt;		// scripts added while a scene builds (their Awake waits)
		static Dictionary<int, Action> mScenes = new Dictionary<int, Action>();
		internal static Dictionary<string, GameObject> mPrefabs = new Dictionary<string, GameObject>();
		internal static List<KeyValuePair<int, AsyncOperation>> lLoads = new List<KeyValuePair<int, AsyncOperation>>();
		internal static HashSet<KeyCode> mKeysNext = new HashSet<KeyCode>(), mKeys = new HashSet<KeyCode>();
		static Dictionary<string, MethodInfo> mMethods = new Dictionary<string, MethodInfo>();
		static double dTime, dFixedTime, dUnscaled, dFixedAcc;
		static bool bInFrame;
		internal static bool bInFixed;

		public static void registerScene(int index_, Action build_) { mScenes[index_] = build_; }

		/// The prefab leaves the scene: no messages, not found by name, kept by reset; Instantiate wakes the
		/// copies. So that its own scripts never wake, build and register it inside a scene builder, or build it
		/// with its root inactive and activate it after registering.
		public static void registerPrefab(string path_, GameObject prefab_)
		{
			mPrefabs[path_] = prefab_;
			markPrefab(prefab_);
		}
		static void markPrefab(GameObject g_)
		{
			g_.bPrefab = true;
			foreach (Transform t in g_.transform.lChildren) { markPrefab(t.pGameObject); }
		}

		/// Runs the scene's builder; its scripts are filled (blank placeholders), then woken in the order added.
		public static void loadScene(int index_)
		{
			Action build;
			if (!mScenes.TryGetValue(index_, out build)) { Debug.LogError("loadScene: no scene " + index_); return; }
			List<MonoBehaviour> saved = lBuilt, l = lBuilt = new List<MonoBehaviour>();
			try { build(); }
			finally { lBuilt = saved; }
			foreach (MonoBehaviour m in l) { if (!m.bDestroyed) { fill(m); } }
			foreach (MonoBehaviour m in l) { if (!m.bDestroyed && !m.bAwoken && m.pGameObject.activeInHierarchy && !m.pGameObject.bPrefab) { wake(m); } }
		}

		public static void keyUp(KeyCode key_) { mKeysNext.Add(key_); }

		public static void run(float seconds_)
		{
			for (int i = 0, n = (int)Math.Ceiling(seconds_ / fFrameTime - 1e-3); i < n && !bQuit; i++) { frame(); }
		}

		public static void frame()
		{
			bInFrame = true;
			mKeys = mKeysNext;
			mKeysNext = new HashSet<KeyCode>();
			dUnscaled += fFrameTime;
			fTime = (float)dUnscaled;
			Time.frameCount++;
			Time.unscaledDeltaTime = fFrameTime;
			Time.fDeltaTime = fFrameTime * Time.timeScale;
			dTime += Time.fDeltaTime;
			Time.fTime = (float)dTime;

			KeyValuePair<int, AsyncOperation>[] loads = lLoads.ToArray();
			lLoads.Clear();
			foreach (KeyValuePair<int, AsyncOperation> p in loads) { loadScene(p.Key); p.Value.isDone = true; p.Value.progress = 1f; }

			int n = lBehaviours.Count;
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour m = lBehaviours[i];
				if (!m.bStarted && m.bAwoken && live(m)) { m.bStarted = true; call(m, "Start", null, false); }
			}

			dFixedAcc += Time.fDeltaTime;
			while (Time.fixedDeltaTime > 0f && dFixedAcc >= Time.fixedDeltaTime - 1e-6)
			{
				dFixedAcc -= Time.fixedDeltaTime;
				dFixedTime += Time.fixedDeltaTime;
				bInFixed = true;
				send("FixedUpdate");
				bInFixed = false;
				foreach (Action a in onFixedStepEnd.ToArray()) { a(); }
			}
			send("Update");
			send("LateUpdate");
			foreach (Action a in onFrameEnd.ToArray()) { a(); }

			mKeys.Clear();
			bInFrame = false;
			Object[] d = lDestroy.ToArray();
			lDestroy.Clear();
			foreach (Object o in d) { destroy(o, true); }
			lBehaviours.RemoveAll(m => m.bDestroyed);
			lObjects.RemoveAll(g => g.bDestroyed);
		}

		/// Destroys every object but the prefabs, and sets time and input back to the start.
		public static void reset()
		{
			foreach (GameObject g in lObjects)
			{
				if (g.bPrefab) { continue; }
				g.bDestroyed = true;
				foreach (Component c in g.lComponents) { c.bDestroyed = true; }
			}
			lObjects.RemoveAll(g => g.bDestroyed);
			lBehaviours.RemoveAll(m => m.bDestroyed);
			lDestroy.Clear();
			lLoads.Clear();
			mKeys.Clear();
			mKeysNext.Clear();
			dTime = dFixedTime = dUnscaled = dFixedAcc = 0;
			fTime = Time.fTime = Time.fDeltaTime = 0f;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			Time.frameCount = 0;
			bQuit = false;
			Random.pRand = new System.Random(1);
			PlayerPrefs.mValues = null;
		}

		internal static float fixedTime { get { return (float)dFixedTime; } }

		static bool live(MonoBehaviour m_)
		{
			return !m_.bDestroyed && m_.bEnabled && !m_.pGameObject.bPrefab && m_.pGameObject.activeInHierarchy;
		}
		static void send(string method_)
		{
			for (int i = 0, n = lBehaviours.Count; i < n; i++)
			{
				MonoBehaviour m = lBehaviours[i];
				if (m.bStarted && live(m)) { call(m, method_, null, false); }
			}
		}

		/// Calls a script's message (public or not, declared on it or a base script). Returns whether it has it.
		internal static bool call(MonoBehaviour m_, string method_, object arg_, bool with_arg_)
		{
			Type t = m_.GetType();
			string key = t.FullName + ":" + method_ + (with_arg_ ? "/1" : "");
			MethodInfo mi;
			if (!mMethods.TryGetValue(key, out mi))
			{
				for (Type b = t; mi == null && b != typeof(MonoBehaviour); b = b.BaseType)
				{
					foreach (MethodInfo f in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						int n = f.GetParameters().Length;
						if (f.Name == method_ && (n == 0 || (with_arg_ && n == 1))) { mi = f; if (n == (with_arg_ ? 1 : 0)) { break; } }
					}
				}
				mMethods[key] = mi;
			}
			if (mi == null) { return false; }
			try { mi.Invoke(m_, mi.GetParameters().Length == 1 ? new object[] { arg_ } : null); }
			catch (TargetInvocationException e) { Debug.LogError("Exception in " + t.Name + "." + method_ + ": " + e.InnerException); }
			return true;
		}

		internal static void wake(MonoBehaviour m_)
		{
			m_.bAwoken = true;
			call(m_, "Awake", null, false);
			if (m_.bEnabled && !m_.bDestroyed) { call(m_, "OnEnable", null, false); }
		}

		internal static void attach(GameObject g_, Component c_)
		{
			c_.pGameObject = g_;
			g_.lComponents.Add(c_);
			MonoBehaviour m = c_ as MonoBehaviour;
			if (m == null) { return; }
			lBehaviours.Add(m);
			if (lBuilt != null) { lBuilt.Add(m); }
			else if (g_.activeInHierarchy && !g_.bPrefab) { wake(m); }
		}

		/// The object's active-in-hierarchy state turned: wake or enable its scripts and its active children's,
		/// or disable them.
		internal static void onActiveChanged(GameObject g_, bool active_)
		{
			if (g_.bPrefab) { return; }
			foreach (Component c in g_.lComponents.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null || m.bDestroyed) { continue; }
				if (active_ && !m.bAwoken) { if (lBuilt == null) { wake(m); } }
				else if (m.bAwoken && m.bEnabled) { call(m, active_ ? "OnEnable" : "OnDisable", null, false); }
			}
			foreach (Transform t in g_.transform.lChildren.ToArray()) { if (t.pGameObject.bActive) { onActiveChanged(t.pGameObject, active_); } }
		}

		internal static void destroy(Object o_, bool now_)
		{
			if ((object)o_ == null || o_.bDestroyed) { return; }
			if (bInFrame && !now_) { lDestroy.Add(o_); return; }
			GameObject g = o_ as GameObject;
			if (g != null)
			{
				foreach (Transform t in g.transform.lChildren.ToArray()) { destroy(t.pGameObject, true); }
				foreach (Component c in g.lComponents.ToArray()) { destroyComponent(c); }
				if (g.transform.pParent != null) { g.transform.pParent.lChildren.Remove(g.transform); }
			}
			else if (o_ is Component) { destroyComponent((Component)o_); ((Component)o_).pGameObject.lComponents.Remove((Component)o_); }
			o_.bDestroyed = true;
		}
		static void destroyComponent(Component c_)
		{
			MonoBehaviour m = c_ as MonoBehaviour;
			if (m != null && m.bAwoken && !c_.pGameObject.bPrefab)
			{
				if (m.bEnabled && m.pGameObject.activeInHierarchy) { call(m, "OnDisable", null, false); }
				call(m, "OnDestroy", null, false);
			}
			c_.bDestroyed = true;
		}

		/// The user leaves the app (Home) and comes back: OnApplicationPause(true) and OnApplicationFocus(false), then
		/// OnApplicationPause(false) and OnApplicationFocus(true), to the scripts that have them, as the engine sends them.
		public static void leaveAndReturn()
		{
			foreach (bool away in new bool[] { true, false })
			{
				foreach (string method in new string[] { "OnApplicationPause", "OnApplicationFocus" })
				{
					foreach (MonoBehaviour m in lBehaviours.ToArray()) { if (m.bAwoken && live(m)) { call(m, method, method == "OnApplicationPause" ? away : !away, true); } }
				}
			}
		}

		internal static void quit()
		{
			bQuit = true;
			foreach (MonoBehaviour m in lBehaviours.ToArray()) { if (m.bAwoken && !m.bDestroyed) { call(m, "OnApplicationQuit", null, false); } }
		}

		// --- Instantiate: copies the object tree, then the scripts' serialized fields, pointing references inside
		// the tree at the copies.

		internal static Object instantiate(Object o_)
		{
			if ((object)o_ == null || o_.bDestroyed) { throw new ArgumentException("Instantiate: the object is null"); }
			Component comp = o_ as Component;
			GameObject src = o_ as GameObject ?? (comp != null ? comp.pGameObject : null);
			if (src == null)
			{
				Object a = (Object)blank(o_.GetType());
				copyFields(o_, a, null, o_.GetType(), typeof(Object));
				a.sName = o_.sName + "(Clone)";
				return a;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> pairs = new List<Component>();
			List<MonoBehaviour> saved = lBuilt;
			lBuilt = new List<MonoBehaviour>();	// copies wake after their fields are set
			GameObject g = cloneTree(src, null, map, pairs);
			List<MonoBehaviour> added = lBuilt;
			lBuilt = saved;
			for (int i = 0; i < pairs.Count; i += 2) { copyComponent(pairs[i], pairs[i + 1], map); }
			g.sName = src.sName + "(Clone)";
			foreach (MonoBehaviour m in added)
			{
				if (saved != null) { saved.Add(m); }
				else if (!m.bDestroyed && !m.bAwoken && m.pGameObject.activeInHierarchy) { wake(m); }
			}
			return comp != null ? map[comp] : g;
		}
		static GameObject cloneTree(GameObject src_, Transform parent_, Dictionary<Object, Object> map_, List<Component> pairs_)
		{
			GameObject g = new GameObject(src_.sName);
			g.tag = src_.tag;
			g.layer = src_.layer;
			g.bActive = src_.bActive;
			g.transform.pParent = parent_;
			if (parent_ != null) { parent_.lChildren.Add(g.transform); }
			map_[src_] = g;
			map_[src_.transform] = g.transform;
			pairs_.Add(src_.transform);
			pairs_.Add(g.transform);
			for (int i = 1; i < src_.lComponents.Count; i++)
			{
				Component c = src_.lComponents[i];
				if (c.bDestroyed) { continue; }
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				attach(g, n);
				map_[c] = n;
				pairs_.Add(c);
				pairs_.Add(n);
			}
			foreach (Transform t in src_.transform.lChildren) { cloneTree(t.pGameObject, g.transform, map_, pairs_); }
			return g;
		}
		static void copyComponent(Component a_, Component b_, Dictionary<Object, Object> map_)
		{
			Transform t = a_ as Transform;
			if (t != null)
			{
				Transform u = (Transform)b_;
				u.localPosition = t.localPosition;
				u.localRotation = t.localRotation;
				u.localScale = t.localScale;
				RectTransform r = t as RectTransform, s = u as RectTransform;
				if (r != null && s != null) { s.sizeDelta = r.sizeDelta; s.pivot = r.pivot; s.anchorMin = r.anchorMin; s.anchorMax = r.anchorMax; }
				return;
			}
			if (a_ is Behaviour) { ((Behaviour)b_).bEnabled = ((Behaviour)a_).bEnabled; }
			copyFields(a_, b_, map_, a_.GetType(), typeof(MonoBehaviour));
		}

		/// Copies the fields declared below stop_: an engine type's all, a script's serialized ones only.
		static void copyFields(object a_, object b_, Dictionary<Object, Object> map_, Type t_, Type stop_)
		{
			for (Type t = t_; t != null && t != stop_ && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = isEngineType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) { continue; }
					if (!engine && !((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && serializable(f.FieldType))) { continue; }
					f.SetValue(b_, copyValue(f.GetValue(a_), map_));
				}
			}
		}
		static object copyValue(object v_, Dictionary<Object, Object> map_)
		{
			if (v_ == null || v_ is string || v_.GetType().IsPrimitive || v_.GetType().IsEnum) { return v_; }
			Object o = v_ as Object;
			if (o != null) { Object r; return map_ != null && map_.TryGetValue(o, out r) ? r : o; }
			Type t = v_.GetType();
			if (t.IsArray)
			{
				Array a = (Array)v_, n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { n.SetValue(copyValue(a.GetValue(i), map_), i); }
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v_) { n.Add(copyValue(e, map_)); }
				return n;
			}
			if (t.IsClass && t.IsSerializable)
			{
				object n = RuntimeHelpers.GetUninitializedObject(t);
				copyFields(v_, n, map_, t, typeof(object));
				return n;
			}
			return v_;
		}
		static bool serializable(Type t_)
		{
			if (t_.IsArray) { return serializable(t_.GetElementType()); }
			if (t_.IsGenericType) { return t_.GetGenericTypeDefinition() == typeof(List<>) && serializable(t_.GetGenericArguments()[0]); }
			return t_.IsPrimitive || t_.IsEnum || t_ == typeof(string) || typeof(Object).IsAssignableFrom(t_) || isEngineType(t_) || t_.IsSerializable;
		}
		static bool isEngineType(Type t_) { return t_.Namespace == "UnityEngine" || t_.Namespace == "UnityEngine.UI"; }

		// --- Scene fill: what a loaded scene would hold in a script's unset references.

		/// Each serialized field (public or [SerializeField], not [HideInInspector]) of an engine object type
		/// that is still null gets a blank: a child object named after the field, that object's component, or a
		/// blank asset. Arrays and lists stay as the builder set them.
		static void fill(MonoBehaviour m_)
		{
			for (Type t = m_.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(HideInInspector), false) || f.IsNotSerialized || f.IsInitOnly) { continue; }
					if (!typeof(Object).IsAssignableFrom(ft) || !isEngineType(ft) || ft == typeof(Object) || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour)) { continue; }
					if (f.GetValue(m_) != null) { continue; }
					if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
					{
						GameObject g = new GameObject(f.Name);
						g.bPrefab = m_.pGameObject.bPrefab;
						g.transform.SetParent(m_.transform, false);
						if (ft == typeof(GameObject)) { f.SetValue(m_, g); }
						else if (ft.IsAssignableFrom(typeof(RectTransform))) { f.SetValue(m_, g.transform); }
						else
						{
							Type c = concrete(ft);
							if (c != null) { f.SetValue(m_, g.AddComponent(c)); }
						}
					}
					else
					{
						Object a = (Object)blank(concrete(ft));
						a.sName = f.Name;
						f.SetValue(m_, a);
					}
				}
			}
		}
		static Type concrete(Type t_)
		{
			if (!t_.IsAbstract) { return t_; }
			foreach (Type t in t_.Assembly.GetTypes()) { if (!t.IsAbstract && t_.IsAssignableFrom(t)) { return t; } }
			return null;
		}
		/// A new object of the type: its parameterless constructor, or none run.
		internal static object blank(Type t_)
		{
			if (t_.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) { return Activator.CreateInstance(t_, true); }
			return RuntimeHelpers.GetUninitializedObject(t_);
		}
	}

	public static class Time
	{
		internal static float fTime, fDeltaTime;
		/// Inside FixedUpdate: the fixed step's time and length, as the engine answers there.
		public static float time { get { return EngineHost.bInFixed ? EngineHost.fixedTime : fTime; } }
		public static float deltaTime { get { return EngineHost.bInFixed ? fixedDeltaTime : fDeltaTime; } }
		public static float fixedTime { get { return EngineHost.fixedTime; } }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float unscaledDeltaTime;
		public static float unscaledTime { get { return EngineHost.fTime; } }
		/// <summary>
		/// Reads the virtual clock, which moves 0.02 s per frame however long a frame really takes,
		/// unlike Unity's real time since startup.
		/// </summary>
		public static float realtimeSinceStartup { get { return EngineHost.fTime; } }
		public static int frameCount;
	}

	public enum KeyCode { None = 0, Escape = 27, Home = 278, Menu = 319 }

	public static class Input
	{
		/// True during the frame after EngineHost.keyUp(key_).
		public static bool GetKeyUp(KeyCode key_) { return EngineHost.mKeys.Contains(key_); }
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Portuguese = 28, Russian = 30, Spanish = 34, Unknown = 42 }

	public class AsyncOperation
	{
		public bool isDone;
		public float progress;
	}

	public static class Application
	{
		/// <summary>
		/// Always Android in this stub, whatever machine runs it.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>
		/// Always false in this stub.
		/// </summary>
		public static bool isEditor { get { return false; } }
		/// <summary>
		/// Always English here, unlike Unity, which reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		/// <summary>
		/// Setting this changes nothing here, while Unity paces frames by it.
		/// </summary>
		public static int targetFrameRate = -1;
		/// <summary>
		/// The PlayerPrefs folder, rather than Unity's per-application data folder.
		/// </summary>
		public static string persistentDataPath { get { return PlayerPrefs.dir(); } }
		/// <summary>
		/// A fixed string here, where Unity returns the version set in the project.
		/// </summary>
		public static string version { get { return "1.0.1"; } }
		/// The scene builds at the start of the next frame; then isDone is true.
		public static AsyncOperation LoadLevelAdditiveAsync(int index_)
		{
			// progress stays 0 and isDone false until the whole scene builds at once on the next
			// frame, where Unity's progress climbs over several frames.
			AsyncOperation op = new AsyncOperation();
			EngineHost.lLoads.Add(new KeyValuePair<int, AsyncOperation>(index_, op));
			return op;
		}
		/// <summary>
		/// Only writes the address to the console, and no browser opens.
		/// </summary>
		public static void OpenURL(string url_) { Console.WriteLine("OpenURL: " + url_); }
		/// <summary>
		/// Sets bQuit and sends OnApplicationQuit, but the process keeps running, and
		/// EngineHost.run stops before its next frame.
		/// </summary>
		public static void Quit() { EngineHost.quit(); }
	}

	public static class Debug
	{
		/// <summary>
		/// Log, LogWarning and LogError all write the same bare line to standard error, with no
		/// level or stack trace as Unity's console gives.
		/// </summary>
		public static void Log(object o_) { Console.Error.WriteLine(o_); }
		public static void LogWarning(object o_) { Console.Error.WriteLine(o_); }
		public static void LogError(object o_) { Console.Error.WriteLine(o_); }
		/// <summary>
		/// Does nothing here, while Unity pauses the editor on it.
		/// </summary>
		public static void Break() { }
	}
}
