using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game's scene in a fresh world with a save file of its own, and fails if any
/// script threw on the way.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), $"prefs-{Guid.NewGuid()}.json");
	}

	protected static void Start(Action extra = null) => Player.Start(extra);

	protected static GameObject Find(string name) => Player.Find(name);

	/// <summary>Puts the item in the player's hands, as the home button and the door do.</summary>
	protected static void Hold(GameObject item)
	{
		UnityEngine.Object.FindObjectOfType<mouseRotate>().forceSwitch(item.transform, true);
		Host.Frame();
	}

	/// <summary>Drags the held object a quarter turn to its next face and waits for it to come round.</summary>
	protected static void Turn()
	{
		Player.Drag(0.1f, 0, 10);
		Host.Run(4);
	}

	protected static string Held() => Find("object").GetComponentInChildren<ObjectRotate>().name;

	public void Dispose()
	{
		File.Delete(PlayerPrefs.path);
		Assert.Empty(Host.errors);
	}
}
