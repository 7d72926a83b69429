/*
 * Drives the corner menu through clicks and host frames, and checks what each menu state shows,
 * moves, saves and recolours. Every test starts the scene, and most first open the menu with
 * OpenMenu. The state read from replaceInterface is what most checks follow. Clicks on interface,
 * palettesButton, chest and home move it between closed, main, palette and items. Corner gives the
 * position the menu should sit at, and Marked builds a palette whose read pixels can be told
 * apart.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// These are the music sources the home button must silence: the home test starts each one and
	/// then checks that none still plays.
	/// </summary>
	static readonly string[] musics = { "MusicAppart", "MusicKalei", "MusicBoulot", "MusicChill" };

	/// <summary>
	/// Opens the menu from closed to main and gives the slide half a second. Callers must start
	/// from closed, because a second click on interface closes the menu again.
	/// </summary>
	static void OpenMenu()
	{
		Player.Click("interface");
		Host.Run(0.5f);
	}

	// The upper-right corner of `interface cam` at the menu's depth, plus its offset.
	static Vector3 Corner()
	{
		Camera cam = Find("interface cam").GetComponent<Camera>();
		// Depth 5 makes ScreenToWorldPoint return a point 5 units in front of the camera, and the
		// half-unit offset pulls the menu in from the exact corner.
		return cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth, cam.pixelHeight, 5)) + new Vector3(-0.5f, -0.5f, 0);
	}

	// A palette with a colour of its own at each pixel the recolour reads.
	static Texture2D Marked(float v)
	{
		// Each marked pixel carries v in a different channel mix, so a recoloured target shows
		// which pixel it came from: red for (32,0), green for (0,17), blue for (0,0), and red plus
		// green for (31,31).
		var tex = new Texture2D(64, 64);
		tex.SetPixel(32, 0, new Color(v, 0, 0));
		tex.SetPixel(0, 17, new Color(0, v, 0));
		tex.SetPixel(0, 0, new Color(0, 0, v));
		tex.SetPixel(31, 31, new Color(v, v, 0));
		return tex;
	}

	[Fact]
	public void InterfaceClickSlidesTheCornerMenuInAndOutAndARotationReplacesIt()
	{
		Start();
		Transform menu = Find("interface").transform, main = menu.Find("main");
		var plus = menu.Find("plus").GetComponent<Animator>();
		var home = Find("home").GetComponent<SpriteRenderer>();
		// Vector3 == compares within Unity's small tolerance, so the position check does not need
		// exact float equality.
		Assert.True(menu.position == Corner());
		// A click from closed switches the state and the plus animator's flag at once, while the
		// panel itself slides over the next frames.
		Player.Click("interface");
		Assert.Equal("main", replaceInterface.currentInterfaceState);
		Assert.True(plus.GetBool("main"));
		Host.Run(0.24f);
		// After 0.24 s the panel is about halfway between its hidden height of 1 and its shown
		// height of 0.
		Assert.InRange(main.localPosition.y, 0.4f, 0.6f);
		Host.Run(0.3f);
		Assert.Equal(0, main.localPosition.y, 0.05);
		Assert.True(home.color.a > 0.95f);
		Player.Click("interface");
		Assert.Equal("closed", replaceInterface.currentInterfaceState);
		Assert.False(plus.GetBool("main"));
		// Closing takes about as long, and once the panel is hidden the home button is faded out
		// and its collider is off, so it cannot be clicked.
		Host.Run(0.54f);
		Assert.Equal(1, main.localPosition.y, 0.05);
		Assert.True(home.color.a < 0.05f);
		Assert.False(home.GetComponent<Collider>().enabled);

		// After a rotation on Android the menu is put back at the corner, but not within the first
		// half second. Moving it to zero beforehand shows that it was actually moved.
		Application.platform = RuntimePlatform.Android;
		Screen.orientation = ScreenOrientation.Portrait;
		menu.position = Vector3.zero;
		Host.Run(0.5f);
		Assert.True(menu.position == Vector3.zero);
		Host.Run(0.2f);
		Assert.True(menu.position == Corner());
	}

	[Fact]
	public void PalettesSlideInScrollByDragUnlockAndATapRecoloursAndSaves()
	{
		Start();
		Transform list = Find("palettes").transform;
		var candle = Find("palette candle").GetComponent<linkToPalette>();
		var colors = Camera.main.GetComponent<colorCam>();
		Texture2D start = colors.texture;
		OpenMenu();
		Player.Click("palettesButton");
		Assert.Equal("palette", replaceInterface.currentInterfaceState);
		// Once the slide has finished, the list sits at y 0 and its entries take clicks.
		Host.Run(0.6f);
		Assert.Equal(0f, list.localPosition.y);
		Assert.True(candle.GetComponent<Collider>().enabled);

		// The animated unlock needs more than 0.6 s: the palette reads unlocked, and the save
		// string is written, only after a further 0.7 s.
		candle.unlock(true);
		Host.Run(0.6f);
		Assert.Equal(0, candle.transform.childCount); // the lock slides out beside it
		Assert.False(candle.isUnlocked);
		Host.Run(0.7f);
		Assert.True(candle.isUnlocked);
		Assert.False(candle.transform.GetChild(0).GetComponent<Renderer>().enabled);
		Assert.Equal("101000", PlayerPrefs.GetString("paletteInt"));

		// Pressing and moving the pointer 200 pixels up moves the list by 2 in one frame and stops
		// the object turning until release. Releasing after a drag does not apply the palette.
		Player.Press("palette candle");
		Input.mousePosition += new Vector3(0, 200, 0);
		Host.Frame();
		Assert.Equal(2f, list.localPosition.y);
		Assert.False(mouseRotate.canTurn);
		Player.Release();
		Assert.True(mouseRotate.canTurn);
		Assert.Same(start, colors.texture);
		// A drag that starts on the candle palette moves the list on to -3.
		Player.Drag(0, -30, 10, "palette candle");
		Assert.Equal(-3f, list.localPosition.y);

		// A plain click on an unlocked palette applies its texture and saves its object name as
		// currentColor.
		Player.Click("palette candle");
		Assert.Same(candle.palette, colors.texture);
		Assert.Equal("palette candle", PlayerPrefs.GetString("currentColor"));

		// Closing slides the list out to -13 and switches the entries' colliders off again.
		Player.Click("palettesButton");
		Host.Run(0.6f);
		Assert.Equal("main", replaceInterface.currentInterfaceState);
		Assert.Equal(-13, list.localPosition.y, 0.001);
		Assert.False(candle.GetComponent<Collider>().enabled);
	}

	[Fact]
	public void TapOnALockedPaletteDoesNothing()
	{
		Start();
		var colors = Camera.main.GetComponent<colorCam>();
		Texture2D start = colors.texture;
		OpenMenu();
		Player.Click("palettesButton");
		Host.Run(0.6f);
		// The tv palette is still locked at this point, so the click changes no texture and writes
		// no currentColor key.
		Player.Click("palette tv");
		Assert.Same(start, colors.texture);
		Assert.False(PlayerPrefs.HasKey("currentColor"));
	}

	[Fact]
	public void ChestSlidesTheItemsInFirstItemUnlockedAndUnlockSavesAfterLoad()
	{
		Start();
		Transform items = Find("items").transform, achievements = Find("menuAchievement").transform;
		var list = items.GetComponent<itemsList>();
		linkToItem[] entries = items.GetComponentsInChildren<linkToItem>();
		// At a fresh start only the first entry is unlocked, and locked entries show their lock
		// sprite.
		Assert.True(entries[0].isUnlocked);
		Assert.False(entries[1].isUnlocked);
		Assert.True(entries[1].GetComponentInChildren<SpriteRenderer>().enabled);

		// An unlock made before the chest has been opened shows the mesh at once but is not yet in
		// the saved string. The unlock made after opening changes that string.
		list.unLock(entries[1].item);
		Assert.True(entries[1].GetComponentInChildren<MeshRenderer>().enabled);
		Assert.Equal("0000000", PlayerPrefs.GetString("itemsInt"));

		OpenMenu();
		Player.Click("chest");
		Assert.Equal("items", replaceInterface.currentInterfaceState);
		// After a second, both the items and the achievements lists are between -1 and 0, so the
		// chest slides both of them in.
		Host.Run(1);
		Assert.InRange(items.localPosition.y, -1, 0);
		Assert.InRange(achievements.localPosition.y, -1, 0);
		Assert.True(entries[1].GetComponent<Collider>().enabled);
		list.unLock(entries[2].item);
		Assert.Equal("1110000", PlayerPrefs.GetString("itemsInt"));

		// Closing moves the items to between -23 and -22 and switches their colliders off.
		Player.Click("chest");
		Host.Run(0.6f);
		Assert.Equal("main", replaceInterface.currentInterfaceState);
		Assert.InRange(items.localPosition.y, -23, -22);
		Assert.False(entries[1].GetComponent<Collider>().enabled);

		// With the platform set to the editor, a space key press unlocks every entry and shows its
		// mesh.
		Application.platform = RuntimePlatform.WindowsEditor;
		Player.Key(KeyCode.Space);
		Assert.All(entries, e => Assert.True(e.isUnlocked && e.GetComponentInChildren<MeshRenderer>().enabled));
	}

	[Fact]
	public void RecolourSpreadsEachPalettePixelToItsTargets()
	{
		Start();
		var colors = Camera.main.GetComponent<colorCam>();
		Texture2D before = colors.texture, first = Marked(0.2f), second = Marked(0.6f);
		var logo = Find("logo").GetComponent<SpriteRenderer>();
		var gradient = Find("gradient1").GetComponent<SpriteRenderer>();
		var text = Find("title text").GetComponent<TextMesh>();
		Material cursor = Find("cursor").GetComponent<MeshRenderer>().sharedMaterial;

		// reColorOnlyBackground sends pixel (32,0) to the camera background, (0,17) to the logo,
		// (0,0) to the gradient and (31,31) to the cursor with alpha zero. It leaves the first
		// material on the old texture.
		colors.texture = first;
		colors.reColorOnlyBackground();
		Assert.True(Camera.main.backgroundColor == first.GetPixel(32, 0));
		Assert.True(logo.color == first.GetPixel(0, 17));
		Assert.True(gradient.color == first.GetPixel(0, 0));
		Assert.True(cursor.GetColor("_Color") == new Color(0.2f, 0.2f, 0, 0));
		Assert.Same(before, colors.mats[0].mainTexture);

		// reColorWithoutBackground does the reverse: the material takes the new texture and the
		// gradient goes clear, while the background keeps the first palette's colour.
		colors.texture = second;
		colors.reColorWithoutBackground();
		Assert.Same(second, colors.mats[0].mainTexture);
		Assert.True(gradient.color == Color.clear);
		Assert.True(Camera.main.backgroundColor == first.GetPixel(32, 0));

		// reColor does both, and the title text and the home button also take pixel (0,17). Only
		// the button's RGB is compared, because its alpha follows the menu fade.
		colors.reColor();
		Assert.True(Camera.main.backgroundColor == second.GetPixel(32, 0));
		Assert.True(logo.color == second.GetPixel(0, 17));
		Assert.True(text.color == second.GetPixel(0, 17));
		Assert.True(cursor.GetColor("_Color") == new Color(0.6f, 0.6f, 0, 0));
		OpenMenu();
		Color home = Find("home").GetComponent<SpriteRenderer>().color;
		Assert.True(new Color(home.r, home.g, home.b) == second.GetPixel(0, 17));
	}

	[Fact]
	public void HomeBringsBackTheTitleCreditsDefaultPaletteDayAndSilence()
	{
		Start();
		var rotate = Find("object").GetComponent<mouseRotate>();
		var colors = Camera.main.GetComponent<colorCam>();
		Transform credits = Find("credits").transform;
		// Changes the scene first: the candle is held and clicked, which moves the palette away
		// from default, the state is set to dream, all musics play, and five seconds let the
		// credits reach -4.5.
		Host.Run(0.2f);
		Hold(Find("candle"));
		Player.Click("object");
		stateManager.changeState("dream");
		foreach (string music in musics) Find(music).GetComponent<AudioSource>().Play();
		Host.Run(5);
		Assert.Equal(-4.5f, credits.position.y, 0.001);
		Assert.NotEqual("default", colors.texture.name);

		OpenMenu();
		Player.Click("home");
		// Within 0.8 s home restores everything checked here: the title is held, there is no
		// vertical ratio, the rotate pivot is at (0, 270, 270), the credits are at -3, and the
		// default palette, day, silence and a closed menu are back.
		Host.Run(0.8f);
		Assert.Equal("_TITLE", Held());
		Assert.Equal(0, rotate.ratioVertical);
		Assert.True(Find("empty for rotate").transform.rotation == Quaternion.Euler(0, 270, 270));
		Assert.Equal(-3, credits.position.y, 0.001);
		Assert.Same(Find("default").GetComponent<linkToPalette>().palette, colors.texture);
		Assert.Equal("day", stateManager.currentState);
		Assert.DoesNotContain(musics, m => Find(m).GetComponent<AudioSource>().isPlaying);
		Assert.Equal("closed", replaceInterface.currentInterfaceState);
	}

	[Fact]
	public void FullScreenButtonTogglesTheResolutionAndReplacesTheMenu()
	{
		Start();
		Transform menu = Find("interface").transform;
		Vector3 windowed = menu.position;
		OpenMenu();
		// The full-screen flag changes at once. After 0.1 s the resolution is 1920×1080 and the
		// menu has moved to the new corner.
		Player.Click("fullScreen");
		Assert.True(Screen.fullScreen);
		Host.Run(0.1f);
		Assert.Equal((1920, 1080), (Screen.width, Screen.height));
		Assert.True(menu.position == Corner());
		Assert.NotEqual(windowed.x, menu.position.x);

		// Leaving full screen restores 630×473 and the menu's first windowed position.
		Player.Click("fullScreen");
		Assert.False(Screen.fullScreen);
		Host.Run(0.1f);
		Assert.Equal((630, 473), (Screen.width, Screen.height));
		Assert.True(menu.position == windowed);
	}

	[Fact]
	public void AchievementIdsOutsideZeroToFourAreRefusedAndReadAsUnlocked()
	{
		Start();
		AchievementManager manager = AchievementManager.get;
		// Ids -1 and 5 set no flag and open no menu, yet checkIfUnlock reports them as unlocked.
		manager.unlock(-1);
		manager.unlock(5);
		Host.Run(0.5f);
		Assert.Equal("closed", replaceInterface.currentInterfaceState);
		Assert.DoesNotContain(true, manager.listAchievements);
		Assert.True(manager.checkIfUnlock(-1));
		Assert.True(manager.checkIfUnlock(5));
		// Ids 0 and 4 still work, marking the first and the last of the five flags.
		manager.unlock(0);
		manager.unlock(4);
		Assert.Equal(new[] { true, false, false, false, true }, manager.listAchievements);
	}

	[Fact]
	public void OnlyTheCatAndTheHorseUnlockAnAchievement()
	{
		Start();
		AchievementManager manager = AchievementManager.get;
		var sound = manager.GetComponent<AudioSource>();
		// Plain ids 1 and 2, three other object constants and the title unlock nothing and play no
		// sound.
		foreach (int id in new[] { 1, 2, C.OBJ_CROWN, C.OBJ_LUTH, C.OBJ_TITLE }) manager.checkGetObject(id);
		Host.Run(0.5f);
		Assert.DoesNotContain(true, manager.listAchievements);
		Assert.False(sound.isPlaying);
		// The cat and the horse set flags 1 and 2 at once, and the sound follows within half a
		// second.
		manager.checkGetObject(C.OBJ_CHAT);
		manager.checkGetObject(C.OBJ_CHEVAL);
		Assert.Equal(new[] { false, true, true, false, false }, manager.listAchievements);
		Host.Run(0.5f);
		Assert.True(sound.isPlaying);
		sound.Stop();
		manager.checkGetObject(C.OBJ_CHAT); // already got: no second unlock
		Host.Run(0.5f);
		Assert.False(sound.isPlaying);
	}
}
