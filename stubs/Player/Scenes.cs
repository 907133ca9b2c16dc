// The player's scene table and prefabs: in code, the objects each Unity scene holds (scenes are engine data).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	// Build order, for loads by index.
	public static readonly string[] Names = { "InitPlatform", "Title", "PreLoad", "Game", "Maintenance", "MISSION", "BATTLE", "TEAMIN", "TEAMOUT", "OPENING" };

	static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
	{
		{ "InitPlatform", () => Obj("InitPlatform", "InitPlatform") },
		{ "Title", () => { Obj("LoadObject", "LoadObject"); Obj("Title", "Title"); } },
		{ "PreLoad", () => Obj("PreLoad", "PreLoad").GetComponent<PreLoad>()._ssDb = Db() },
		// The Game scene's camera is turned off when a scene is loaded over it.
		{ "Game", () => { Obj("Main Camera").AddComponent<Camera>(); Obj("WebViewControl", "WebViewControl"); } },
		{ "TEAMIN", () => Team(null) },
		{ "TEAMOUT", () => Team("OUT") },
		{ "OPENING", () => Sprites("OPENING_gameMain", "OP_").GetComponent<OPENING_gameMain>().bgObject = Obj("bgObject") },
		{ "BATTLE", Battle },
		{ "MISSION", Mission },
		// The maintenance scene's own objects are not in the first commit.
		{ "Maintenance", () => { } },
	};

	// A scene's SsAssetDatabase with the animations of the table whose names start with the prefixes (all when none).
	static SsAssetDatabase Db(params string[] prefixes)
	{
		SsAssetDatabase db = Obj("SsAssetDatabase", "SsAssetDatabase").GetComponent<SsAssetDatabase>();
		SsAnimationTable.Fill(db, prefixes);
		return db;
	}

	// A sprite scene: camera, screen fade, loading cover, and its main object with the scene's animations.
	static GameObject Sprites(string main, string prefix, string camera = "Main Camera")
	{
		Obj(camera).AddComponent<Camera>();
		Obj("ScreenFade", "CScreenFade").AddComponent<MeshRenderer>();
		Obj("LOADING_OBJ");
		GameObject go = Obj(main, main);
		go.GetComponent<CGameMain>()._ssDb = Db(prefix);
		return go;
	}

	// The team scene: DIR_TYPE "OUT" disbands, anything else forms.
	static void Team(string dir)
	{
		TEAM_gameMain team = Sprites("TEAM_gameMain", "TEAM_").GetComponent<TEAM_gameMain>();
		team.DIR_TYPE = dir;
		team.teamSprite = Obj("teamSprite", "SsSprite").GetComponent<SsSprite>();
	}

	// The battle scene: its camera is shaken and put back at z -250; texts are cloned from TextObject, and each card's
	// HP gauge from HPGauge (HPGaugeBoss for a boss), whose bar's full width is gaugeBg's x scale.
	static void Battle()
	{
		Sprites("BATTLE_gameMain", "BAT_", "MainCamera");
		GameObject.Find("MainCamera").transform.position = new Vector3(0f, 0f, -250f);
		CTextObject text = Obj("TextObject", "CTextObject").GetComponent<CTextObject>();
		foreach (string name in new[] { "txt", "txtSub1", "txtSub2", "txtSub3", "txtSub4" })
		{
			GameObject mesh = Child(text.gameObject, name);
			mesh.AddComponent<TextMesh>();
			mesh.AddComponent<MeshRenderer>();
			typeof(CTextObject).GetField(name).SetValue(text, mesh);
		}
		foreach (string name in new[] { "HPGauge", "HPGaugeBoss" })
		{
			GameObject go = Obj(name, "BATTLE_HpGaugeObject");
			BATTLE_HpGaugeObject gauge = go.GetComponent<BATTLE_HpGaugeObject>();
			gauge.gauge = Child(go, "gauge");
			gauge.gaugeBg = Child(go, "gaugeBg");
			gauge.gaugeBg.transform.localScale = new Vector3(name == "HPGauge" ? 80f : 300f, 12f, 1f);
		}
	}

	// The mission scene: its sprites are tagged "SSA" and carry their SsSprite; the counters hold digits, gauge and pop-up.
	static void Mission()
	{
		SsAssetDatabase db = Sprites("MISSION_gameMain", "MIS_").GetComponent<CGameMain>()._ssDb;
		TextTemplate();
		GameObject Sprite(GameObject parent, string name, string type, string anim)
		{
			GameObject go = parent == null ? Obj(name, "SsSprite", type) : Child(parent, name, "SsSprite", type);
			go.tag = "SSA";
			SsSprite sp = go.GetComponent<SsSprite>();
			go.GetComponent<CBaseObject>().ssSprite = sp;
			if (anim != null)
			{
				sp.Animation = db.GetAnime(anim);
				sp.Play();
			}
			return go;
		}
		Sprite(null, "MIS_BG_ssa", "CBaseObject", null);
		Sprite(null, "Player", "MISSION_CharaObject", null);
		Sprite(null, "TALK", "CBaseObject", null);
		Sprite(null, "Enemy", "MISSION_EnemyObject", null);
		Sprite(null, "MIS_UI_BTN_ssa", "CBaseObject", "MIS_UI_BTN_ssa");
		Sprite(null, "MIS_STAmoney_ssa", "MISSION_sta", null);
		// MISSION_ui type (0 PRG, 1 NXP/MXP, 2 OWN/MAX, 3 LVL), MISSION_number type, pop-up type (-1: no gauge, no pop-up).
		foreach ((string name, int ui, int num, int sta) in new[] { ("sinkou", 0, 0, 0), ("koudou", 2, 1, 2), ("keiken", 1, 2, 1), ("level", 3, 3, -1) })
		{
			MISSION_ui c = Obj(name, "MISSION_ui").GetComponent<MISSION_ui>();
			c.type = ui;
			c.n = Sprite(c.gameObject, "MIS_" + name + "_ssa", "MISSION_number", "MIS_" + name + "_ssa").GetComponent<MISSION_number>();
			c.n.type = num;
			if (sta >= 0)
			{
				c.g = Child(c.gameObject, name + "_gage", "MISSION_gage").GetComponent<MISSION_gage>();
				c.s = Sprite(c.gameObject, name + "_sta", "MISSION_sta", null).GetComponent<MISSION_sta>();
				c.s.type = sta;
			}
		}
	}

	// The "TextObject" that CTextObject.createText clones: a main text mesh and four outline/shadow meshes.
	static void TextTemplate()
	{
		CTextObject t = Obj("TextObject", "CTextObject").GetComponent<CTextObject>();
		GameObject Mesh(string name)
		{
			GameObject go = Child(t.gameObject, name);
			go.AddComponent<TextMesh>();
			go.AddComponent<MeshRenderer>();
			return go;
		}
		t.txt = Mesh("txt");
		t.txtSub1 = Mesh("txtSub1");
		t.txtSub2 = Mesh("txtSub2");
		t.txtSub3 = Mesh("txtSub3");
		t.txtSub4 = Mesh("txtSub4");
	}

	static readonly Type[] gameTypes = typeof(Singleton).Assembly.GetTypes();

	public static Type Find(string typeName)
	{
		return Array.Find(gameTypes, t => t.Name == typeName);
	}

	// Components the scene names that are not in the build yet.
	public static List<string> Missing(string scene)
	{
		List<string> missing = new List<string>();
		foreach (string name in components[scene])
		{
			if (Find(name) == null)
			{
				missing.Add(name);
			}
		}
		return missing;
	}

	static readonly Dictionary<string, List<string>> components = new Dictionary<string, List<string>>();
	static string current;

	// A scene object with components named by type; a component not in the build is traced.
	public static GameObject Obj(string name, params string[] types)
	{
		GameObject go = new GameObject(name);
		foreach (string typeName in types)
		{
			if (current != null)
			{
				components[current].Add(typeName);
			}
			Type t = Find(typeName);
			if (t == null)
			{
				Engine.Trace("missing component " + typeName + " on " + name + ": not in the build yet");
				continue;
			}
			go.AddComponent(t);
		}
		return go;
	}

	public static GameObject Child(GameObject parent, string name, params string[] types)
	{
		GameObject go = Obj(name, types);
		go.transform.parent = parent.transform;
		return go;
	}

	public static bool Build(string scene)
	{
		Action build;
		if (!table.TryGetValue(scene, out build))
		{
			return false;
		}
		current = scene;
		components[scene] = new List<string>();
		Engine.BuildScene(build);
		current = null;
		return true;
	}

	public static void Install()
	{
		Engine.SceneNames = Names;
		Engine.SceneBuilder = Build;
		Engine.RegisterAsset("other/buttonSkin", new GUISkin { name = "buttonSkin" });
		Engine.RegisterPrefab("Prefab/Singleton", () =>
		{
			GameObject root = Obj("Singleton", "Singleton");
			foreach (string child in new[] { "SoundControl", "MainWebView", "Connect", "ShopObject", "AssetBundleControl", "WeldarenControl", "PlatformUtilObject", "NetworkStatusObject" })
			{
				Child(root, child, child);
			}
			return root;
		});
	}
}
