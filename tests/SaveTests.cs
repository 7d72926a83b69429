/*
 * Drives persistence and menu behaviour of the running scene through xUnit facts. Each fact calls
 * Start, gives input through Player, advances time with Host.Run, and then asserts on scene
 * objects and PlayerPrefs. The helpers work as a sequence: LightCandle unlocks a palette, Save
 * reads the three save strings, and Reload loads scene 0 again. A fact can therefore compare state
 * before and after a reload.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
	/// <summary>Clicks the candle in the player's hands and waits until its palette is unlocked and saved.</summary>
	static void LightCandle()
	{
		// The click on "object" acts on whatever is held, so the candle must be held first.
		Hold(Find("candle"));
		Player.Click("object");
		// The other facts assert the palette unlock after this same 1.5 s.
		Host.Run(1.5f);
	}

	/// <summary>
	/// Pixel (32, 0) is the background entry of a palette, so comparing it with
	/// Camera.main.backgroundColor tells which palette is applied.
	/// </summary>
	static Color Background(string palette) => Find(palette).GetComponent<linkToPalette>().palette.GetPixel(32, 0);

	/// <summary>
	/// The strings come back in a fixed order (palettes, items, clics), so one array comparison
	/// checks all three.
	/// </summary>
	static string[] Save() => new[] { "paletteInt", "itemsInt", "clicReact" }.Select(PlayerPrefs.GetString).ToArray();

	static void Reload()
	{
		// The 0.1 s run lets the reloaded scene start and read the save before anything is
		// asserted.
		Application.LoadLevel(0);
		Host.Run(0.1f);
	}

	[Fact]
	public void UnlockedPaletteAndChosenColourComeBackAfterTheSceneLoadsAgain()
	{
		Start();
		LightCandle();
		Player.Click("interface");
		Player.Click("palettesButton");
		// Gives the palettes menu 0.6 s to open before one of its entries is clicked.
		Host.Run(0.6f);
		Player.Click("palette candle");
		Reload();
		// This is checked straight after the short Reload, so the saved colour is applied when the
		// scene loads, not after a fade.
		Assert.Equal(Background("palette candle"), Camera.main.backgroundColor);
		Host.Run(1.5f);
		Assert.True(Find("palette candle").GetComponent<linkToPalette>().isUnlocked);
		Assert.True(Find("candle").GetComponent<clicReact>().hasBeenUnlocked);
	}

	[Fact]
	public void ResetConfirmRelocksTheStockDeletesTheSaveAndReloadsWithTheMenuClosed()
	{
		Start();
		LightCandle();
		// as a tap on the palette does
		Find("object").GetComponent<saveManagerBACKUP>().saveColor(Find("palette candle").transform);
		// Captured before the reset, because the assertion after confirm reads this instance
		// before the reload frame runs.
		var rotate = Object.FindObjectOfType<mouseRotate>();
		Player.Click("interface");
		Host.Run(0.5f);
		Player.Click("reset");
		GameObject confirm = Find("confirm");
		Assert.True(confirm.activeSelf);
		// A click elsewhere right after opening leaves the panel up; the same click 0.3 s later
		// closes it.
		Player.Click("logo");
		Assert.True(confirm.activeSelf);
		Host.Run(0.3f);
		Player.Click("logo");
		Assert.False(confirm.activeSelf);
		// Closed by a release that began on the panel, it still opens again on a click.
		Player.Click("reset");
		Host.Run(0.3f);
		Player.Press("confirm");
		Player.Release("logo");
		Assert.False(confirm.activeSelf);
		Player.Click("reset");
		Assert.True(confirm.activeSelf);
		Player.Click("confirm");
		// Confirm relocks every stock object immediately, in child order. The remaining checks run
		// after 0.1 s, on the reloaded scene.
		Assert.Equal(Find("_stockObjs").transform.Cast<Transform>(), rotate.lockedObjs);
		Host.Run(0.1f);
		Assert.Equal("_TITLE", Held());
		Assert.Equal("closed", replaceInterface.currentInterfaceState);
		Assert.Equal(Background("default"), Camera.main.backgroundColor);
		Assert.False(PlayerPrefs.HasKey("currentColor"));
		// The flags are all cleared, not set back to the default-and-title pattern seen after the
		// first unlock.
		Assert.Equal("000000", PlayerPrefs.GetString("paletteInt"));
	}

	[Fact]
	public void IdleWarningShowsAfter90sHidesOnMotionOrKeyAndTheSaveGoesAt97s()
	{
		Start();
		LightCandle();
		GameObject warning = Find("warning");
		// 88 s and then 2 s more bracket the 90 s idle threshold.
		Host.Run(88);
		Assert.False(warning.activeSelf);
		Host.Run(2);
		Assert.True(warning.activeSelf);
		// Mouse motion for one frame counts as activity. The axis is zeroed afterwards so it does
		// not keep resetting the idle count.
		Input.axes["Mouse X"] = 0.1f;
		Host.Frame();
		Input.axes["Mouse X"] = 0;
		Assert.False(warning.activeSelf);
		// The warning returns 91 s after the motion, which shows the motion restarted the count.
		Host.Run(91);
		Assert.True(warning.activeSelf);
		Player.Key(KeyCode.Space);
		Assert.False(warning.activeSelf);
		// After the key, 96.5 s is still short of the save going; 1 s more crosses 97 s.
		Host.Run(96.5f);
		Assert.Equal("101000", PlayerPrefs.GetString("paletteInt"));
		Host.Run(1);
		Assert.Equal("000000", PlayerPrefs.GetString("paletteInt"));
		Assert.Equal("_TITLE", Held());
	}

	[Fact]
	public void CreditsClickFlipsToTheNextMeshWrappingAndHideShowSlideTheCard()
	{
		Start();
		GameObject card = Find("credits");
		Player.Click("credits");
		Player.Click("credits");
		Host.Run(0.5f);
		// the second click came during the flip and was ignored
		Assert.Equal("credits1", card.GetComponent<MeshFilter>().mesh.name);
		Assert.Equal(Quaternion.identity, card.transform.rotation);
		// Two more flips bring the card back to credits0, so the flip wraps around.
		for (int i = 0; i < 2; i++)
		{
			Player.Click("credits");
			Host.Run(0.5f);
		}
		Assert.Equal("credits0", card.GetComponent<MeshFilter>().mesh.name);
		card.GetComponent<credits>().hide();
		Host.Run(0.8f);
		// hide slides the card to y −4.5 and show slides it back to −3, each within 0.8 s.
		Assert.Equal(-4.5f, card.transform.position.y, 3);
		card.GetComponent<credits>().show();
		Host.Run(0.8f);
		Assert.Equal(-3f, card.transform.position.y, 3);
	}

	[Fact]
	public void WheelZoomsWithinBoundsDragEasesBackAndAndroidPortraitWidens()
	{
		Start();
		Camera cam = Camera.main;
		// Four wheel steps in reach orthographic size 2.
		for (int i = 0; i < 4; i++) Player.Wheel(1);
		Assert.Equal(2f, cam.orthographicSize, 3);
		// A drag eases the size back to 5 within 0.5 s.
		Player.Drag(0.01f, 0, 1);
		Host.Run(0.5f);
		Assert.Equal(5f, cam.orthographicSize, 3);
		// On Android the size follows the orientation: 6.5 in portrait and 5 in landscape.
		Application.platform = RuntimePlatform.Android;
		Screen.orientation = ScreenOrientation.Portrait;
		Host.Run(0.5f);
		Assert.Equal(6.5f, cam.orthographicSize, 3);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		Host.Run(0.5f);
		Assert.Equal(5f, cam.orthographicSize, 3);
		Application.platform = RuntimePlatform.WindowsPlayer;
		for (int i = 0; i < 4; i++) Player.Wheel(-1);
		// Four steps out on desktop, starting from 5, land between 6 and 7 rather than on an exact
		// value.
		Assert.InRange(cam.orthographicSize, 6f, 7f);
	}

	[Fact]
	public void HoldingEscapeLongerThanTimeBeforeQuitQuits()
	{
		Start();
		// Two holds of 0.9 s do not quit, so hold time does not add up across presses. A single
		// 1.1 s hold does quit.
		Player.Key(KeyCode.Escape, 0.9f);
		Player.Key(KeyCode.Escape, 0.9f);
		Assert.False(Host.quitRequested);
		Player.Key(KeyCode.Escape, 1.1f);
		Assert.True(Host.quitRequested);
	}

	[Fact]
	public void SaveStringsFlagUnlockedPalettesItemsAndClicsAndAMissingKeyClearsThemAll()
	{
		Start();
		// The lengths 6, 7 and 4 give one flag per palette, per item and per clic.
		Assert.Equal(new[] { "000000", "0000000", "0000" }, Save());
		LightCandle();
		// default and the title count as unlocked from the start
		Assert.Equal(new[] { "101000", "1000000", "1000" }, Save());
		Find("items").GetComponent<itemsList>().unLock(Find("cat").transform);
		// Unlocking the cat sets the sixth item flag.
		Assert.Equal("1000010", PlayerPrefs.GetString("itemsInt"));
		Reload();
		Assert.True(Find("items").transform.Find("cat").GetComponent<linkToItem>().isUnlocked);
		Assert.True(Find("candle").GetComponent<clicReact>().hasBeenUnlocked);
		// Deleting only the clic key makes the reload clear all three strings and every flag.
		PlayerPrefs.DeleteKey("clicReact");
		Reload();
		Assert.Equal(new[] { "000000", "0000000", "0000" }, Save());
		Assert.False(Find("items").transform.Find("cat").GetComponent<linkToItem>().isUnlocked);
		Assert.False(Find("candle").GetComponent<clicReact>().hasBeenUnlocked);
	}
}
