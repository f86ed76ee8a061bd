/*
 * Builds the shared scene most tests start from: a 40-by-10 background the camera scrolls over, a
 * main object with the item mover and sound manager, a tagged ground, a table with two placing
 * points, and two draggable items. Item, Bar and Character add further pieces inside the BuildRoom
 * callback, after the table exists, since Item reads the table's collider. DragAndDropTests then
 * checks drops onto the table, the fallback when it is full, ground sorting and looping areas.
 */
using UnityEngine;
using Xunit;

/// <summary>A room: background with camera scroll, touch input, the item mover, sounds, a ground and a table with two points.</summary>
public class Room : GameTest
{
	/// <summary>
	/// Set by BuildRoom and valid only after it has run.
	/// </summary>
	protected GameObject bg, ground, table, cup, mug;
	protected PlacingObjectData tablePlaces;
	protected AudioSource effects;

	/// <summary>
	/// more runs last, after cup and mug exist, so it can refer to or change them.
	/// </summary>
	protected void BuildRoom(System.Action more = null) => Play(() =>
	{
		bg = Obj("BG", 0, 0, null, 40, 10);
		With<CameraController>(Camera.main.gameObject, c => c.bgTransform = bg.transform);
		var main = Obj("Main");
		With<MainScript>(main);
		With<ItemMover>(main, m => m.interactableLayer = LayerMask.GetMask("InteractableObject"));
		// Tests read this source's lastOneShot to see which sound played last.
		effects = With<SoundManager>(main).GetComponent<AudioSource>();
		ground = Obj("Ground", -6, -3, null, 4, 1);
		ground.tag = "Ground";
		With<BoxCollider2D>(ground);
		// Table at (3, 0), 3 wide, order 4; P0 and P1 sit at world x 2 and 4.
		table = Obj("Table", 3, 0, null, 3, 1, 4);
		With<BoxCollider2D>(table);
		Obj("P0", -1, 0, table.transform);
		Obj("P1", 1, 0, table.transform);
		tablePlaces = With<PlacingObjectData>(table, p =>
		{
			p.isManualMode = true;
			p.sortingOrderOfPlacingObject = 5;
			p.arrayOfPoints = new[] { table.transform.GetChild(0), table.transform.GetChild(1) };
			p.arrayOfObjectPlacedSounds = new[] { Sound("place") };
		});
		cup = Item("Cup", -6, 0);
		mug = Item("Mug", -4, 0);
		more?.Invoke();
	});

	protected GameObject Item(string name, float x, float y)
	{
		// Items get order 1 and, unless changed, only the table as a drop area.
		var go = Obj(name, x, y, null, 1, 1, 1);
		With<BoxCollider2D>(go);
		With<Interactable>(go, i => { i.arrayOfAreasToCollideWith = new Collider2D[] { table.GetComponent<Collider2D>() }; i.tappingSound = Sound("tap"); });
		return go;
	}

	/// <summary>The character bar at the bottom with three standing points, opened by its panel button.</summary>
	protected GameObject bar;
	protected UnityEngine.UI.Button barButton;
	protected void Bar()
	{
		barButton = With<UnityEngine.UI.Button>(Obj("BarButton"));
		bar = Obj("Bar", 0, -4, null, 30, 1);
		// Stand0 to Stand2 sit at local x -2, 0 and 2.
		for (int i = 0; i < 3; i++) Obj("Stand" + i, -2 + 2 * i, 0, bar.transform);
		With<CharacterBarController>(bar, c => { c.isAutoGetStandingPoints = true; c.characterPanelTransform = barButton.transform; });
	}

	/// <summary>A character with body, hands, arm meshes, two shirts, pents and shoes (index 1 worn).</summary>
	protected CharacterManager Character(string name, Transform parent, float x = 0, float y = 0)
	{
		var go = Obj(name, x, y, parent, 1, 2, 3);
		go.tag = "Character";
		With<BoxCollider2D>(go);
		With<Animator>(go, a => a.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { Clip("Idle") } });
		var meshes = Obj("SpriteMeshes", 0, 0, go.transform);
		foreach (string arm in new[] { "LeftArm_2", "RightArm_2" }) With<Anima2D.SpriteMeshInstance>(Obj(arm, 0, 0, meshes.transform), m => m.sortingOrder = 4);
		// Each hand starts inactive with a Slot child.
		Transform Hand(string n) { var h = Obj(n, 0, 0, go.transform); Obj("Slot", 0, 0, h.transform); h.SetActive(false); return h.transform; }
		GameObject[] Set(string part)
		{
			var set = new GameObject[3];
			// Only index 1 of each set starts active, the worn one.
			for (int i = 0; i < 3; i++) { set[i] = Obj(part + i, 0, 0, go.transform); set[i].SetActive(i == 1); }
			return set;
		}
		return With<CharacterManager>(go, c =>
		{
			c.arrayOfHands = new[] { Hand("LeftHand"), Hand("RightHand") };
			c.arrayOfShirts = Set("Shirt");
			c.arrayOfPents = Set("Pent");
			c.arrayOfShoes = Set("Shoes");
		});
	}
}

public class DragAndDropTests : Room
{
	[Fact]
	public void J1_ItemDroppedOnTableTakesNearestFreePointAndItsOrder()
	{
		BuildRoom();
		// 4.2 is nearer P1 at 4 than P0 at 2, so the cup takes P1 at order 5 and plays the place
		// sound.
		Drag(cup.transform.position, At(4.2f, 0));
		Assert.Same(table.transform.GetChild(1), cup.transform.parent);
		Assert.Equal(At(4, 0), cup.transform.position);
		Assert.Equal(5, cup.GetComponent<SpriteRenderer>().sortingOrder);
		Assert.Equal("place", effects.lastOneShot.name);

		// P1 is taken, so the mug goes to the free P0 though dropped at the same spot.
		Drag(mug.transform.position, At(4.2f, 0));
		Assert.Same(table.transform.GetChild(0), mug.transform.parent);

		// (7, 3) misses the table, so the cup returns unparented to its start at (-6, 0).
		Drag(cup.transform.position, At(7, 3));
		Assert.Null(cup.transform.parent);
		Assert.Equal(At(-6, 0), cup.transform.position);
	}

	[Fact]
	public void FullTableFallsThroughAndGroundSortsByHeight()
	{
		GameObject pot = null;
		BuildRoom(() => pot = Item("Pot", -5, 1));
		Drag(cup.transform.position, At(2, 0));
		Drag(mug.transform.position, At(4, 0));
		// With both points filled the pot finds none and springs back to (-5, 1).
		Drag(pot.transform.position, At(3, 0));
		Assert.Null(pot.transform.parent);
		Assert.Equal(At(-5, 1), pot.transform.position);

		Host.Press(ScreenAt(pot.transform.position));
		Assert.Equal("tap", effects.lastOneShot.name);
		Host.Release();
		Host.Wait(1);
		Drag(pot.transform.position, At(-6, -3));
		// On the ground the order is expected to be |-300 - 540| = 840.
		Assert.Equal(Mathf.Abs(-300 - 540), pot.GetComponent<SpriteRenderer>().sortingOrder);
	}

	[Fact]
	public void LoopingAreaPlaysWhileItemStaysAndStopsWhenPickedUp()
	{
		BuildRoom(() =>
		{
			// The table is expected to play its place sound on its own AudioSource while the cup
			// stays, and stop when it is picked up.
			tablePlaces.isLoopType = true;
			With<Animator>(table, a => a.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { Clip("Still") } });
		});
		Drag(cup.transform.position, At(3, 0));
		AudioSource loop = table.GetComponent<AudioSource>();
		Assert.True(loop.isPlaying);
		Assert.Equal("place", loop.clip.name);
		Drag(cup.transform.position, At(-6, -3));
		Assert.False(loop.isPlaying);
	}
}
