/*
 * Checks how drags, clicks and touches turn the held object, and how a turn switches it to the
 * next object. Lead wires a face to the objects it leads to, and TurnTo waits for the switch, so a
 * fact can chain switches. Rotate reads the mouseRotate on "object", whose lockedObjs list is the
 * pool checked after switches. Other facts cover start-up colouring, music tied to switches, click
 * tolerance and older turner components.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TurnTests : GameTest
{
	/// <summary>
	/// Looked up on every use, so it always finds the current object.
	/// </summary>
	static mouseRotate Rotate => Find("object").GetComponent<mouseRotate>();
	static AudioSource Sound(string name) => Find(name).GetComponent<AudioSource>();

	/// <summary>The named object's face leads to these objects, in this order.</summary>
	static void Lead(string from, params string[] to) => GameScene.Lead(Find(from), to.Select(Find).ToArray());

	/// <summary>Drags a quarter turn and waits until the named object is held.</summary>
	static void TurnTo(string name)
	{
		Player.Drag(0.1f, 0, 10);
		// Stops as soon as the name is held; the assert fails if 300 frames pass first.
		for (int i = 0; i < 300 && Held() != name; i++) Host.Frame();
		Assert.Equal(name, Held());
	}

	[Fact]
	public void StartHoldsTheTitleLocksTheStockAndColoursWithTheDefaultPalette()
	{
		Start();
		Assert.Equal("_TITLE", Held());
		// At start every child of _stockObjs is locked, in child order.
		Assert.Equal(Find("_stockObjs").transform.Cast<Transform>(), Rotate.lockedObjs);
		Texture2D palette = Find("default").GetComponent<linkToPalette>().palette;
		Assert.Same(palette, Camera.main.GetComponent<colorCam>().texture);
		// Start-up colours come from fixed palette pixels: the background from (32, 0), the logo
		// and title from (0, 17), and the cursor from (31, 31) with alpha 0.
		Assert.True(Camera.main.backgroundColor == palette.GetPixel(32, 0));
		Assert.True(Find("logo").GetComponent<SpriteRenderer>().color == palette.GetPixel(0, 17));
		Assert.True(Find("title text").GetComponent<TextMesh>().color == palette.GetPixel(0, 17));
		Color cursor = Find("cursor").GetComponent<MeshRenderer>().sharedMaterial.color;
		Assert.True(cursor == new Color(palette.GetPixel(31, 31).r, palette.GetPixel(31, 31).g, palette.GetPixel(31, 31).b, 0));
		Assert.False(Find("quad").GetComponent<MeshRenderer>().enabled);
		Assert.Equal("closed", replaceInterface.currentInterfaceState);
		Assert.Equal(0, Find("palettesButton").GetComponent<SpriteRenderer>().color.a);
	}

	[Fact]
	public void DragTurnsTheTargetAtOnceAndEasesTheObjectHorizontallyOnlyAndTouchTurnsOnAndroid()
	{
		Start();
		Transform target = Find("empty for rotate").transform, obj = Find("object").transform;
		// One frame of a 0.1, 0.1 drag turns the target 10° about y and not at all about x.
		Player.Drag(0.1f, 0.1f, 1);
		Assert.Equal(10, target.eulerAngles.y, 3);
		Assert.Equal(0, target.eulerAngles.x, 3);
		// The object eases after the target: under 1° at once, and 8 to 10° after 3 s.
		Assert.InRange(obj.eulerAngles.y, 0.1f, 1);
		Host.Run(3);
		Assert.InRange(obj.eulerAngles.y, 8, 10);
		Assert.Equal(0, obj.eulerAngles.x, 3);
		// On desktop a tap of Escape does not quit; on Android the same tap does.
		Player.Key(KeyCode.Escape);
		Assert.False(Host.quitRequested);

		Application.platform = RuntimePlatform.Android;
		Player.Drag(0.1f, 0, 1);
		Assert.Equal(10, target.eulerAngles.y, 3);
		// 500 px to the left is 10.57 world units, so 10.57 degrees, at orthographic size 5.
		Player.Touch(-100, 100, 5);
		// 10 + 10.57 = 20.57.
		Assert.Equal(20.57f, target.eulerAngles.y, 1);
		Assert.Equal(0, target.eulerAngles.x, 3);
		Player.Key(KeyCode.Escape);
		Assert.True(Host.quitRequested);
	}

	[Fact]
	public void FirstSwitchBringsTheCandleHidesCreditsStartsTheDayAndMusicAndRampsVerticalTurn()
	{
		Start();
		// Set to dream first so that the switch to day can be seen.
		stateManager.currentState = "dream";
		TurnTo("candle");
		Assert.Same(Find("_stockObjs").transform, Find("_TITLE").transform.parent);
		Assert.DoesNotContain(Find("candle").transform, Rotate.lockedObjs);
		Assert.Contains(Find("tv").transform, Rotate.lockedObjs);
		Assert.Equal("day", stateManager.currentState);
		Assert.True(Sound("MusicAppart").isPlaying);
		// Vertical turning ramps up: near 0 at the switch, about half at 2.5 s, and 1 by 5.1 s.
		Assert.InRange(Rotate.ratioVertical, 0, 0.05f);
		Host.Run(2.5f);
		Assert.InRange(Rotate.ratioVertical, 0.45f, 0.55f);
		Assert.Equal(-4.5f, Find("credits").transform.position.y, 3);
		Host.Run(2.6f);
		Assert.Equal(1, Rotate.ratioVertical);
	}

	[Fact]
	public void SwitchingToIds24_34_5_19PlaysTheirMusicShowsTheKaleidoscopeAndFadesTheMainMusic()
	{
		string[] chain = { "key", "crown", "alarmClock", "hourglass" };
		Start(() =>
		{
			GameScene.StockItem("key", C.OBJ_CLE_SOIR);
			GameScene.StockItem("hourglass", C.OBJ_SABLIER);
			// Every chain member and the title lead to the whole chain in order, so each switch
			// takes the first member still locked.
			foreach (string name in chain.Append("_TITLE")) Lead(name, chain);
		});
		TurnTo("key");
		Assert.True(Sound("MusicChill").isPlaying);
		TurnTo("crown");
		Assert.True(Find("quad").GetComponent<MeshRenderer>().enabled);
		Assert.True(Sound("MusicKalei").isPlaying);
		Assert.False(Sound("MusicChill").isPlaying);
		TurnTo("alarmClock");
		Assert.True(Sound("alarmClock").isPlaying);
		Assert.False(Sound("MusicKalei").isPlaying);
		TurnTo("hourglass");
		Host.Run(0.5f);
		Assert.True(Sound("MusicAppart").isPlaying);
		// MusicAppart fades out and then stops, with its volume back at 0.35.
		Assert.InRange(Sound("MusicAppart").volume, 0.1f, 0.3f);
		Host.Run(1.1f);
		Assert.False(Sound("MusicAppart").isPlaying);
		Assert.Equal(0.35f, Sound("MusicAppart").volume);
	}

	[Fact]
	public void SwitchingAwayFromTheDumpsterDestroysItsPapersAndTheDoorPrefabArmsTheDoor()
	{
		doorsOpen door = null;
		Start(() =>
		{
			GameObject frame = GameScene.Make("frame", GameScene.StockItem("door", C.OBJ_PORTE).transform);
			frame.transform.localEulerAngles = new Vector3(0, 90, 0);
			door = frame.AddComponent<doorsOpen>();
			Lead("dumpster", "door");
		});
		Hold(Find("dumpster"));
		Host.Run(1);
		Player.Click("object");
		// Single requires that the click spawned exactly one paper.
		GameObject paper = Find("dumpster").GetComponent<clicReact>().tabPaper.Single();
		Assert.False(door.monitor);
		TurnTo("door");
		// One more frame lets the destroy take effect.
		Host.Frame();
		Assert.True(paper == null);
		Assert.Empty(Find("dumpster").GetComponent<clicReact>().tabPaper);
		Assert.True(door.monitor);
	}

	[Fact]
	public void ClickOnTheHeldObjectLightsTheCandleAndUnlocksItsPalette()
	{
		Start();
		Hold(Find("candle"));
		Player.Click("object");
		Assert.True(Find("particleFlame").GetComponent<ParticleSystem>().enableEmission);
		Host.Run(1.5f);
		Assert.True(Find("palette candle").GetComponent<linkToPalette>().isUnlocked);
	}

	[Fact]
	public void APressMovedByToleranceClicPixelsOrMoreIsNoClick()
	{
		Start();
		Hold(Find("candle"));
		var flame = Find("particleFlame").GetComponent<ParticleSystem>();
		Player.Drag(0, 0.1f, 5);
		Assert.False(flame.enableEmission);
		Player.Drag(0, 0.1f, 4);
		Assert.True(flame.enableEmission);
	}

	[Fact]
	public void ALockedObjectOfTheFaceIsChosenBeforeRandomOnes()
	{
		Start(() =>
		{
			Lead("_TITLE", "tv", "candle");
			Lead("tv", "tv", "candle", "alarmClock");
			Lead("candle", "tv");
		});
		// Only tv and candle are ever held, so both end up out of lockedObjs.
		TurnTo("tv");
		TurnTo("candle");
		TurnTo("tv");
		Assert.Equal(new[] { "alarmClock", "dumpster", "cat", "crown" }, Rotate.lockedObjs.Select(t => t.name));
	}

	[Fact]
	public void ASwitchIsReArmedOnlyAfterTheLastFaceLeavesTheCone()
	{
		// Rings and mirrors keep the old object's rotation, so they arrive with a face already aligned.
		Start(() =>
		{
			GameScene.StockItem("ring", C.OBJ_BAGUE);
			GameScene.StockItem("mirror", C.OBJ_MIROIR);
			Lead("_TITLE", "ring");
			Lead("ring", "mirror");
		});
		// 9 frames × 10° = 90°, which brings the ring.
		Player.Drag(0.1f, 0, 9);
		Host.Run(6);
		Assert.Equal("ring", Held());
		Assert.InRange(Find("object").transform.eulerAngles.y, 88, 90);
		// A further 10° does not switch again; only the drag back gives the mirror.
		Player.Drag(0.1f, 0, 1);
		Host.Run(3);
		Assert.Equal("ring", Held());
		Player.Drag(-0.1f, 0, 1);
		Host.Run(3);
		Assert.Equal("mirror", Held());
	}

	[Fact]
	public void OlderTurnersTurnOnDragAndSwapMeshesWhenFacingAnAngle()
	{
		Mesh tv = new Mesh();
		GameObject old = null, alt = null;
		Start(() =>
		{
			old = GameScene.Make("old");
			old.AddComponent<MeshFilter>();
			old.AddComponent<mouseRotate_BACKUP>().newTransform = GameScene.Make("old target").transform;
			GameObject angle = GameScene.Make("angle", null, "trAngle");
			angle.transform.localEulerAngles = new Vector3(0, 30, 0);
			var list = angle.AddComponent<listMeshes>();
			list.meshes = new[] { tv };
			list.meshesNames = new[] { "tv" };
			alt = GameScene.Make("alt");
			alt.AddComponent<MeshFilter>();
			alt.AddComponent<Rigidbody>();
			alt.AddComponent<mouseRotate_alt>();
		});
		mouseRotate.canTurn = false;
		// Facing the angle while rolled strongly is too much tilt to switch.
		Transform target = old.GetComponent<mouseRotate_BACKUP>().newTransform;
		target.rotation = Quaternion.Euler(0, 30, 60);
		Host.Run(0.2f);
		target.rotation = Quaternion.identity;
		Host.Run(0.2f);
		Assert.Null(old.GetComponent<MeshFilter>().mesh);
		Assert.StartsWith("model", alt.GetComponent<MeshFilter>().mesh.name);
		// Fifteen frames of drag on old turn it to face the 30° angle, which swaps its mesh to tv.
		Player.Drag(1, 0, 15, "old");
		Assert.Equal(30, old.transform.eulerAngles.y, 0);
		Assert.Same(tv, old.GetComponent<MeshFilter>().mesh);

		alt.GetComponent<MeshFilter>().mesh = null;
		Player.Drag(5, 0, 10, "alt");
		// The drag spins the rigidbody, and the mesh comes back only once it faces forward again.
		Assert.True(alt.GetComponent<Rigidbody>().angularVelocity.y > 1);
		Assert.Null(alt.GetComponent<MeshFilter>().mesh);
		// A full turn brings it back to face forward.
		Host.Run(4);
		Assert.StartsWith("model", alt.GetComponent<MeshFilter>().mesh.name);
	}

	[Fact]
	public void TestMatchRotationTurnsItsGameObjectChildOntoTheTarget()
	{
		Transform face = null, child = null;
		Start(() =>
		{
			GameObject holder = GameScene.Make("holder");
			holder.transform.localEulerAngles = new Vector3(0, 40, 0);
			face = GameScene.Make("face", holder.transform).transform;
			face.localEulerAngles = new Vector3(0, 270, 0);
			GameObject match = GameScene.Make("match");
			child = GameScene.Make("GameObject", match.transform).transform;
			child.localEulerAngles = new Vector3(30, 0, 0);
			match.AddComponent<testMatchRotation>().targetSwitchTr = face;
		});
		// Matched at start and again one frame after the face's parent turns, so the child follows
		// each frame.
		Assert.True(child.rotation == face.rotation);
		face.parent.Rotate(20, 0, 10);
		Host.Frame();
		Assert.True(child.rotation == face.rotation);
	}
}
