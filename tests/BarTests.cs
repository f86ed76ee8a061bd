/*
 * Checks the character bar: opening it with the bar button, dragging characters off and back into
 * its slots, scrolling it sideways, and closing it. Build puts the girl in slot 0 and the boy in
 * slot 1. Toggle wraps each click in one-second waits so the open and close moves can finish.
 */
using UnityEngine;
using Xunit;

public class BarTests : Room
{
	CharacterManager girl, boy;

	void Build() => BuildRoom(() =>
	{
		Bar();
		girl = Character("Girl", bar.transform.GetChild(0));
		boy = Character("Boy", bar.transform.GetChild(1));
	});

	void Toggle()
	{
		Host.Wait(1);
		Host.Click(barButton);
		Host.Wait(1);
	}

	[Fact]
	public void J4_BarOpensScrollsTakesCharactersAndCloses()
	{
		Build();
		Host.Wait(1);
		Assert.False(bar.activeSelf);
		Toggle();
		Assert.True(bar.activeSelf);
		// When open, the camera is lowered to y = -1 and the bar sits at y = -4.5; characters on
		// it show at scale 0.7 and can be dragged.
		Assert.Equal(-1, Camera.main.transform.position.y, 3);
		Assert.Equal(-4.5f, bar.transform.position.y, 3);
		Assert.Equal(0.7f, girl.transform.localScale.x, 3);
		Assert.True(girl.isAllowToDrag);

		Drag(girl.transform.position, At(-6, -3));
		// Dropped on open floor with no area, the girl leaves the bar with no parent. Dropped back
		// on it, she takes the first free slot, child 2, and plays Idle.
		Assert.Null(girl.transform.parent);
		Drag(girl.transform.position, At(1.6f, -4.5f));
		Assert.Same(bar.transform.GetChild(2), girl.transform.parent);
		Assert.Equal(0.7f, girl.transform.localScale.x, 3);
		Assert.Equal("Idle", girl.GetComponent<Animator>().stateName);

		Drag(At(8, -4.5f), At(30, -4.5f));
		// A sideways drag from x = 8 to 30 ends at 15 − 16/9 × 5 ≈ 6.11. A vertical drag leaves
		// that x unchanged.
		Assert.Equal(15 - 16 / 9f * 5, bar.transform.position.x, 2);
		Drag(At(0, 2), At(0, -4.5f));
		Assert.Equal(15 - 16 / 9f * 5, bar.transform.position.x, 2);

		Toggle();
		Assert.False(bar.activeSelf);
		Assert.Equal(0, Camera.main.transform.position.y, 3);
		// When closed, the camera is back at 0 and the characters shrink to 0.1 and can no longer
		// be dragged.
		Assert.Equal(0.1f, girl.transform.localScale.x, 3);
		Assert.False(girl.isAllowToDrag);
	}

	[Fact]
	public void DraggingAlongTheBarShiftsTheOthers()
	{
		Build();
		Toggle();
		// Dropping the girl on the boy's spot swaps their slots.
		Drag(girl.transform.position, boy.transform.position);
		Assert.Same(bar.transform.GetChild(0), boy.transform.parent);
		Assert.Same(bar.transform.GetChild(1), girl.transform.parent);
	}
}
