/*
 * Checks room parts beyond plain placement: a sticker picker for a hanger shirt, an attacher with
 * a thread, camera scrolling, a hinge machine, and saving and restoring the room. Each test builds
 * the base room with BuildRoom plus its own objects, then drives it with taps, drags and waits.
 * Saver builds a StateSaverAndLoader for the cup, mug and table points together with a back button
 * to Menu, so pressing Escape writes Room.dat and leaves the scene.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoomPartsTests : Room
{
	[Fact]
	public void J6_PickerSetsStickerThatFadesInThenShirtIsDraggable()
	{
		ClothAttacherObjects shirt = null;
		SpriteRenderer sticker = null;
		BuildRoom(() =>
		{
			var hanger = Obj("Hanger", 5, -1);
			var cloth = Obj("HangerShirt", 0, 0, hanger.transform, 1, 1, 1);
			With<BoxCollider2D>(cloth);
			// currentIndexHolding starts at 13; the first picker tap is expected to set it to 9
			// and the second to 10.
			shirt = With<ClothAttacherObjects>(cloth, c => { c.currentIndexHolding = 13; c.isAllowToDrag = false; });
			var s = Obj("Sticker", 0, 0, cloth.transform, 0.5f, 0.5f, 2);
			s.tag = "Sticker";
			sticker = s.GetComponent<SpriteRenderer>();
			// The sticker's collider starts off and is asserted still off after the fade-in.
			With<PolygonCollider2D>(s).enabled = false;
			var area = Obj("ShirtArea", 5, -1, null, 1, 1);
			With<BoxCollider2D>(area).isTrigger = true;
			With<ShirtCollision>(area);
			var picker = Obj("Picker", 5, 2, null, 1, 1);
			With<BoxCollider2D>(picker);
			With<StateChangerObject>(picker, c => { c.isSpriteBased = true; c.arrayOfSpritesToChangeWith = new[] { Blank(1, 1, "star"), Blank(1, 1, "moon") }; });
			With<shirtStickerSetter>(picker, p => p.Hanger = hanger);
		});
		Tap(At(5, 2));
		Assert.Equal(9, shirt.currentIndexHolding);
		Assert.Equal("star", sticker.sprite.name);
		// Right after the tap the sticker is nearly transparent and the shirt locked; 1.5 seconds
		// later it is opaque and the shirt draggable.
		Assert.InRange(sticker.color.a, 0, 0.3f);
		Assert.False(shirt.isAllowToDrag);
		Host.Wait(1.5);
		Assert.Equal(1, sticker.color.a, 1);
		Assert.False(sticker.GetComponent<PolygonCollider2D>().enabled);
		Assert.True(shirt.isAllowToDrag);
		Tap(At(5, 2));
		Assert.Equal(10, shirt.currentIndexHolding);
	}

	[Fact]
	public void J7_AttacherTakesFreePointOfItsAreaElseSpringsBackAndThreadFollows()
	{
		GameObject plug = null, shelf = null;
		BuildRoom(() =>
		{
			// Shelf 2 wide at (0, 3) with S0 at x -0.5 and S1 at x 0.5, and it auto-gets them as
			// points.
			shelf = Obj("Shelf", 0, 3, null, 2, 1, 2);
			With<BoxCollider2D>(shelf);
			Obj("S0", -0.5f, 0, shelf.transform);
			Obj("S1", 0.5f, 0, shelf.transform);
			With<PlacingObjectData>(shelf, p => { p.isAutoGet = true; p.sortingOrderOfPlacingObject = 3; });
			var thread = Obj("Thread");
			Obj("A", 0, 0, thread.transform);
			Obj("B", 0, 0, thread.transform);
			With<LineRenderer>(thread);
			With<ThreadRenderer>(thread, t => t.arrayOfThreadPoints = new[] { thread.transform.GetChild(0), thread.transform.GetChild(1) });
			// Kept inactive as a prefab; the attacher is expected to create Thread(Clone), which
			// is found by name below.
			thread.SetActive(false);
			var socket = Obj("Socket", -6, 3);
			plug = Obj("Plug", -4, 3, null, 1, 1, 1);
			Obj("Tip", 0.5f, 0, plug.transform);
			With<BoxCollider2D>(plug);
			With<AttacherObjects>(plug, a =>
			{
				a.ThreadPrefab = thread;
				a.startingStaticPoint = socket.transform;
				a.endingMovingPoint = plug.transform.GetChild(0);
				a.arrayOfAreasToCollideWith = new Collider2D[] { table.GetComponent<Collider2D>(), shelf.GetComponent<Collider2D>() };
			});
		});
		// x 0.3 is nearer S1 at 0.5 than S0 at -0.5, so the plug goes to child 1 at (0.5, 3) with
		// the shelf's order 3.
		Drag(plug.transform.position, At(0.3f, 3));
		Assert.Same(shelf.transform.GetChild(1), plug.transform.parent);
		Assert.Equal(At(0.5f, 3), plug.transform.position);
		Assert.Equal(3, plug.GetComponent<SpriteRenderer>().sortingOrder);
		LineRenderer line = GameObject.Find("Thread(Clone)").GetComponent<LineRenderer>();
		// The line runs from the socket at (-6, 3) to the Tip, 0.5 right of the plug: 0.5 + 0.5 =
		// 1.
		Assert.Equal(At(-6, 3), line.GetPosition(0));
		Assert.Equal(At(1, 3), line.GetPosition(1));

		// (7, 3) is outside both areas, so the plug springs back to (-4, 3) and the line end
		// follows to -3.5.
		Drag(plug.transform.position, At(7, 3));
		Assert.Equal(At(-4, 3), plug.transform.position);
		Assert.Equal(At(-3.5f, 3), line.GetPosition(1));
	}

	[Fact]
	public void J8_DraggingScrollsCameraWithinBackgroundButNotWhileAnItemIsHeld()
	{
		BuildRoom();
		// Dragging left by 4 moves the camera right by 4.
		Drag(At(0, 3), At(-4, 3));
		Assert.Equal(4, Camera.main.transform.position.x, 2);
		// A 16-unit drag would pass the background's left edge at -20, so the camera stops at -20
		// + 16/9 × 5, about -11.11.
		Drag(At(-4, 3), At(12, 3));
		Assert.Equal(-20 + 16 / 9f * 5, Camera.main.transform.position.x, 2);
		float x = Camera.main.transform.position.x;
		// Dragging an item must leave the camera where it was.
		Drag(cup.transform.position, cup.transform.position + At(3, 0));
		Assert.Equal(x, Camera.main.transform.position.x, 3);
	}

	[Fact]
	public void J9_HingeMachineMovesItsTargetAndTurnsToFocus()
	{
		Transform target = null;
		GameObject arm = null;
		BuildRoom(() =>
		{
			arm = Obj("Arm", 6, 2, null, 1, 1);
			With<BoxCollider2D>(arm);
			target = Obj("Target", 8, 2).transform;
			With<HingeMachinesObjects>(arm, h => { h.IK_CCD = target; h.focusPoint = Obj("Focus", 8, 7).transform; });
		});
		// Pulling the arm up by 1 for a second moves the target from (8, 2) to (8, 3).
		Host.Press(ScreenAt(At(6, 2)));
		Host.Move(ScreenAt(At(6, 3)));
		Host.Wait(1);
		Host.Release();
		Assert.Equal(8, target.position.x, 2);
		Assert.Equal(3, target.position.y, 2);
		// The arm at (6, 2) faces the focus at (8, 7): atan2(5, 2) is about 68.2 degrees, compared
		// in whole degrees.
		Assert.Equal(Mathf.Atan2(5, 2) * Mathf.Rad2Deg, arm.transform.rotation.eulerAngles.z, 0);
	}

	/// <summary>
	/// arrayOfAllObjects lists the table, its two points, cup and mug in that order; callers may
	/// append more states after it returns.
	/// </summary>
	StateSaverAndLoader Saver() => With<StateSaverAndLoader>(Obj("Saver"), s =>
	{
		s.arrayOfObjectStateToSave = new[] { cup.GetComponent<Interactable>(), mug.GetComponent<Interactable>() };
		s.arrayOfAllObjects = new System.Collections.Generic.List<Transform> { table.transform, table.transform.GetChild(0), table.transform.GetChild(1), cup.transform, mug.transform };
		With<BackButtonScript>(s.gameObject, b => b.goToSceneName = "Menu");
	});

	[Fact]
	public void J10_SavedRoomComesBackOnNextStart()
	{
		GameObject apple = null;
		BuildRoom(() =>
		{
			Bar();
			apple = Item("Apple", 6, 3);
			// The basket hides the apple at start; the apple's state is appended to the save and
			// is expected to come back hidden.
			With<ObjectGenerator>(Obj("Basket", 6, 3, null, 1, 1), g => { g.arrayOfObjectsHolding = new[] { apple }; g.isObjectToHideAutoAtStart = true; });
			var saver = Saver();
			saver.arrayOfObjectStateToSave = saver.arrayOfObjectStateToSave.Append(apple.GetComponent<Interactable>()).ToArray();
			mug.transform.position = At(-4, 1);
		});
		Host.AddScene("Menu", () => { });
		// The cup goes to P1 at (4, 0), and the second drag scrolls the camera to x 2.
		Drag(cup.transform.position, At(4, 0));
		Drag(At(0, 3), At(-2, 3));
		Host.Key(KeyCode.Escape);
		Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		string saved = File.ReadAllText(Path.Combine(Application.persistentDataPath, "Room.dat"));
		// Three saved states, cup, mug and apple, give three zero z values and active flags true,
		// true, false.
		Assert.Contains("\"arrayOfPositionsZ\":[0,0,0]", saved);
		Assert.Contains("\"arrayOfActiveStatus\":[true,true,false]", saved);

		// Reloading runs the build again; at 0.5 s the cup is not yet reparented, and by 1.2 s it
		// is back on P1 at order 6 with the camera at 2.
		Host.LoadScene("Room");
		Host.Wait(0.5);
		Assert.Null(cup.transform.parent);
		Host.Wait(0.7);
		Assert.Same(table.transform.GetChild(1), cup.transform.parent);
		Assert.Equal(At(4, 0), cup.transform.position);
		Assert.Equal(6, cup.GetComponent<SpriteRenderer>().sortingOrder);
		Assert.Equal(2, Camera.main.transform.position.x, 2);
		Assert.False(apple.activeSelf);
	}

	[Fact]
	public void MalformedSaveLeavesRoomAsBuilt()
	{
		// A truncated JSON is written before the room starts; the room must keep the cup at its
		// start and log no script error, which Dispose checks.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "Room.dat"), "{\"arrayOfStructure\":[{");
		BuildRoom(() => { Bar(); Saver(); });
		Host.Wait(1.5);
		Assert.Equal(At(-6, 0), cup.transform.position);
		Assert.Null(cup.transform.parent);
	}
}
