// The host's part of the start: what the engine would load from the two scenes and the prefabs. Scene 0
// holds the Booter; scene 1 the game's singletons, UIManager with every module, and the prefabs the
// scripts instantiate. Everything else is left to the engine stand-in's blank placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	static Assembly pGame = typeof(GameManager).Assembly;

	/// Registers scene 0 and scene 1 with the engine stand-in.
	public static void register()
	{
		EngineHost.registerScene(0, buildScene0);
		EngineHost.registerScene(1, buildScene1);
	}

	static void buildScene0()
	{
		new GameObject("Booter").AddComponent<Booter>();
	}

	static void buildScene1()
	{
		Dictionary<Type, MonoBehaviour> scene = new Dictionary<Type, MonoBehaviour>();
		foreach (Type t in new Type[] { typeof(Defines), typeof(GameManager), typeof(UIManager), typeof(PluginPopTheOffer), typeof(PluginTune), typeof(GameCamera), typeof(Minimap), typeof(CarManager) })
		{
			fill(scene[t] = (MonoBehaviour)new GameObject(t.Name).AddComponent(t), 0);
		}

		Defines defines = (Defines)scene[typeof(Defines)];
		WorldPiece piece = prefab("World Piece", typeof(WorldPiece)).GetComponent<WorldPiece>();
		piece.pFilterTrack = child(piece, "track", typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider)).GetComponent<MeshFilter>();
		piece.pRendererTrack = piece.pFilterTrack.GetComponent<MeshRenderer>();
		piece.pCollider = piece.pFilterTrack.GetComponent<MeshCollider>();
		piece.pFilterSide = new MeshFilter[2];
		piece.pRendererSide = new MeshRenderer[2];
		for (int i = 0; i < 2; i++)
		{
			piece.pFilterSide[i] = child(piece, "side " + i, typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshFilter>();
			piece.pRendererSide[i] = piece.pFilterSide[i].GetComponent<MeshRenderer>();
		}
		defines.prefabWorldPiece = piece.gameObject;
		defines.prefabMinimapPiece = prefab("Minimap Piece", typeof(MeshFilter), typeof(MeshRenderer), typeof(MinimapPiece));

		// The checkpoint gate: its trigger is a child across the road; the best marker is a trigger itself.
		PropObjectCheckpoint gate = prefab("Checkpoint", typeof(PropObjectCheckpoint)).GetComponent<PropObjectCheckpoint>();
		gate.pRoofCollider = child(gate, "roof", typeof(BoxCollider)).GetComponent<BoxCollider>();
		trigger(child(gate, "trigger"), Defines.sTagCheckpoint);
		defines.prefabCheckpoint = gate.gameObject;
		defines.prefabBest = prefab("Best", typeof(PropObject));
		trigger(defines.prefabBest, Defines.sTagBest);

		defines.instancesLayers = new GameObject[Defines.nPropsLayers];
		for (int i = 0; i < Defines.nPropsLayers; i++) { defines.instancesLayers[i] = new GameObject("Layer " + i); }

		UIManager ui = (UIManager)scene[typeof(UIManager)];
		UILevel level = prefab("Level", typeof(UILevel)).GetComponent<UILevel>();
		UIPairCarCup pair = prefab("Pair Car Cup", typeof(UIPairCarCup)).GetComponent<UIPairCarCup>();
		level.prefabPairCarCup = pair.gameObject;
		ui.moduleLevels.prefabLevel = level.gameObject;
		ui.moduleLevels.mLeaderboardEntries = entries(ui.moduleLevels, 5);
		ui.moduleResult.mLeaderboardEntriesFriends = entries(ui.moduleResult, 5);
		ui.moduleResult.mLeaderboardEntriesGlobal = entries(ui.moduleResult, 5);
		GameObject image = prefab("Image", typeof(UnityEngine.UI.Image));
		ui.moduleBulletsCars.prefabBullet = ui.moduleBulletsLevels.prefabBullet = ui.moduleProgress.prefabCup = image;
		ui.moduleProgress.progressLevels = new UIProgressLevel[VRLevelInfo.nLevels];
		for (int i = 0; i < VRLevelInfo.nLevels; i++)
		{
			ui.moduleProgress.progressLevels[i] = child(ui.moduleProgress, "level " + i, typeof(UIProgressLevel)).GetComponent<UIProgressLevel>();
			fill(ui.moduleProgress.progressLevels[i], 1);
		}
		// The race's HUD and hints: each part inside the group that shows and hides it.
		UIHUD hud = ui.moduleHUD;
		group(hud, "pedals", "pedalGas", "pedalBrake", "textGas", "textBrake");
		group(hud, "fuel", "fuelBar+fuelBarImage");
		group(hud, "distance", "textDistance", "textSpeed", "textCoins");
		group(hud, "damage", "damageBar+damageBarImage");
		group(hud, "cup", "textCup");
		group(hud, "challenge", "textChallenge");
		group(hud, "newBest", "textNewBest");
		UITutorials hints = ui.moduleTutorials;
		group(hints, "pedalLeft", "pedalLeftText");
		group(hints, "pedalRight", "pedalRightText");
		group(hints, "upgrade", "upgradeText", "hoverUpgradeArrowLeft+upgradeArrowLeft+upgradeArrowLeftImage",
			"hoverUpgradeArrowRight+upgradeArrowRight+upgradeArrowRightImage");
		group(hints, "cup", "cupMessage");
		group(hints, "unlock", "unlockMessage", "hoverUnlock");
		group(hints, "tipCup", "tipCupText", "tipCupTextSizer");
		group(hints, "tipChallenge", "tipChallengeText", "tipChallengeTextSizer");
		group(hints, "autoSelectCarOrLevelContainer", "autoSelectCarOrLevelContainerToScale");
		group(hints, "autoSelectCarOrLevelContainerToScale", "autoSelectCarOrLevelText", "autoSelectCarOrLevelTextSizer");
		group(ui.moduleResult, "toScale", "rewardOtherContainer1", "rewardOtherContainer2", "rewardOtherContainer3");

		// The sliders run their change handlers, wired as in the scene; the volume sliders go from 0 to 10.
		UISettingsOpen settings = ui.moduleSettingsOpen;
		settings.sliderSound = slider(settings, "sliderSound", 10f, settings.onSliderChangedSound);
		settings.sliderMusic = slider(settings, "sliderMusic", 10f, settings.onSliderChangedMusic);
		UICustomizeOpen customize = ui.moduleCustomizeOpen;
		customize.sliderColor1 = slider(customize, "sliderColor1", 1f, v_ => customize.onChangedColor1());
		customize.sliderColor2 = slider(customize, "sliderColor2", 1f, v_ => customize.onChangedColor2());

		// The cars: the car's script, and its collider on a rigidbody that the checkpoints' triggers meet.
		for (int i = 0; i < Defines.nCars; i++)
		{
			prefab(Defines.sCarPrefabsPath + i, typeof(Car), typeof(Rigidbody), typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(2f, 1.5f, 4f);
		}

		// The pop-ups start hidden in the scene; each shows itself when asked.
		ui.moduleConfirm.gameObject.SetActive(false);
		ui.moduleReward.gameObject.SetActive(false);
		foreach (FieldInfo f in typeof(UIManager).GetFields())
		{
			if (f.FieldType.IsArray && f.GetValue(ui) == null) { f.SetValue(ui, Array.CreateInstance(f.FieldType.GetElementType(), 0)); }
		}
	}

	/// A prefab: built here, out of the scene, and registered under its name.
	static GameObject prefab(string name_, params Type[] components_)
	{
		GameObject g = new GameObject(name_, components_);
		foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>()) { fill(m, 1); }
		EngineHost.registerPrefab(name_, g);
		return g;
	}

	static GameObject child(Component parent_, string name_, params Type[] components_)
	{
		GameObject g = new GameObject(name_, components_);
		g.transform.SetParent(parent_.transform);
		return g;
	}

	/// Puts parts of a module inside its group (both fields of the module): each part is one object under the group,
	/// "a+b" names fields that share one object. A field already set keeps its object, moved there.
	static void group(MonoBehaviour m_, string group_, params string[] parts_)
	{
		Transform g = part(m_, group_, m_.transform);
		foreach (string p in parts_) { part(m_, p, g); }
	}

	static Transform part(MonoBehaviour m_, string names_, Transform parent_)
	{
		GameObject g = null;
		foreach (string n in names_.Split('+'))
		{
			FieldInfo f = m_.GetType().GetField(n);
			Component c = (Component)f.GetValue(m_);
			if (g == null)
			{
				g = c != null ? c.gameObject : new GameObject(n);
				g.transform.SetParent(parent_, false);
			}
			if (c == null) { f.SetValue(m_, typeof(Transform).IsAssignableFrom(f.FieldType) ? g.transform : g.AddComponent(f.FieldType)); }
		}
		return g.transform;
	}

	static UnityEngine.UI.Slider slider(Component parent_, string name_, float max_, Action<float> on_changed_)
	{
		UnityEngine.UI.Slider s = child(parent_, name_, typeof(UnityEngine.UI.Slider)).GetComponent<UnityEngine.UI.Slider>();
		s.maxValue = max_;
		s.onValueChanged.AddListener(on_changed_);
		return s;
	}

	static void trigger(GameObject obj_, string tag_)
	{
		BoxCollider box = obj_.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(40f, 20f, 2f);
		obj_.tag = tag_;
	}

	static UILeaderboardEntry[] entries(Component parent_, int count_)
	{
		UILeaderboardEntry[] a = new UILeaderboardEntry[count_];
		for (int i = 0; i < count_; i++)
		{
			a[i] = child(parent_, "entry " + i, typeof(UILeaderboardEntry)).GetComponent<UILeaderboardEntry>();
			fill(a[i], 1);
		}
		return a;
	}

	/// Fills each serialized field of a game script type that is still null with a new child object holding
	/// that script, as the scene would have it.
	static void fill(MonoBehaviour m_, int depth_)
	{
		if (depth_ > 4) { return; }
		foreach (FieldInfo f in m_.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(m_) != null) { continue; }
			if (f.FieldType.Assembly == pGame && f.FieldType.IsSubclassOf(typeof(MonoBehaviour)))
			{
				MonoBehaviour m = (MonoBehaviour)child(m_, f.Name, f.FieldType).GetComponent(f.FieldType);
				f.SetValue(m_, m);
				fill(m, depth_ + 1);
			}
		}
	}

	/// Runs one command of the start's input; returns false on quit.
	public static bool command(string line_)
	{
		string[] w = line_.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) { return true; }
		string arg = w.Length > 1 ? w[1].Trim() : "";
		switch (w[0])
		{
		case "quit":
			return false;
		case "wait":
			EngineHost.run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
			break;
		case "key":
			EngineHost.keyUp((KeyCode)Enum.Parse(typeof(KeyCode), arg));
			EngineHost.frame();
			break;
		case "click":
			click(arg);
			EngineHost.frame();
			break;
		case "slide":
			slide(arg);
			EngineHost.frame();
			break;
		case "leave":
			EngineHost.leaveAndReturn();
			EngineHost.frame();
			break;
		default:
			Console.WriteLine("unknown command: " + w[0] + " (wait SECONDS, click MODULE.METHOD, slide MODULE.SLIDER VALUE, key NAME, leave, quit)");
			break;
		}
		return !EngineHost.bQuit;
	}

	/// A button press: calls the public method of the named UIManager module, or of an object it holds
	/// (e.g. moduleCurrencyOpen.pack0.onClick), or of a list's item (e.g. moduleLevels.list.3.onClickWorldRank).
	static void click(string target_)
	{
		string[] p = target_.Split('.');
		object obj = find(p);
		MethodInfo mi = obj == null ? null : obj.GetType().GetMethod(p[p.Length - 1], Type.EmptyTypes);
		if (mi == null) { Console.WriteLine("no such button: " + target_); return; }
		mi.Invoke(obj, null);
	}

	/// A slider dragged to a value (e.g. moduleSettingsOpen.sliderSound 3); the slider runs its change handlers.
	static void slide(string target_)
	{
		string[] w = target_.Split(' ', 2);
		UnityEngine.UI.Slider slider = find((w[0] + ".value").Split('.')) as UnityEngine.UI.Slider;
		if (slider == null || w.Length < 2) { Console.WriteLine("no such slider: " + target_); return; }
		slider.value = float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture);
	}

	/// The object that a path of field names from UIManager leads to, the last name left out. A number after a
	/// list (a KitScrollList) names its item, whose script the path goes on with.
	static object find(string[] path_)
	{
		object obj = UIManager.pThis;
		for (int i = 0; i < path_.Length - 1 && obj != null; i++)
		{
			int n;
			KitScrollList list = obj as KitScrollList;
			if (list != null && int.TryParse(path_[i], out n))
			{
				GameObject item = list.getItem(n);
				obj = item == null ? null : item.GetComponent<MonoBehaviour>();
				continue;
			}
			FieldInfo f = obj.GetType().GetField(path_[i]);
			obj = f == null ? null : f.GetValue(obj);
		}
		return obj;
	}

	/// The UI location, the coins, and the modules shown.
	public static string status()
	{
		if (UIManager.pThis == null) { return "location=Booting coins=0 shown="; }
		List<string> shown = new List<string>();
		foreach (FieldInfo f in typeof(UIManager).GetFields())
		{
			Component c = f.GetValue(UIManager.pThis) as Component;
			if (f.Name.StartsWith("module") && c != null && c.gameObject.activeSelf) { shown.Add(f.Name); }
		}
		return "location=" + UIManager.pThis.getLocation() + " coins=" + Profile.getCoins() + " shown=" + string.Join(",", shown);
	}
}
