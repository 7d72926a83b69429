/*
 * Builds reacting items from stock items, with a clicReact and child parts, then holds them and
 * checks what clicks on the held object do over time. It also checks what holding another item
 * resets. Item, Plate and Dolls build these pieces and are passed to Start as its extra action.
 * The dumpster tests use the scene's own dumpster instead. FoodShown and DollsOpen read state back
 * as flag arrays in a fixed order, and ClickAndWait advances most steps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PhysicsReactionTests : GameTest
{
	/// <summary>
	/// These are the five foods in the order the plate clears them, and FoodShown returns its flags
	/// in the same order.
	/// </summary>
	static readonly string[] foods = { "steak", "potato", "mash", "bread", "vege" };

	static clicReact Item(string name, int id)
	{
		// Adds a clicReact to a stock item and sets its obj to the item's own name.
		var react = GameScene.StockItem(name, id).AddComponent<clicReact>();
		react.obj = name;
		return react;
	}

	static void Plate()
	{
		GameObject plate = Item("foodPlate", C.OBJ_REPAS).gameObject;
		foreach (string food in foods)
		{
			// Each food child gets a renderer to hide and a particle system to emit. It is named
			// foodPlate_ plus the food so that FoodShown can find it.
			GameObject go = GameScene.Make("foodPlate_" + food, plate.transform);
			go.AddComponent<MeshRenderer>();
			go.AddComponent<ParticleSystem>();
		}
	}

	static bool[] FoodShown() => foods.Select(f => Find("foodPlate_" + f).GetComponent<MeshRenderer>().enabled).ToArray();

	static void Dolls()
	{
		// The dolls are four top and butt pairs under a parts object. The linked palette is skin,
		// which the gear test sees unlocked once all four dolls are open.
		var react = Item("matriochka", C.OBJ_POUPEE);
		react.linkedPalette = Find("skin").transform;
		GameObject parts = GameScene.Make("matriochka_parts", react.transform);
		for (int i = 1; i <= 4; i++)
			foreach (string half in new[] { "top", "butt" }) GameScene.Make("matriochka" + i + half, parts.transform);
	}

	static bool[] DollsOpen() => Enumerable.Range(1, 4).Select(i =>
		Find("matriochka" + i + "top").transform.localPosition.z <= -0.4f && Find("matriochka" + i + "butt").transform.localPosition.z >= 0.4f).ToArray();

	static void ClickAndWait(float seconds)
	{
		Player.Click("object");
		Host.Run(seconds);
	}

	[Fact]
	public void ToasterThrowsTheBreadsSpringsTheHandleAndResetPutsThemBack()
	{
		Start(() =>
		{
			// The toaster gets two kinematic breads, a handle and a rigidbodiesArray.
			GameObject toaster = Item("grillpain", C.OBJ_GRILLE_PAIN).gameObject;
			for (int i = 0; i < 2; i++)
			{
				GameObject bread = GameScene.Make("bread", toaster.transform, null, i - 0.5f, 0.5f);
				bread.AddComponent<Rigidbody>().isKinematic = true;
				bread.AddComponent<jumpyBread>();
			}
			GameScene.Make("handle", toaster.transform).AddComponent<grillPainHandle>();
			toaster.AddComponent<rigidbodiesArray>();
		});
		GameObject toaster = Find("grillpain");
		Hold(toaster);
		jumpyBread[] breads = toaster.GetComponentsInChildren<jumpyBread>();
		Vector3[] at = breads.Select(b => b.transform.localPosition).ToArray();
		var handle = toaster.GetComponentInChildren<grillPainHandle>();
		// Half a second after a click the handle has sprung from its target to near iniPos. Both
		// breads are thrown by then: unparented, non-kinematic and above y 0.5.
		Assert.True(handle.transform.localPosition == handle.targetPos);
		ClickAndWait(0.5f);
		Assert.True((handle.transform.localPosition - handle.iniPos).magnitude < 0.05f);
		Assert.All(breads, b =>
		{
			Assert.Null(b.transform.parent);
			Assert.False(b.GetComponent<Rigidbody>().isKinematic);
			Assert.True(b.transform.position.y > 0.5f);
		});
		// After four seconds the breads have fallen to y -50 or below and are kinematic again.
		Host.Run(4);
		Assert.All(breads, b => Assert.True(b.GetComponent<Rigidbody>().isKinematic && b.transform.position.y <= -50));
		// Holding another item resets the toaster: each bread is back under it at its first local
		// position and kinematic, and the handle is back at its target.
		Hold(Find("candle"));
		for (int i = 0; i < breads.Length; i++)
		{
			Assert.Same(toaster.transform, breads[i].transform.parent);
			Assert.True(breads[i].transform.localPosition == at[i]);
			Assert.True(breads[i].GetComponent<Rigidbody>().isKinematic);
		}
		Assert.True(handle.transform.localPosition == handle.targetPos);
	}

	[Fact]
	public void PillBoxOpensDropsThePillsUnlocksItsAchievementClosesAndResetPutsThePillsBack()
	{
		Start(() =>
		{
			GameObject box = Item("pillBox", C.OBJ_PILLS).gameObject;
			box.AddComponent<Animator>();
			for (int i = 0; i < 3; i++)
				GameScene.Make("pill", box.transform, null, i * 0.2f).AddComponent<Rigidbody>().gameObject.AddComponent<pillScript>();
			box.AddComponent<rigidbodiesArray>();
		});
		GameObject box = Find("pillBox");
		Hold(box);
		var react = box.GetComponent<clicReact>();
		var animator = box.GetComponent<Animator>();
		pillScript[] pills = box.GetComponentsInChildren<pillScript>();
		Vector3[] at = pills.Select(p => p.transform.localPosition).ToArray();
		Assert.All(pills, p => Assert.True(p.GetComponent<Rigidbody>().isKinematic));
		// Four seconds after a click the box has fired only open, cannot switch and has unlocked
		// its achievement. Its pills have left the box, fallen to y -50 or below and turned
		// kinematic.
		ClickAndWait(4);
		Assert.Equal(new[] { "open" }, animator.triggers);
		Assert.False(react.canSwitch);
		Assert.True(AchievementManager.get.checkIfUnlock(C.ACH_PILLS));
		Assert.All(pills, p => Assert.True(p.transform.parent == null && p.GetComponent<Rigidbody>().isKinematic && p.transform.position.y <= -50));
		// A second click fires close and lets the object switch again.
		Player.Click("object");
		Assert.Equal(new[] { "open", "close" }, animator.triggers);
		Assert.True(react.canSwitch);
		// Reset puts each pill back under the box, at its first position and kinematic, as with
		// the toaster breads.
		Hold(Find("candle"));
		for (int i = 0; i < pills.Length; i++)
		{
			Assert.Same(box.transform, pills[i].transform.parent);
			Assert.True(pills[i].transform.localPosition == at[i]);
			Assert.True(pills[i].GetComponent<Rigidbody>().isKinematic);
		}
	}

	[Fact]
	public void KeyboardPootsOnceEveryTwoSeconds()
	{
		Start(() => GameScene.Make("keys", Item("keyboard", C.OBJ_CLAVIER).transform).AddComponent<Animator>());
		Hold(Find("keyboard"));
		var poots = Find("keys").GetComponent<Animator>().triggers;
		// The first click poots and blocks switching. A click 1.8 s later is dropped, and one
		// about 2.1 s after the first poots again.
		ClickAndWait(1.8f);
		Assert.Equal(new[] { "poot" }, poots);
		Assert.False(Find("keyboard").GetComponent<clicReact>().canSwitch);
		ClickAndWait(0.3f);
		Assert.Single(poots);
		Player.Click("object");
		Assert.Equal(2, poots.Count);
	}

	[Fact]
	public void DumpsterThrowsAPaperThatSoundsInTheBasketUnlocksItsAchievementAndGoesAfterSevenSeconds()
	{
		Start();
		GameObject dumpster = Find("dumpster");
		Hold(dumpster);
		Host.Run(1);
		Player.Click("object");
		// One click throws a single paper scaled between 0.65 and 0.85 and plays the dumpster's
		// sound. The achievement waits for the paper.
		GameObject paper = Assert.Single(dumpster.GetComponent<clicReact>().tabPaper);
		Assert.True(dumpster.GetComponent<AudioSource>().isPlaying);
		Assert.InRange(paper.transform.localScale.x, 0.65f, 0.85f);
		Assert.False(AchievementManager.get.checkIfUnlock(C.ACH_BASKET_PAPER));
		// Half a second later the paper is above y -3.26 and its own sound plays, and the
		// achievement is unlocked by then.
		Host.Run(0.5f);
		Assert.True(paper.transform.position.y > -3.26f);
		Assert.True(paper.GetComponent<AudioSource>().isPlaying);
		Assert.True(AchievementManager.get.checkIfUnlock(C.ACH_BASKET_PAPER));
		// The paper is gone between 6.8 and 7.1 s after the throw. Unity's == null turns true for
		// a destroyed object.
		Host.Run(6.3f);
		Assert.False(paper == null);
		Host.Run(0.3f);
		Assert.True(paper == null);
	}

	[Fact]
	public void DumpsterDropsClicksWithinItsCooldownWithoutRestartingIt()
	{
		Start();
		Hold(Find("dumpster"));
		Host.Run(1);
		var papers = Find("dumpster").GetComponent<clicReact>().tabPaper;
		var sound = Find("dumpster").GetComponent<AudioSource>();
		// The click at 0.5 s is dropped, so the cooldown is longer than 0.5 s. If that dropped
		// click had restarted it, the click 0.34 s later would be dropped too, but it throws a
		// second paper.
		ClickAndWait(0.5f);
		sound.Stop();
		ClickAndWait(0.3f);
		Assert.Single(papers);
		Assert.False(sound.isPlaying);
		// 0.88 s after the first paper, 0.34 s after the dropped click.
		Player.Click("object");
		Assert.Equal(2, papers.Count);
		Assert.True(sound.isPlaying);
	}

	[Fact]
	public void FoodPlateClearsItsFiveFoodsAndResetRestoresThem()
	{
		Start(Plate);
		GameObject plate = Find("foodPlate");
		var react = plate.GetComponent<clicReact>();
		Hold(plate);
		// Five clicks hide every food, emit one particle from each, play the plate's sound and let
		// the object switch.
		for (int i = 0; i < 5; i++) Player.Click("object");
		Assert.All(FoodShown(), Assert.False);
		Assert.All(foods, f => Assert.Equal(1, Find("foodPlate_" + f).GetComponent<ParticleSystem>().particleCount));
		Assert.True(plate.GetComponent<AudioSource>().isPlaying);
		Assert.True(react.canSwitch);
		// Holding another item shows the foods again and blocks switching again. After the plate
		// is held again, one click hides only the first food.
		Hold(Find("candle"));
		Assert.All(FoodShown(), Assert.True);
		Assert.False(react.canSwitch);
		Hold(plate);
		Player.Click("object");
		Assert.Equal(new[] { false, true, true, true, true }, FoodShown());
	}

	[Fact]
	public void FoodPlateClearsInOrderAndLetsTheObjectSwitchOnlyAfterTheFourth()
	{
		Start(() =>
		{
			// Copies the candle face's prefabs onto the plate's face so that turning the plate has
			// objects to switch to.
			Plate();
			var from = Find("candle").GetComponentInChildren<switchAxis>();
			var face = Find("foodPlate").GetComponentInChildren<switchAxis>();
			face.prefabs = from.prefabs;
			face.prefabNames = from.prefabNames;
		});
		var react = Find("foodPlate").GetComponent<clicReact>();
		Hold(Find("foodPlate"));
		Assert.False(react.canSwitch);
		for (int i = 0; i < 4; i++)
		{
			// Before the fourth click the plate is turned a face but is still held, because
			// switching stays blocked until the fourth food is cleared.
			if (i == 3)
			{
				Turn();
				Assert.Equal("foodPlate", Held());
			}
			Assert.False(react.canSwitch);
			Player.Click("object");
			// After click i the first i + 1 foods are hidden, in list order.
			Assert.Equal(foods.Select((f, j) => j > i), FoodShown());
		}
		Assert.True(react.canSwitch);
		// Back across the face that could not switch.
		Player.Drag(-0.1f, 0, 10);
		Host.Run(4);
		Assert.NotEqual("foodPlate", Held());
	}

	[Fact]
	public void GearTurnsHalfASecondThenAllowsSwitchingAndMatriochkaOpensToThePaletteAndCloses()
	{
		Start(() =>
		{
			// A linear curve rising to 0.5 over half a second drives the gear's turn.
			Item("engrenage", C.OBJ_ENGRENAGE).rotationWheel = AnimationCurve.Linear(0, 0, 0.5f, 0.5f);
			Dolls();
		});
		GameObject gear = Find("engrenage");
		Hold(gear);
		var react = gear.GetComponent<clicReact>();
		ClickAndWait(0.24f);
		Assert.False(react.canSwitch);
		// 0.24 s along the curve: 360° × 0.24.
		Assert.InRange(gear.transform.localEulerAngles.z, 85, 88);
		// By 0.54 s the turn has ended, the gear is back at identity and switching is allowed.
		Host.Run(0.3f);
		Assert.True(gear.transform.localRotation == Quaternion.identity);
		Assert.True(react.canSwitch);

		Hold(Find("matriochka"));
		// Four clicks open all the dolls, and 1.2 s later the skin palette is unlocked.
		for (int i = 0; i < 4; i++) ClickAndWait(0.3f);
		Assert.All(DollsOpen(), Assert.True);
		Host.Run(1.2f);
		Assert.True(Find("skin").GetComponent<linkToPalette>().isUnlocked);
		// The next click starts closing with the innermost doll, number 4.
		ClickAndWait(0.3f);
		Assert.Equal(new[] { true, true, true, false }, DollsOpen());
	}

	[Fact]
	public void MatriochkaOpensOneDollPerClickAndClosesThemBackInnermostFirst()
	{
		Start(Dolls);
		Hold(Find("matriochka"));
		var react = Find("matriochka").GetComponent<clicReact>();
		// Click i opens dolls 1 to i, and hasBeenUnlocked turns true only with the fourth.
		for (int i = 1; i <= 4; i++)
		{
			ClickAndWait(0.3f);
			Assert.Equal(Enumerable.Range(1, 4).Select(j => j <= i), DollsOpen());
			Assert.Equal(i == 4, react.hasBeenUnlocked);
		}
		// Each further click closes the innermost open doll and puts its top back at z 0.
		for (int i = 4; i >= 1; i--)
		{
			ClickAndWait(0.3f);
			Assert.Equal(Enumerable.Range(1, 4).Select(j => j < i), DollsOpen());
			Assert.Equal(0f, Find("matriochka" + i + "top").transform.localPosition.z);
		}
		// Once all are closed, one more click opens doll 1 again, so the cycle restarts.
		ClickAndWait(0.3f);
		Assert.Equal(new[] { true, false, false, false }, DollsOpen());
	}
}
