/*
 * Checks where a dragged character ends up: on a bed that plays its clip and sets her sorting, on
 * a dance floor, back at her last area when dropped on nothing, or back on the bar. It also checks
 * that hand sorting events take effect once until ResetMyAnimatorEventValues. Build makes the bed
 * in manual mode with order 7 and a Sleep clip, tags the dance floor, and lists both colliders as
 * the girl's drop areas.
 */
using UnityEngine;
using Xunit;

public class CharacterTests : Room
{
	CharacterManager girl;
	GameObject bed, dance;

	void Build() => BuildRoom(() =>
	{
		Bar();
		girl = Character("Girl", bar.transform.GetChild(0));
		bed = Obj("Bed", 0, 2, null, 2, 1);
		With<BoxCollider2D>(bed);
		With<PlacingObjectData>(bed, p => { p.isManualMode = true; p.sortingOrderOfPlacingObject = 7; p.arrayOfPoints = new Transform[0]; p.clipToPlay = Clip("Sleep"); });
		dance = Obj("Dance", -2, 2, null, 1.5f, 1);
		dance.tag = "DanceFloor";
		With<BoxCollider2D>(dance);
		With<PlacingObjectData>(dance, p => p.arrayOfPoints = new Transform[0]);
		girl.arrayOfAreasToCollideWith = new Collider2D[] { bed.GetComponent<Collider2D>(), dance.GetComponent<Collider2D>() };
	});

	void OpenBar()
	{
		Host.Wait(1);
		Host.Click(barButton);
		Host.Wait(1);
	}

	[Fact]
	public void J2_CharacterPlaysAreaClipDancesAndGoesBackWhenDroppedOnNothing()
	{
		Build();
		OpenBar();
		// On the bed the girl is parented to it, plays Sleep and shows hand 0, and her lowest
		// order equals the bed's 7.
		Drag(girl.transform.position, At(0, 2));
		Assert.Same(bed.transform, girl.transform.parent);
		Assert.Equal("Sleep", girl.GetComponent<Animator>().stateName);
		Assert.True(girl.arrayOfHands[0].gameObject.activeSelf);
		Assert.Equal(7, girl.GetLowesetSortingOrder());

		Drag(girl.transform.position, At(-2, 2));
		Assert.Same(dance.transform, girl.transform.parent);
		// On the dance floor the expected lowest order is |200 − 540| = 340.
		Assert.Equal(Mathf.Abs(200 - 540), girl.GetLowesetSortingOrder());

		// At (7, 3) there is no area, so she returns to the dance floor at (-2, 2).
		Drag(girl.transform.position, At(7, 3));
		Assert.Same(dance.transform, girl.transform.parent);
		Assert.Equal(At(-2, 2), girl.transform.position);
	}

	[Fact]
	public void CharacterPickedUpFromBarGoesBackToTheBar()
	{
		Build();
		OpenBar();
		Vector3 onBar = girl.transform.position;
		// Starting on the bar (y at most -3.5), a drop on nothing sends her to the first free
		// slot, child 2, at local zero on Character_Layer.
		Assert.True(onBar.y <= -3.5f);
		Drag(onBar, At(6, 3));
		Assert.Same(bar.transform.GetChild(2), girl.transform.parent);
		Assert.Equal(Vector3.zero, girl.transform.localPosition);
		Assert.Equal("Character_Layer", girl.GetComponent<SpriteRenderer>().sortingLayerName);
	}

	[Fact]
	public void HandSortingEventsAreTakenOnceUntilReset()
	{
		Build();
		var left = girl.transform.Find("SpriteMeshes").Find("LeftArm_2").GetComponent<Anima2D.SpriteMeshInstance>();
		var right = girl.transform.Find("SpriteMeshes").Find("RightArm_2").GetComponent<Anima2D.SpriteMeshInstance>();
		int high = girl.GetHighestSortingOrder(), low = girl.GetLowesetSortingOrder();
		// The left call with 1 gives highest + 1. The first right call with 0 expects 4, and only
		// after the reset does the same call give lowest − 1.
		girl.ChangeLeftHandSorting(1);
		Assert.Equal(high + 1, left.sortingOrder);
		girl.ChangeRightHandSorting(0);
		Assert.Equal(4, right.sortingOrder);
		girl.ResetMyAnimatorEventValues();
		girl.ChangeRightHandSorting(0);
		Assert.Equal(low - 1, right.sortingOrder);
	}
}
