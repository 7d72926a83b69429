/*
 * Checks the click reactions of scene items and of items built here: what changes at once, what
 * changes over time, and what holding another item resets. Reacting builds a clicReact item, and
 * Palette and Colors read textures. Gaps measures the spacing between changes of a watched value
 * frame by frame, and AssertFlash checks how the flash fades. Tests that build items do so in the
 * action passed to Start and keep references through captured locals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ReactionTests : GameTest
{
	/// <summary>A stock item that reacts to clicks as obj, linked to a palette of the list.</summary>
	static GameObject Reacting(string obj, int id)
	{
		GameObject go = GameScene.StockItem(obj, id);
		var react = go.AddComponent<clicReact>();
		react.obj = obj;
		// Every item built here links to the tv palette, which the bulb test expects as its dream
		// texture.
		react.linkedPalette = GameObject.Find("palettes").transform.Find("palette tv");
		return go;
	}

	static Texture2D Palette(string name) => Find(name).GetComponent<linkToPalette>().palette;

	static colorCam Colors() => Camera.main.GetComponent<colorCam>();

	/// <summary>The seconds between the changes of what look reads, from act on.</summary>
	static float[] Gaps(Func<object> look, Action act, float seconds)
	{
		var times = new List<float>();
		// The value is read before act runs, so a change that act makes at once is recorded at the
		// current time, and the gaps start from that change.
		object last = look();
		act?.Invoke();
		// Takes round(seconds / frameTime) + 1 samples with one frame between each. For example, 1
		// s at a 0.02 s frame time gives 51 samples over 50 frames.
		for (int i = (int)Math.Round(seconds / Host.frameTime); i >= 0; i--)
		{
			if (!Equals(look(), last)) { last = look(); times.Add(Time.time); }
			if (i > 0) Host.Frame();
		}
		// Pairs each change time with the next one, so changes at 0.3, 0.6 and 0.9 s give [0.3,
		// 0.3], and fewer than two changes give an empty array. Rounding to 0.01 absorbs
		// frame-time drift.
		return times.Zip(times.Skip(1), (a, b) => (float)Math.Round(b - a, 2)).ToArray();
	}

	/// <summary>The flash is black at once, still showing shortly before the time given and clear after it.</summary>
	static void AssertFlash(float seconds)
	{
		Material flash = Find("flash").GetComponent<Renderer>().sharedMaterial;
		Assert.Equal(1, flash.color.a);
		// For 0.5 this reads the alpha straight away, then at 0.4 s and at 0.54 s.
		Host.Run(seconds - 0.1f);
		Assert.True(flash.color.a > 0);
		Host.Run(0.14f);
		Assert.Equal(0, flash.color.a);
	}

	[Fact]
	public void CandleLightsTurnsDayTakesItsPaletteAndFlashesHalfASecond()
	{
		Start();
		GameObject candle = Find("candle");
		Hold(candle);
		stateManager.changeState("dream");
		// The click lights the flame and moves the state from dream to day, with the candle
		// palette and its background applied at once. The palette reads unlocked only after the
		// flash and a second more.
		Player.Click("object");
		Assert.True(candle.transform.Find("particleFlame").GetComponent<ParticleSystem>().enableEmission);
		Assert.Equal("day", stateManager.currentState);
		Assert.Same(Palette("palette candle"), Colors().texture);
		Assert.True(Palette("palette candle").GetPixel(32, 0) == Camera.main.backgroundColor);
		AssertFlash(0.5f);
		Host.Run(1);
		Assert.True(Find("palette candle").GetComponent<linkToPalette>().isUnlocked);
	}

	[Fact]
	public void TvPlaysChannelTwoOrThreeThenOneWithASoundAndResetReplaysOne()
	{
		Start();
		GameObject tv = Find("tv");
		Hold(tv);
		Renderer screen = tv.transform.Find("TVscreen").GetComponent<Renderer>();
		AudioSource sound = tv.GetComponent<AudioSource>();
		// Gaps starts with the click, so the first gap is the first channel's frame time.
		float[] gaps = Gaps(() => screen.sharedMaterial.mainTexture, () => Player.Click("object"), 1);
		// channel 2 (0.1 s a frame) or 3 (0.15 s, so 8 frames), then channel 1 (0.04 s)
		Assert.Contains(gaps[0], new[] { 0.1f, 0.16f });
		// Three gaps of the first channel come before two of channel one.
		Assert.Equal(new[] { gaps[0], gaps[0], gaps[0], 0.04f, 0.04f }, gaps);
		Assert.True(sound.isPlaying);
		// The pitch is set a little below 1.
		Assert.InRange(sound.pitch, 0.9f, 0.9999f);
		Texture lastOfChannel1 = screen.sharedMaterial.mainTexture;
		// Holding another item first shows a different texture, and within 0.1 s the screen is
		// back on channel one's last frame.
		Hold(Find("candle"));
		Assert.NotSame(lastOfChannel1, screen.sharedMaterial.mainTexture);
		Host.Run(0.1f);
		Assert.Same(lastOfChannel1, screen.sharedMaterial.mainTexture);
	}

	[Fact]
	public void BulbTogglesDreamAndDayWithPaletteMusicStateAndLight()
	{
		GameObject bulb = null, glow = null;
		var lightMat = new Material();
		Mesh dreamMesh = new Mesh();
		Start(() =>
		{
			bulb = Reacting("bulb", C.OBJ_AMPOULE);
			bulb.GetComponent<MeshRenderer>().sharedMaterial = GameObject.Find("candle").GetComponent<MeshRenderer>().sharedMaterial;
			bulb.GetComponent<clicReact>().bulbLightMat = lightMat;
			GameScene.Make("bulb_light", bulb.transform).AddComponent<MeshRenderer>();
			glow = GameScene.Make("glow", bulb.transform);
			var swap = bulb.AddComponent<activateOrDesactivateGo>();
			swap.objectToActivate = glow;
			swap.stateToActivateObj = "dream";
			var uv = bulb.AddComponent<alternativeUV>();
			uv.defaultMesh = new Mesh();
			uv.altMesh = dreamMesh;
			uv.statesToDisplayAltUv = new[] { "dream" };
		});
		Hold(bulb);
		AudioSource music = Find("MusicAppart").GetComponent<AudioSource>();
		music.Play();
		Material cursor = Find("cursor").GetComponent<Renderer>().sharedMaterial;
		Find("cursor").GetComponent<cursorColor>().clickGhost();
		Host.Run(1);
		// The click enters dream: the tv palette goes on the camera and the light material, the
		// music stops, the glow is active, the dream mesh shows, and the light child shares the
		// bulb's material.
		Player.Click("object");
		Assert.Equal("dream", stateManager.currentState);
		Assert.Same(Palette("palette tv"), Colors().texture);
		Assert.False(music.isPlaying);
		Assert.True(glow.activeSelf);
		Assert.Same(dreamMesh, bulb.GetComponent<MeshFilter>().mesh);
		Assert.Same(Palette("palette tv"), lightMat.mainTexture);
		Assert.Same(bulb.GetComponent<Renderer>().sharedMaterial, bulb.transform.Find("bulb_light").GetComponent<Renderer>().sharedMaterial);
		// Half a second after the click, the cursor whose ghost was triggered earlier has an alpha
		// of 0.
		Host.Run(0.5f);
		Assert.Equal(0, cursor.color.a);
		// A second click returns to day with the skin palette, plays the music again and hides the
		// glow.
		Player.Click("object");
		Assert.Equal("day", stateManager.currentState);
		Assert.Same(Palette("skin"), Colors().texture);
		Assert.True(music.isPlaying);
		Assert.False(glow.activeSelf);
	}

	[Fact]
	public void FirefliesBreakWithParticlesAndASecondFlashThenResetRestoresThem()
	{
		GameObject flies = null;
		Start(() =>
		{
			flies = Reacting("fireflies", C.OBJ_LUCIOLES);
			GameScene.Make("ini", flies.transform);
			GameObject broken = GameScene.Make("broken", flies.transform);
			// The sparks start stopped, so their playing after the click comes from the reaction.
			GameScene.Make("sparks", broken.transform).AddComponent<ParticleSystem>().playOnAwake = false;
			broken.SetActive(false);
		});
		Hold(flies);
		GameObject ini = flies.transform.Find("ini").gameObject, broken = flies.transform.Find("broken").gameObject;
		// The click swaps ini for broken, plays the sparks and fades the flash over a second.
		Player.Click("object");
		ParticleSystem sparks = broken.GetComponentInChildren<ParticleSystem>();
		Assert.False(ini.activeSelf);
		Assert.True(broken.activeSelf);
		Assert.True(sparks.isPlaying);
		AssertFlash(1);
		// Reset swaps the parts back and also clears the sparks' particles, not just stopping
		// them.
		Hold(Find("candle"));
		Assert.True(ini.activeSelf);
		Assert.False(broken.activeSelf);
		Assert.False(sparks.isPlaying);
		Assert.Equal(0, sparks.particleCount);
	}

	[Fact]
	public void TrumpetPootsAndHoldsTheSwitchOneSecondLuthAlsoPlaysAndUnlocksAchievementOnce()
	{
		GameObject trumpet = null, luth = null;
		Start(() =>
		{
			trumpet = Reacting("trumpet", C.OBJ_TRUMPET);
			luth = Reacting("luth", C.OBJ_LUTH);
			foreach (GameObject go in new[] { trumpet, luth }) GameScene.Make("body", go.transform).AddComponent<Animator>();
			// The trumpet's face gets the candle's in prefab, so switching away from the trumpet
			// leads to the candle.
			var face = trumpet.transform.Find("out").GetComponent<switchAxis>();
			face.prefabs = new[] { GameObject.Find("candle").transform.Find("in") };
			face.prefabNames = new[] { "candle" };
		});
		Hold(trumpet);
		Player.Click("object");
		// The trumpet poots without its audio source playing, while the luth below does play.
		Assert.Equal(new[] { "poot" }, trumpet.GetComponentInChildren<Animator>().triggers);
		Assert.False(trumpet.GetComponent<AudioSource>().isPlaying);
		// its face turned to the camera: the switch waits for the second to end
		Find("object").transform.rotation = Find("empty for rotate").transform.rotation = Quaternion.Euler(0, 90, 0);
		// The switch waits a second after the click: the trumpet is still held at 0.9 s and the
		// candle by 1.1 s.
		Host.Run(0.9f);
		Assert.Equal("trumpet", Held());
		Host.Run(0.2f);
		Assert.Equal("candle", Held());
		// The trumpet unlocks no achievement.
		Assert.False(AchievementManager.get.checkIfUnlock(C.ACH_PLAY_LUTH));

		Hold(luth);
		Player.Click("object");
		Assert.Equal(new[] { "poot" }, luth.GetComponentInChildren<Animator>().triggers);
		Assert.True(luth.GetComponent<AudioSource>().isPlaying);
		Assert.True(AchievementManager.get.checkIfUnlock(C.ACH_PLAY_LUTH));
		AudioSource fanfare = AchievementManager.get.GetComponent<AudioSource>();
		// The fanfare plays within a second of the first luth click. A second click brings no
		// fanfare, as the achievement is already unlocked.
		Host.Run(1);
		Assert.True(fanfare.isPlaying);
		fanfare.Stop();
		Player.Click("object");
		Host.Run(1);
		Assert.False(fanfare.isPlaying);
	}

	[Fact]
	public void AlarmClockBlinksEveryFreqUntilClickedWhichWakesTheDayAndResetBlinksAgain()
	{
		// freq is set in the start action, so the blinks come every 0.3 s.
		Start(() => GameObject.Find("alarmClock").GetComponent<alarmClockBlink>().freq = 0.3f);
		GameObject alarm = Find("alarmClock");
		Renderer digits = alarm.transform.Find("digits").GetComponent<Renderer>();
		// Over 1.3 s, blinks 0.3 s apart give three gaps.
		Assert.Equal(new[] { 0.3f, 0.3f, 0.3f }, Gaps(() => digits.enabled, null, 1.3f));
		Hold(alarm);
		// Puts the scene in dream with the alarm ringing, the kaleidoscope shown and the alarm
		// palette applied, so the click has all of these to undo.
		alarm.GetComponent<AudioSource>().Play();
		stateManager.changeState("dream");
		Kaleidoscope.get.show();
		Colors().texture = Palette("palette alarmClock");
		Colors().reColor();
		// The click applies the default palette, goes to day, silences the alarm, plays the
		// digits' sound and MusicAppart, and hides the quad.
		Player.Click("object");
		Assert.Same(Palette("default"), Colors().texture);
		Assert.True(Palette("default").GetPixel(32, 0) == Camera.main.backgroundColor);
		Assert.Equal("day", stateManager.currentState);
		Assert.False(alarm.GetComponent<AudioSource>().isPlaying);
		Assert.True(digits.GetComponent<AudioSource>().isPlaying);
		Assert.True(Find("MusicAppart").GetComponent<AudioSource>().isPlaying);
		Assert.False(Find("quad").GetComponent<MeshRenderer>().enabled);
		AssertFlash(0.5f);
		// After the flash the digits stay on and stop blinking.
		Assert.True(digits.enabled);
		Assert.Empty(Gaps(() => digits.enabled, null, 1));
		Hold(Find("candle"));
		// Reset starts the blinking again, and only the first two gaps are compared.
		Assert.Equal(new[] { 0.3f, 0.3f }, Gaps(() => digits.enabled, null, 0.9f).Take(2));
	}
}
