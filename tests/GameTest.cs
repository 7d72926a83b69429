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

	public void Dispose()
	{
		File.Delete(PlayerPrefs.path);
		Assert.Empty(Host.errors);
	}
}
