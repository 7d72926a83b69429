using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the game's scene in code, with the names, tags and links the scripts look up, as the engine
/// would load it. Components are made in the order their Start methods must run.
/// </summary>
public static class GameScene
{
	public static readonly string[] achievementNames = { "luth", "cat chill", "horse kaleidoscope", "basket paper", "pills" };

	public static GameObject Make(string name, Transform parent = null, string tag = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		if (tag != null) go.tag = tag;
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>A plain texture of one colour, so a recolour shows.</summary>
	public static Texture2D Palette(string name, float r, float g, float b)
	{
		var tex = new Texture2D(64, 64) { name = name };
		for (int i = 0; i < 64; i++)
			for (int j = 0; j < 64; j++) tex.SetPixel(i, j, new Color(r, g, b));
		return tex;
	}

	static T Sprite<T>(GameObject go, string tag = null) where T : Renderer
	{
		go.AddComponent<BoxCollider>();
		if (tag != null) go.tag = tag;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// An object in the stock, with a face ("in") it arrives by and a face ("out") that leads on to the
	/// next one.
	/// </summary>
	public static GameObject StockItem(string name, int id)
	{
		Transform stock = GameObject.Find("_stockObjs").transform;
		GameObject go = Make(name, stock, "object", 12 * stock.childCount);
		go.AddComponent<ObjectRotate>().id = id;
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		go.AddComponent<AudioSource>();
		Make("in", go.transform);
		Face(go);
		return go;
	}

	/// <summary>The object's face leads on to these objects, the locked ones first, in this order.</summary>
	public static void Lead(GameObject from, GameObject[] to)
	{
		var face = from.transform.Find("out").GetComponent<switchAxis>();
		face.prefabs = to.Select(o => o.transform.Find("in")).ToArray();
		face.prefabNames = to.Select(o => o.name).ToArray();
	}

	static void Face(GameObject go)
	{
		GameObject face = Make("out", go.transform, "switchAngle");
		face.transform.localEulerAngles = new Vector3(0, 270, 0);
		face.AddComponent<switchAxis>();
	}

	static AnimationCurve Curve() => AnimationCurve.Linear(0, 0, 1, 1);

	public static void Build()
	{
		var objMaterial = new Material { name = "objects" };
		var palettes = new Dictionary<string, Texture2D>
		{
			["default"] = Palette("default", 0.95f, 0.92f, 0.85f), ["skin"] = Palette("skin", 0.9f, 0.7f, 0.6f),
			["palette candle"] = Palette("palette candle", 0.9f, 0.5f, 0.1f), ["palette tv"] = Palette("palette tv", 0.2f, 0.4f, 0.9f),
			["palette alarmClock"] = Palette("palette alarmClock", 0.1f, 0.1f, 0.3f), ["palette dumpster"] = Palette("palette dumpster", 0.3f, 0.6f, 0.3f),
		};

		GameObject cam = Make("Main Camera", null, "MainCamera", 0, 0, -10);
		cam.AddComponent<Camera>();
		GameObject interfaceCam = Make("interface cam", null, null, 0, 0, -10);
		interfaceCam.AddComponent<Camera>();

		// The corner menu: child 0 of the camera, with the plus, the main buttons and the lists.
		GameObject menu = Make("interface", cam.transform, null, 0, 0, 5);
		menu.AddComponent<BoxCollider>();
		menu.AddComponent<replaceInterface>().mvmtCurve = Curve();
		Make("plus", menu.transform).AddComponent<Animator>();
		GameObject main = Make("main", menu.transform, null, 0, 1, 0);
		foreach (string button in new[] { "palettesButton", "chest" })
		{
			GameObject go = Make(button, main.transform, null, button == "chest" ? -1 : 0, 0, 0);
			Sprite<SpriteRenderer>(go, "interfaceMain");
			Make("icon", go.transform).AddComponent<SpriteRenderer>();
			var mb = go.AddComponent<mainButton>();
			mb.isPalettes = button != "chest";
			mb.curve = Curve();
		}
		Sprite<SpriteRenderer>(Make("home", main.transform, null, -2, 0, 0), "interfaceMain").gameObject.AddComponent<homeButton>();
		Sprite<SpriteRenderer>(Make("fullScreen", main.transform, null, -3, 0, 0), "interfaceMain").gameObject.AddComponent<fullScreenButton>();
		GameObject reset = Make("reset", main.transform, null, -4, 0, 0);
		Sprite<SpriteRenderer>(reset, "interfaceMain").gameObject.AddComponent<resetList>();
		GameObject confirm = Make("confirm", reset.transform, null, 0, -1, 0);
		Sprite<SpriteRenderer>(confirm).gameObject.AddComponent<resetSave>();
		confirm.SetActive(false);

		GameObject paletteList = Make("palettes", menu.transform, null, 0, 0, 2);
		foreach (var pair in palettes)
		{
			GameObject entry = Make(pair.Key, paletteList.transform, null, 0, -paletteList.transform.childCount, 0);
			Sprite<SpriteRenderer>(entry).gameObject.AddComponent<linkToPalette>().palette = pair.Value;
			Make("lock", entry.transform).AddComponent<SpriteRenderer>();
		}
		var paletteMenu = paletteList.AddComponent<palettesList>();
		paletteMenu.curve = Curve();

		Make("items parent", null, "objctParent");
		GameObject items = Make("items", menu.transform, null, 0, 0, 2);
		GameObject achievements = Make("menuAchievement", menu.transform, null, 0, 0, 2);
		foreach (string name in achievementNames)
		{
			GameObject entry = Make(name, achievements.transform, null, 0, -achievements.transform.childCount, 0);
			entry.AddComponent<BoxCollider>();
			entry.AddComponent<linkToItem>();
			Make("mesh", entry.transform).AddComponent<MeshRenderer>();
			Make("locked", entry.transform).AddComponent<SpriteRenderer>();
		}

		// The cursor, a child of the main camera.
		GameObject cursor = Make("cursor", cam.transform, null, 0, 0, 1);
		cursor.AddComponent<MeshRenderer>();
		cursor.AddComponent<cursorColor>().moveCurve = Curve();

		// The objects to turn: the title is held first; the others wait in the stock.
		GameObject obj = Make("object");
		obj.AddComponent<BoxCollider>().size = new Vector3(4, 4, 4);
		GameObject rotator = Make("empty for rotate");
		GameObject title = Make("_TITLE", null, "object");
		GameObject stock = Make("_stockObjs", null, null, 0, -100, 0);
		title.AddComponent<ObjectRotate>().id = C.OBJ_TITLE;
		Face(title);
		Make("title text", title.transform).AddComponent<TextMesh>().gameObject.AddComponent<txtColor>();

		GameObject candle = StockItem("candle", C.OBJ_CANDLE);
		Make("particleFume", candle.transform).AddComponent<ParticleSystem>();
		Make("particleFlame", candle.transform).AddComponent<ParticleSystem>().enableEmission = false;
		GameObject tv = StockItem("tv", C.OBJ_TV_MATIN);
		Make("TVscreen", tv.transform).AddComponent<MeshRenderer>();
		GameObject alarm = StockItem("alarmClock", C.OBJ_REVEIL);
		Make("digits", alarm.transform).AddComponent<MeshRenderer>().gameObject.AddComponent<AudioSource>();
		alarm.AddComponent<alarmClockBlink>();
		GameObject dumpster = StockItem("dumpster", C.OBJ_CORBEILLE);
		StockItem("cat", C.OBJ_CHAT);
		StockItem("crown", C.OBJ_CROWN);

		foreach (var (go, palette) in new[] { (candle, "palette candle"), (tv, "palette tv"), (alarm, "palette alarmClock"), (dumpster, "palette dumpster") })
		{
			var react = go.AddComponent<clicReact>();
			react.obj = go.name;
			react.linkedPalette = paletteList.transform.Find(palette);
		}
		GameObject paper = Make("paper");
		paper.isPrefab = true;
		paper.AddComponent<Rigidbody>().mass = 20;
		paper.AddComponent<BoxCollider>();
		paper.AddComponent<AudioSource>();
		paper.AddComponent<PaperBall>();
		dumpster.GetComponent<clicReact>().paperPrefab = paper;
		var basket = Make("basket", null, null, 0, -1.5f, -6.5f).AddComponent<BoxCollider>();
		basket.isTrigger = true;
		basket.size = new Vector3(6, 4, 4);

		GameObject[] stockObjects = stock.transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
		foreach (GameObject go in stockObjects) go.GetComponent<MeshRenderer>().sharedMaterial = objMaterial;
		// Every face leads on to all the other stock objects, the locked ones first, in stock order.
		foreach (GameObject holder in new[] { title }.Concat(stockObjects))
			Lead(holder, stockObjects.Where(o => o != holder).ToArray());

		foreach (GameObject go in new[] { title }.Concat(stockObjects))
		{
			GameObject entry = Make(go.name, items.transform, null, 0, -items.transform.childCount, 0);
			entry.AddComponent<BoxCollider>();
			entry.AddComponent<linkToItem>().item = go.transform;
			Make("mesh", entry.transform).AddComponent<MeshRenderer>();
			Make("locked", entry.transform).AddComponent<SpriteRenderer>();
		}
		items.AddComponent<itemsList>().curve = Curve();
		achievements.AddComponent<itemsList>().curve = Curve();

		var rotate = obj.AddComponent<mouseRotate>();
		rotate.firstItem = title.transform;
		rotate.stockObjs = stock.transform;
		rotate.newTransform = rotator.transform;

		GameObject credit = Make("credits", null, null, 0, -3, 0);
		credit.AddComponent<BoxCollider>();
		credit.AddComponent<MeshFilter>();
		credit.AddComponent<MeshRenderer>();
		credit.AddComponent<credits>().mvmntCurve = Curve();
		Make("flash", cam.transform, null, 0, 0, 0.5f).AddComponent<MeshRenderer>().gameObject.AddComponent<resetFlash>();

		GameObject manager = Make("AchievementManager");
		manager.AddComponent<AudioSource>();
		foreach (string music in new[] { "MusicAppart", "MusicKalei", "MusicBoulot", "MusicChill" })
			Make(music, manager.transform).AddComponent<AudioSource>().volume = music == "MusicBoulot" ? 0.39f : 0.35f;
		var achievementManager = manager.AddComponent<AchievementManager>();
		achievementManager.menuAchievement = achievements.GetComponent<itemsList>();
		achievementManager.butChest = main.transform.Find("chest").GetComponent<mainButton>();

		GameObject kaleido = Make("kaleidoscope", null, null, 0, 0, 5);
		var kaleidoscope = kaleido.AddComponent<Kaleidoscope>();
		kaleidoscope.quadKalei = Make("quad", kaleido.transform).transform;
		kaleidoscope.backgroundKalei = Make("background", kaleido.transform).transform;
		kaleidoscope.quadKalei.gameObject.AddComponent<MeshRenderer>();
		kaleidoscope.backgroundKalei.gameObject.AddComponent<MeshRenderer>();
		kaleidoscope.gradient1 = Make("gradient1", null, null, 0, 0, 6);
		kaleidoscope.gradient2 = Make("gradient2", null, null, 0, 0, 6);
		foreach (GameObject gradient in new[] { kaleidoscope.gradient1, kaleidoscope.gradient2 })
		{
			gradient.AddComponent<SpriteRenderer>();
			gradient.AddComponent<spriteColor_gradient>();
		}
		Make("logo", null, null, 0, 3, 0).AddComponent<SpriteRenderer>().gameObject.AddComponent<spriteColor>();

		Make("stateManager").AddComponent<stateManager>();
		GameObject expo = Make("expoTimerReset");
		Make("warning", expo.transform).SetActive(false);
		expo.AddComponent<expoTimerReset>();
		Make("quit").AddComponent<quitAfterEscapeForTime>();

		// Recolouring needs the cursor, the menu and the sprites started; loading the save needs the
		// lists and the recolouring started.
		var colors = cam.AddComponent<colorCam>();
		colors.texture = palettes["default"];
		colors.mats = new[] { objMaterial };
		cam.AddComponent<orthoZoom>();
		obj.AddComponent<saveManagerBACKUP>();
	}
}
