using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Loads the game's scene into the engine stand-in and plays the lines typed on standard input,
/// printing after each one what the screen shows.
/// </summary>
public static class Program
{
	const string help = "commands: drag DX DY [FRAMES] | touch DX DY [FRAMES] | press NAME | release [NAME] | click NAME | key KEY [SECONDS] | wheel AMOUNT | wait SECONDS | platform NAME | orientation NAME | show NAME";

	public static void Main()
	{
		Console.WriteLine(help);
		Player.Start();
		Console.WriteLine(Status());
		string line;
		while (!Host.quitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			try { Console.WriteLine(Play(line.Trim())); }
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) { Console.WriteLine($"bad line: {line} ({help})"); }
		}
		PlayerPrefs.Save();
		Console.WriteLine(Host.quitRequested ? "the game quit" : "end of input");
	}

	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static string Play(string line)
	{
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string rest = line.Substring(word[0].Length).Trim();
		if ((word[0] == "press" || word[0] == "click" || word[0] == "show" || word[0] == "release" && rest != "") && Player.Find(rest) == null)
			return $"no object named '{rest}'";
		switch (word[0])
		{
			case "drag": Player.Drag(Number(word[1]), Number(word[2]), word.Length > 3 ? int.Parse(word[3]) : 1); break;
			case "touch": Player.Touch(Number(word[1]), Number(word[2]), word.Length > 3 ? int.Parse(word[3]) : 1); break;
			case "press": Player.Press(rest); break;
			case "release": Player.Release(rest == "" ? null : rest); break;
			case "click": Player.Click(rest); break;
			case "key": Player.Key(Enum.Parse<KeyCode>(word[1], true), word.Length > 2 ? Number(word[2]) : 0); break;
			case "wheel": Player.Wheel(Number(word[1])); break;
			case "wait": Host.Run(Number(word[1])); break;
			case "platform": Application.platform = Enum.Parse<RuntimePlatform>(word[1], true); break;
			case "orientation": Turn(Enum.Parse<ScreenOrientation>(word[1], true)); break;
			case "show": return Show(Player.Find(rest));
			default: return $"unknown command '{word[0]}' ({help})";
		}
		return Status();
	}

	/// <summary>Turns the screen as a device does: going between landscape and portrait swaps its width and height.</summary>
	static void Turn(ScreenOrientation to)
	{
		if (Portrait(to) != Portrait(Screen.orientation)) Screen.SetResolution(Screen.height, Screen.width, Screen.fullScreen);
		Screen.orientation = to;
	}

	static bool Portrait(ScreenOrientation o) => o == ScreenOrientation.Portrait || o == ScreenOrientation.PortraitUpsideDown;

	/// <summary>The held object, the state, the menu, the palette and background, the achievements.</summary>
	static string Status()
	{
		GameObject obj = GameObject.Find("object");
		Transform held = obj?.transform.Cast<Transform>().FirstOrDefault(t => t.tag == "object");
		var colors = Camera.main.GetComponent<colorCam>();
		var palette = GameObject.Find("palettes")?.GetComponentsInChildren<linkToPalette>().FirstOrDefault(p => p.palette == colors.texture);
		var won = GameScene.achievementNames.Where((_, i) => AchievementManager.get.listAchievements[i]);
		return $"held: {held?.name} | state: {stateManager.currentState} | menu: {replaceInterface.currentInterfaceState} | palette: {palette?.name} {Camera.main.backgroundColor} | achievements: [{string.Join(", ", won)}]";
	}

	static string Show(GameObject go)
	{
		Transform t = go.transform;
		string text = $"{go.name}: active {go.activeInHierarchy}, position {t.position}, euler {t.eulerAngles}, scale {t.localScale}";
		foreach (Component c in go.GetComponents<Component>())
			text += c switch
			{
				Camera cam => $", camera size {cam.orthographicSize:F2}",
				MeshFilter m => $", mesh {m.mesh?.name}",
				SpriteRenderer r => $", sprite {(r.enabled ? "on" : "off")} {r.color}",
				Renderer r => $", renderer {(r.enabled ? "on" : "off")} texture {r.sharedMaterial?.mainTexture?.name} {r.sharedMaterial?.color}",
				AudioSource a => $", audio {(a.isPlaying ? "playing" : "stopped")} volume {a.volume:F2}",
				Animator a => $", animator triggers [{string.Join(" ", a.triggers)}] bools [{string.Join(" ", a.bools.Where(b => b.Value).Select(b => b.Key))}]",
				ParticleSystem p => $", particles {(p.isPlaying ? "playing" : "stopped")} emission {(p.enableEmission ? "on" : "off")}",
				Rigidbody b => $", body {(b.isKinematic ? "kinematic" : "free")}",
				Collider c2 => $", collider {(c2.enabled ? "on" : "off")}",
				_ => "",
			};
		return text;
	}
}
