/*
 * Drives scripted transitions: the key box and its keyhole, the door, the kaleidoscope, the flash
 * with its ghost cursor, and the buffer scene. Most facts build extra objects in the Start
 * callback through GameScene, hold or drag them, step Host time, and assert on transforms,
 * renderers, music and the camera colour. WhileBlocked is the shared wait. A transition clears
 * mouseRotate.canTurn, and WhileBlocked steps frames until turning is allowed again, which marks
 * the end of the transition.
 */
using UnityEngine;
using Xunit;

public class TransitionTests : GameTest
{
	[Fact]
	public void KeyBoxFliesApartArmsTheKeyholeAndCoughsOnTheNextClicks()
	{
		keySwitcher keyhole = null;
		Start(() => keyhole = KeyBox(0));
		Transform box = keyhole.transform.parent, top = box.Find("boxTop"), btm = box.Find("boxBtm"), exhaust = box.Find("exhaust");
		var smoke = exhaust.GetComponentInChildren<ParticleSystem>();
		Hold(box.gameObject);
		Player.Click("object");
		Host.Run(0.5f);
		// Once the box opens, the lid is unparented and the two halves are pushed past z 3 and −3.
		Assert.Null(top.parent);
		Assert.True(top.position.z > 3 && btm.position.z < -3);
		Player.Click("object"); // not monitoring yet: a cough
		Player.Click("object"); // none again within 2.5 s
		Assert.Equal(1, smoke.particleCount);
		Host.Run(0.5f);
		// The exhaust scale changes while the cough plays.
		Assert.NotEqual(1f, exhaust.localScale.x);
		Host.Run(1.5f);
		Assert.Equal(2, smoke.particleCount);
		// By now the lid has shrunk to nothing and is back under the box.
		Assert.Equal(Vector3.zero, top.localScale);
		Assert.Same(box, top.parent);
		Assert.False(mouseRotate.canTurn); // the armed keyhole faced forward: its transition blocks coughs
		Player.Click("object");
		Assert.Equal(2, smoke.particleCount);
		WhileBlocked();
		// Once the keyhole transition has ended and turning is allowed again, a click coughs
		// again.
		Player.Click("object");
		Assert.Equal(3, smoke.particleCount);
	}

	[Fact]
	public void KeyholeFacingForwardSnapsOpensRecoloursRevealsTheNextObjectAndResets()
	{
		keySwitcher keyhole = null;
		// A yaw of 6 leaves the keyhole off forward; the fact checks that it snaps to within
		// 0.01°.
		Start(() => keyhole = KeyBox(6));
		// With these set, the cat is the held object when the transition ends, as the last
		// assertions show.
		keyhole.forceTRatend = true;
		keyhole.forceToObj = Find("cat").transform;
		Texture2D tv = Find("palette tv").GetComponent<linkToPalette>().palette;
		// Stored so the fact can show the background stays unchanged until the transition ends.
		Color background = Camera.main.backgroundColor;
		Renderer hole = keyhole.holeShape.GetComponent<Renderer>(), next = keyhole.nextObj.GetComponent<Renderer>(), key = keyhole.key.GetComponent<Renderer>();
		AudioSource appart = Music("MusicAppart");
		appart.Play();
		Hold(keyhole.transform.parent.gameObject);
		Player.Click("object"); // opens the box, which arms the keyhole a second later
		Host.Run(1.5f);
		Assert.False(mouseRotate.canTurn);
		Assert.True(Vector3.Angle(keyhole.transform.forward, Vector3.forward) < 0.01f);
		// MusicAppart fades during the keyhole transition.
		Assert.True(appart.volume < 0.3f);
		Host.Run(1.5f);
		// At 3 s the camera already uses the tv palette texture, but the background still has the
		// old colour. The background switches only once the transition ends.
		Assert.Same(tv, Camera.main.GetComponent<colorCam>().mats[0].mainTexture);
		Assert.True(background == Camera.main.backgroundColor);
		Assert.Equal("dream", stateManager.currentState);
		Assert.True(next.enabled);
		Assert.False(key.enabled);
		Assert.False(appart.isPlaying);
		Assert.Equal(0.35f, appart.volume);
		Assert.True(Music("MusicBoulot").isPlaying);
		WhileBlocked();
		Assert.True(tv.GetPixel(32, 0) == Camera.main.backgroundColor);
		// At the end, the next object is scaled to −1 and the hole is grown past 30 and hidden.
		Assert.Equal(-Vector3.one, keyhole.nextObj.localScale);
		Assert.True(keyhole.holeShape.localScale.x > 30 && !hole.enabled);
		Assert.Equal("cat", Held());
		// After 0.04 s more the pieces are restored: the hole and key are shown, and the next
		// object is hidden at its starting scale of 0.5.
		Host.Run(0.04f);
		Assert.True(hole.enabled && key.enabled && !next.enabled);
		Assert.Equal(0.5f, keyhole.nextObj.localScale.x);
	}

	[Fact]
	public void DoorReachedByATurnAlignsZoomsRecoloursSwapsMusicAndHandsOver()
	{
		doorsOpen door = null;
		Start(() =>
		{
			Transform item = GameScene.StockItem("door", 40).transform;
			door = GameScene.Make("doors", item).AddComponent<doorsOpen>();
			door.gameObject.AddComponent<Animator>();
			door.gameObject.AddComponent<AudioSource>();
			door.objToZoom = GameScene.Make("office", item).transform;
			door.background = GameScene.Make("corridor", item).transform;
			door.objToForceSwitch = GameObject.Find("cat").transform;
			door.zoomCurve = AnimationCurve.Linear(0, 0, 1, 1);
			door.linkedPalette = GameObject.Find("palette dumpster").transform;
			// The title's out face lists the door's in child as its prefab, so turning away from
			// the title brings the door.
			var face = GameObject.Find("_TITLE").transform.Find("out").GetComponent<switchAxis>();
			face.prefabs = new[] { item.Find("in") };
			face.prefabNames = new[] { "door" };
		});
		AudioSource boulot = Music("MusicBoulot");
		boulot.Play();
		Player.Drag(0.1f, 0, 10);
		// Steps at most 300 frames, stopping once a transition blocks turning.
		for (int i = 0; i < 300 && mouseRotate.canTurn; i++) Host.Frame();
		Assert.Equal("door", Held());
		Host.Run(0.5f);
		Assert.False(mouseRotate.canTurn);
		Assert.True(Vector3.Angle(door.transform.forward, Vector3.forward) < 0.01f);
		// The corridor is scaled up while the door zooms.
		Assert.True(door.background.localScale.x > 1.5f);
		Assert.True(boulot.volume < 0.39f);
		Assert.True(Music("MusicAppart").isPlaying);
		Host.Run(1.5f);
		Assert.False(boulot.isPlaying);
		// Once the fade is done, MusicBoulot stops and its volume is restored to 0.39.
		Assert.Equal(0.39f, boulot.volume);
		Host.Run(1f);
		Assert.True(door.linkedPalette.GetComponent<linkToPalette>().palette.GetPixel(32, 0) == Camera.main.backgroundColor);
		Assert.InRange(door.objToZoom.localScale.x, 0.1f, 0.9f);
		WhileBlocked();
		Assert.Equal("cat", Held());
		Assert.Equal(Vector3.one, door.background.localScale);
		Assert.Equal(Vector3.zero, door.objToZoom.localScale);
		// The Animator received poot and then reset, in that order.
		Assert.Equal(new[] { "poot", "reset" }, door.GetComponent<Animator>().triggers);
	}

	[Fact]
	public void KaleidoscopeShowsTurnsByTheLargerDragAxisDriftsAndHides()
	{
		Start();
		Kaleidoscope k = Kaleidoscope.get;
		Transform quad = k.quadKalei;
		k.show();
		// show enables the quad and background renderers and disables both gradients; hide
		// reverses all four.
		Assert.Equal(new[] { true, true, false, false }, Shown(k));
		// y leads: 0.8° a frame for 10 frames, plus 0.08° of drift a frame for 12
		Player.Drag(0, 0.1f, 10);
		// 10 × 0.8 + 12 × 0.08 = 8 + 0.96 = 8.96.
		Assert.Equal(8.96f, Spin(quad), 2);
		// x leads, negative: back by 0.894° a frame, and the drift turns with it
		Player.Drag(-0.1f, 0.05f, 10);
		Assert.Equal(-0.78f, Spin(quad), 2);
		Host.Run(1);
		// Over one second the drift adds −4°, so it now turns backwards at 4° a second.
		Assert.Equal(-4.78f, Spin(quad), 2);
		k.hide();
		Host.Run(1);
		// hide brings the quad back to its show-time orientation, a spin of 0.
		Assert.Equal(0, Spin(quad), 3);
		Assert.Equal(new[] { false, false, true, true }, Shown(k));
	}

	[Fact]
	public void FlashFadesQuadraticallyAndTheGhostCursorAppearsDriftsPulsesAndHides()
	{
		Start();
		Material flash = Find("flash").GetComponent<Renderer>().sharedMaterial;
		// The fade is quadratic. Halfway through the 1 s flash, the alpha is (1 − 0.5)² = 0.25; at
		// 1 s it is clear.
		Find("flash").GetComponent<resetFlash>().flash(1);
		Host.Run(0.5f);
		Assert.True(flash.color == new Color(0, 0, 0, 0.25f));
		Host.Run(0.5f);
		Assert.True(flash.color == Color.clear);

		var cursor = Object.FindObjectOfType<cursorColor>();
		Material ghost = cursor.GetComponent<Renderer>().sharedMaterial;
		Color tint = Camera.main.GetComponent<colorCam>().texture.GetPixel(31, 31);
		// With the mouse at the top-right corner, the ghost appears there within 0.3 s.
		Input.mousePosition = new Vector3(Screen.width, Screen.height, 1);
		Vector3 corner = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		cursor.clickGhost();
		Host.Run(0.3f);
		Assert.True((corner - cursor.transform.position).magnitude < 0.01f);
		Host.Run(0.4f);
		// By 0.7 s the ghost's alpha is 0.5, using the tint from pixel (31, 31) of the camera
		// palette.
		Assert.True(ghost.color == new Color(tint.r, tint.g, tint.b, 0.5f));
		Host.Run(1.72f); // half way through the pulse
		// By mid-pulse the ghost has drifted near the origin, with alpha 1, scale 0.9 and texture
		// offset −0.5.
		Assert.True(((Vector2)cursor.transform.position).magnitude < 0.15f);
		Assert.Equal(1, ghost.color.a);
		Assert.Equal(0.9f, cursor.transform.localScale.x, 2);
		Assert.Equal(-0.5f, ghost.mainTextureOffset.y, 2);
		Host.Run(1f);
		Assert.Equal(0.5f, ghost.color.a, 2);
		cursor.hide();
		Host.Run(0.2f);
		// hide fades the alpha to 0 within 0.2 s and keeps the tint.
		Assert.True(ghost.color == new Color(tint.r, tint.g, tint.b, 0));
	}

	[Fact]
	public void BufferSceneReloadsSceneZeroWhereAndroidHidesObjectsAndDropsEveryOtherBody()
	{
		Start(() =>
		{
			GameScene.Make("desktop only").AddComponent<disableIfAndroid>();
			GameObject pills = GameScene.Make("pill jar");
			for (int i = 0; i < 4; i++) GameScene.Make("pill" + i, pills.transform).AddComponent<Rigidbody>().isKinematic = true;
			pills.AddComponent<freezeRigidBodies>();
			pills.AddComponent<rigidbodiesArray>();
			var shelf = GameScene.Make("shelf").AddComponent<MeshRenderer>();
			shelf.sharedMaterials = new[] { new Material(), new Material() };
			shelf.gameObject.AddComponent<SetRenderQueue>();
		});
		Assert.True(Find("desktop only").activeSelf);
		// rigidbodiesArray collects all four bodies from the jar's children.
		Assert.Equal(4, Find("pill jar").GetComponent<rigidbodiesArray>().rbodies.Length);
		// one queue for two materials: the second keeps its own
		Material[] shelf = Find("shelf").GetComponent<Renderer>().sharedMaterials;
		Assert.Equal(new[] { 3000, 2000 }, new[] { shelf[0].renderQueue, shelf[1].renderQueue });

		// Adds a scene whose only object is the buffer, which is then loaded as level 1.
		Host.scenes.Add(() => GameScene.Make("buffer").AddComponent<bufferScene>());
		Application.platform = RuntimePlatform.Android;
		Application.LoadLevel(1);
		Host.Run(0.06f); // the buffer scene comes, loads scene 0, which starts
		Assert.Null(Find("buffer"));
		Assert.False(Find("desktop only").activeSelf);
		// On Android the reloaded jar keeps only pill1 and pill3, so every other body is dropped.
		Assert.Equal(new[] { "pill1", "pill3" }, System.Array.ConvertAll(Find("pill jar").GetComponentsInChildren<Rigidbody>(), b => b.name));
	}

	/// <summary>
	/// Builds a stock item holding every part keySwitcher reads: lid, base, an exhaust with smoke,
	/// and a keyhole turned by yaw with its hole, key and next object. Linear curves keep the
	/// timings predictable, and the tv palette and dream state are what the keyhole switches to.
	/// </summary>
	static keySwitcher KeyBox(float yaw)
	{
		Transform box = GameScene.StockItem("keyBox", 12).transform;
		box.gameObject.AddComponent<clicReact>().obj = "keyBox";
		GameScene.Make("boxTop", box);
		GameScene.Make("boxBtm", box);
		GameObject exhaust = GameScene.Make("exhaust", box);
		exhaust.AddComponent<AudioSource>();
		GameScene.Make("smoke", exhaust.transform).AddComponent<ParticleSystem>();
		GameObject hole = GameScene.Make("keyhole", box);
		hole.transform.localEulerAngles = new Vector3(0, yaw, 0);
		hole.AddComponent<AudioSource>();
		var keyhole = hole.AddComponent<keySwitcher>();
		keyhole.holeShape = Part("hole", box);
		keyhole.key = Part("key", box);
		keyhole.nextObj = Part("office", box);
		keyhole.nextObj.localPosition = new Vector3(0, 0, 2);
		keyhole.nextObj.localScale = Vector3.one * 0.5f;
		keyhole.holeCurve = keyhole.objCurve = AnimationCurve.Linear(0, 0, 1, 1);
		keyhole.linkedPalette = GameObject.Find("palette tv").transform;
		keyhole.nextState = "dream";
		return keyhole;
	}

	static Transform Part(string name, Transform parent) => GameScene.Make(name, parent).AddComponent<MeshRenderer>().transform;

	/// <summary>
	/// The music sources are children of AchievementManager.get.
	/// </summary>
	static AudioSource Music(string name) => AchievementManager.get.transform.Find(name).GetComponent<AudioSource>();

	static void WhileBlocked()
	{
		// Waits at most 400 frames; the assert fails if turning has not come back by then.
		for (int i = 0; i < 400 && !mouseRotate.canTurn; i++) Host.Frame();
		Assert.True(mouseRotate.canTurn);
	}

	static bool[] Shown(Kaleidoscope k) => System.Array.ConvertAll(new Component[] { k.quadKalei, k.backgroundKalei, k.gradient1.transform, k.gradient2.transform }, c => c.GetComponent<Renderer>().enabled);

	// The quad's turn about its own axis since show()
	static float Spin(Transform quad)
	{
		// Removes the reference rotation Euler(0, 180, 116) and reads the remaining z. Angles
		// above 180 are mapped to negatives, so 350 becomes −10.
		float z = (Quaternion.Inverse(Quaternion.Euler(0, 180, 116)) * quad.rotation).eulerAngles.z;
		return z > 180 ? z - 360 : z;
	}
}
