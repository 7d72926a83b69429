/*
 * Unlocks one achievement and checks its menu entry at once: the mesh shows instead of the lock
 * sprite. The menu stays on main and the sound stays off at 0.3 s, and both change by 0.5 s.
 */
using UnityEngine;
using Xunit;

public class AchievementTests : GameTest
{
	[Fact]
	public void UnlockShowsTheEntryOpensTheMenuThenTheChestAndPlaysTheSound()
	{
		Start();
		AchievementManager manager = AchievementManager.get;
		var sound = manager.GetComponent<AudioSource>();
		manager.unlock(C.ACH_BASKET_PAPER);
		Transform entry = Find("menuAchievement").transform.GetChild(C.ACH_BASKET_PAPER);
		Assert.True(entry.GetComponentInChildren<MeshRenderer>().enabled);
		Assert.False(entry.GetComponentInChildren<SpriteRenderer>().enabled);
		Assert.Equal("main", replaceInterface.currentInterfaceState);
		Host.Run(0.3f);
		Assert.False(sound.isPlaying);
		Assert.Equal("main", replaceInterface.currentInterfaceState);
		Host.Run(0.2f);
		Assert.True(sound.isPlaying);
		Assert.Equal("items", replaceInterface.currentInterfaceState);
		// The unlocked id reads as unlocked, and an id never unlocked still reads as locked.
		Assert.True(manager.checkIfUnlock(C.ACH_BASKET_PAPER));
		Assert.False(manager.checkIfUnlock(C.ACH_PILLS));
	}
}
