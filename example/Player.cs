using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's hands: starts the game's scene and passes mouse, keys, wheel and touches to it, frame by
/// frame, as the engine would.
/// </summary>
public static class Player
{
	/// <summary>
	/// A fresh world with the game's scene as scene 0 (with the extra objects given), loaded and through
	/// its first frame.
	/// </summary>
	public static void Start(Action extra = null)
	{
		Host.Reset();
		replaceInterface.currentInterfaceState = "closed";
		mouseRotate.canTurn = true;
		stateManager.currentState = "day";
		Host.scenes.Clear();
		Host.scenes.Add(() => { GameScene.Build(); extra?.Invoke(); });
		Host.LoadScene(0);
		Host.Frame();
	}

	/// <summary>Any object by name, inactive ones too; null when there is none.</summary>
	public static GameObject Find(string name) =>
		Host.allObjects.FirstOrDefault(go => go.name == name && go.activeInHierarchy) ?? Host.allObjects.FirstOrDefault(go => go.name == name);

	public static void Press(string name)
	{
		Host.mouseOver = Find(name);
		Input.mouseButtons[0] = true;
		Host.Frame();
	}

	public static void Release(string name = null)
	{
		if (name != null) Host.mouseOver = Find(name);
		Input.mouseButtons[0] = false;
		Host.Frame();
	}

	public static void Click(string name)
	{
		Press(name);
		Release();
	}

	/// <summary>Presses on the object, moves the mouse by the axes each frame, then lets go.</summary>
	public static void Drag(float dx, float dy, int frames, string name = "object")
	{
		Press(name);
		for (int i = 0; i < frames; i++)
		{
			Input.axes["Mouse X"] = dx;
			Input.axes["Mouse Y"] = dy;
			Input.mousePosition += new Vector3(dx, dy, 0) * 10;
			Host.Frame();
		}
		Input.axes["Mouse X"] = Input.axes["Mouse Y"] = 0;
		Release();
	}

	/// <summary>One finger down, moved by (dx, dy) pixels each frame, then lifted.</summary>
	public static void Touch(float dx, float dy, int frames)
	{
		Vector2 at = new Vector2(Screen.width / 2f, Screen.height / 2f);
		Input.touches = new[] { new UnityEngine.Touch { phase = TouchPhase.Began, position = at } };
		Host.Frame();
		for (int i = 0; i < frames; i++)
		{
			at += new Vector2(dx, dy);
			Input.touches = new[] { new UnityEngine.Touch { phase = TouchPhase.Moved, position = at } };
			Host.Frame();
		}
		Input.touches = new UnityEngine.Touch[0];
		Host.Frame();
	}

	/// <summary>Holds a key for the time given (one frame at least), then lets it go.</summary>
	public static void Key(KeyCode key, float seconds = 0)
	{
		Input.keys.Add(key);
		Host.Frame();
		Host.Run(seconds);
		Input.keys.Remove(key);
		Host.Frame();
	}

	public static void Wheel(float amount)
	{
		Input.axes["Mouse ScrollWheel"] = amount;
		Host.Frame();
		Input.axes["Mouse ScrollWheel"] = 0;
	}
}
