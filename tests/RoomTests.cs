using UnityEngine;
using Xunit;

/// <summary>A room: background with camera scroll, touch input, the item mover, sounds, a ground and a table with two points.</summary>
public class Room : GameTest
{
	protected GameObject bg, ground, table, cup, mug;
	protected PlacingObjectData tablePlaces;
	protected AudioSource effects;

	protected void BuildRoom(System.Action more = null) => Play(() =>
	{
		bg = Obj("BG", 0, 0, null, 40, 10);
		With<CameraController>(Camera.main.gameObject, c => c.bgTransform = bg.transform);
		var main = Obj("Main");
		With<MainScript>(main);
		With<ItemMover>(main, m => m.interactableLayer = LayerMask.GetMask("InteractableObject"));
		effects = With<SoundManager>(main).GetComponent<AudioSource>();
		ground = Obj("Ground", -6, -3, null, 4, 1);
		ground.tag = "Ground";
		With<BoxCollider2D>(ground);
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
		var go = Obj(name, x, y, null, 1, 1, 1);
		With<BoxCollider2D>(go);
		With<Interactable>(go, i => { i.arrayOfAreasToCollideWith = new Collider2D[] { table.GetComponent<Collider2D>() }; i.tappingSound = Sound("tap"); });
		return go;
	}
}

public class DragAndDropTests : Room
{
	[Fact]
	public void J1_ItemDroppedOnTableTakesNearestFreePointAndItsOrder()
	{
		BuildRoom();
		Drag(cup.transform.position, At(4.2f, 0));
		Assert.Same(table.transform.GetChild(1), cup.transform.parent);
		Assert.Equal(At(4, 0), cup.transform.position);
		Assert.Equal(5, cup.GetComponent<SpriteRenderer>().sortingOrder);
		Assert.Equal("place", effects.lastOneShot.name);

		Drag(mug.transform.position, At(4.2f, 0));
		Assert.Same(table.transform.GetChild(0), mug.transform.parent);

		Drag(cup.transform.position, At(7, 3));
		Assert.Null(cup.transform.parent);
		Assert.Equal(At(-6, 0), cup.transform.position);
		Assert.Empty(Host.Errors);
	}
}
