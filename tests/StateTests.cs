/*
 * Builds a lamp inside the Start callback that carries both an activateOrDesactivateGo and an
 * alternativeUV, then drives stateManager.changeState. In the dream state the lamp's children are
 * toggled and its mesh is swapped; both revert in day.
 */
using UnityEngine;
using Xunit;

public class StateTests : GameTest
{
	[Fact]
	public void ChangeStateShowsAndHidesObjectsAndSwapsMeshes()
	{
		GameObject lamp = null, on = null, off = null;
		Mesh day = new Mesh(), dream = new Mesh();
		Start(() =>
		{
			lamp = GameScene.Make("lamp");
			on = GameScene.Make("on", lamp.transform);
			off = GameScene.Make("off", lamp.transform);
			var swap = lamp.AddComponent<activateOrDesactivateGo>();
			swap.objectToActivate = on;
			swap.objectToDisactivate = off;
			swap.stateToActivateObj = "dream";
			lamp.AddComponent<MeshFilter>();
			var uv = lamp.AddComponent<alternativeUV>();
			uv.defaultMesh = day;
			uv.altMesh = dream;
			uv.statesToDisplayAltUv = new[] { "dream" };
		});
		// Before any state change, on is hidden and off is shown.
		Assert.False(on.activeSelf);
		Assert.True(off.activeSelf);
		stateManager.changeState("dream");
		Assert.Equal("dream", stateManager.currentState);
		Assert.True(on.activeSelf);
		Assert.False(off.activeSelf);
		Assert.Same(dream, lamp.GetComponent<MeshFilter>().mesh);
		stateManager.changeState("day");
		Assert.False(on.activeSelf);
		Assert.Same(day, lamp.GetComponent<MeshFilter>().mesh);
	}
}
