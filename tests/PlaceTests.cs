/*
 * Checks how place scripts react when a kid object is dragged onto the spots they watch: a
 * treadmill, a pool jump into water, a gym mat, skating lanes with a wall, and a mop over dirt.
 * Spot makes a collider with a manual, auto-getting PlacingObjectData and an optional child point;
 * Kid makes a draggable object whose only drop areas are the given spots. Assertions read animator
 * enabled flags, whether audio plays, the kid's parent and sorting orders.
 */
using UnityEngine;
using Xunit;

/// <summary>Place reactions: a kid item dropped on the spots that each script watches.</summary>
public class PlaceTests : Room
{
	/// <summary>
	/// Set by Kid and used by the test bodies for drags and parent checks.
	/// </summary>
	GameObject kid;

	/// <summary>
	/// withPoint adds a child named name plus Point at the spot's origin, which the treadmill test
	/// passes as its check point; order is the sorting order given to placed objects.
	/// </summary>
	GameObject Spot(string name, float x, float y, Transform parent = null, bool withPoint = false, int order = 5)
	{
		var go = Obj(name, x, y, parent, 1, 1);
		With<BoxCollider2D>(go);
		if (withPoint) Obj(name + "Point", 0, 0, go.transform);
		With<PlacingObjectData>(go, p => { p.isManualMode = true; p.sortingOrderOfPlacingObject = order; p.isAutoGet = true; });
		return go;
	}

	void Kid(params GameObject[] spots)
	{
		// A 1x1 sprite at (-7, 2), order 1, left of every spot.
		kid = Obj("Kid", -7, 2, null, 1, 1, 1);
		With<BoxCollider2D>(kid);
		// Child order matters: Feet is child 0 and Hand child 1, so GetChild(1) below is Hand and
		// the skating test's GetChild(0) is Feet.
		With<PolygonCollider2D>(Obj("Feet", 0, 0, kid.transform));
		With<BoxCollider2D>(Obj("Hand", 0, 0, kid.transform));
		// The kid itself has no PlacingObjectData, so GetComponentInChildren in the treadmill test
		// finds this one on Hand.
		With<PlacingObjectData>(kid.transform.GetChild(1).gameObject, p => p.arrayOfPoints = new Transform[0]);
		// Only these spots' colliders become drop areas, in the order given.
		With<Interactable>(kid, i => i.arrayOfAreasToCollideWith = System.Array.ConvertAll(spots, s => s.GetComponent<Collider2D>()));
	}

	[Fact]
	public void J16_TreadmillRunsWhileOccupiedAndPoolJumpEndsInTheWater()
	{
		Animator mill = null, jump = null;
		AudioSource running = null;
		SpriteRenderer water = null;
		GameObject mat = null;
		BuildRoom(() =>
		{
			mill = With<Animator>(Obj("Treadmill", 0, 3));
			// Animators start disabled so an enabled flag shows a script turned one on.
			mill.enabled = false;
			running = With<AudioSource>(mill.gameObject);
			var belt = Spot("Belt", 0, 0, mill.transform, true);
			With<forTredMillAnimation>(mill.gameObject, t => { t.PointToCheck = belt.transform.GetChild(0); t.running = running; });
			jump = With<Animator>(Obj("Jump", 6, 3));
			jump.enabled = false;
			// The water is later expected at order 11, one above this board's placing order of 10.
			var board = Spot("Board", 0, 0, jump.transform, false, 10);
			water = Obj("Water", 6, -4, null, 2, 1).GetComponent<SpriteRenderer>();
			With<swimingPoolJump>(jump.gameObject, j => j.waterlayer = water.gameObject);
			With<forSwimingPool>(water.gameObject, p => p.characterPoint = water.transform);
			mat = Obj("Gym", 6, 1);
			With<forGymMat>(mat);
			Kid(belt, board, Spot("MatArea", 0, 0, mat.transform));
		});
		Drag(kid.transform.position, At(0, 3));
		Assert.True(mill.enabled);
		Assert.True(running.isPlaying);
		Assert.False(kid.GetComponentInChildren<PlacingObjectData>().enabled);

		// Leaving the belt stops the treadmill and its sound; landing on the board starts the
		// jump.
		Drag(kid.transform.position, At(6, 3));
		Assert.False(mill.enabled);
		Assert.False(running.isPlaying);
		Assert.True(jump.enabled);
		// The jump's end is triggered by calling AnimationCompleted directly, and a frame lets its
		// result apply.
		jump.GetComponent<swimingPoolJump>().AnimationCompleted();
		Host.Frame();
		Assert.Same(water.transform, kid.transform.parent);
		Assert.False(jump.enabled);
		Assert.Equal(11, water.sortingOrder);

		Drag(kid.transform.position, At(6, 1));
		// The mat's first child is the MatArea spot, so the kid ends parented to that spot.
		Assert.Same(mat.transform.GetChild(0), kid.transform.parent);
		Assert.False(mat.transform.GetChild(0).GetComponent<PlacingObjectData>().enabled);
	}

	[Fact]
	public void SkatingAreasAndWallReactToWhoIsOnThem()
	{
		Animator skates = null;
		SpriteRenderer poster = null;
		GameObject deck = null, lanes = null;
		BuildRoom(() =>
		{
			skates = With<Animator>(Obj("Skating", 0, 3));
			skates.enabled = false;
			var board = Obj("Board", 0, 0, skates.transform, 1, 1);
			With<BoxCollider2D>(board);
			With<skateBoard>(board);
			deck = Obj("Deck", 0, 0, board.transform, 1, 1);
			// The deck collider starts off; a tap on the board is expected to turn it on, and the
			// drag onto the deck depends on that.
			With<PolygonCollider2D>(deck).enabled = false;
			With<PlacingObjectData>(deck, p => { p.arrayOfPoints = new Transform[0]; p.isManualMode = true; p.sortingOrderOfPlacingObject = 5; });
			With<forSkating>(skates.gameObject);
			lanes = Obj("Lanes", 6, 3);
			var lane = Spot("Lane0", 0, 0, lanes.transform);
			With<toHandleSkatingArea>(lanes);
			// The wall has a WallPoint child and order 9; the poster sits under that point and is
			// expected to take order 9 after 2.1 seconds.
			var wall = Spot("Wall", 6, 0, null, true, 9);
			poster = Obj("Poster", 0, 0, wall.transform.GetChild(0), 1, 1).GetComponent<SpriteRenderer>();
			With<forwall>(wall);
			// Only the deck and the lane are drop areas; the wall is not.
			Kid(deck, lane);
		});
		Host.Wait(2.1);
		Assert.Equal(9, poster.sortingOrder);
		Tap(At(0, 3));
		Assert.True(deck.GetComponent<PolygonCollider2D>().enabled);
		Drag(kid.transform.position, At(0, 3));
		Assert.Same(deck.transform, kid.transform.parent);
		Assert.True(skates.enabled);
		Drag(kid.transform.position, At(6, 3));
		Assert.False(skates.enabled);
		Assert.Same(lanes.transform.GetChild(0), kid.transform.parent);
		// Feet's PolygonCollider2D is expected off while the kid stands in a lane.
		Assert.False(kid.transform.GetChild(0).GetComponent<PolygonCollider2D>().enabled);
	}

	[Fact]
	public void J18_MopFadesDirtThenDirtStopsTakingIt()
	{
		GameObject dirt = null, mop = null;
		AudioSource scrub = null;
		BuildRoom(() =>
		{
			// The mop is dragged by hand with Press and Move and never released, so it stays held
			// over the dirt.
			mop = Item("mop", -6, 2);
			dirt = Obj("Dirt", 0, 2, null, 1, 1);
			With<BoxCollider2D>(dirt).isTrigger = true;
			scrub = With<AudioSource>(dirt);
			With<forMopping>(dirt, m => m.moping = scrub);
		});
		Host.Press(ScreenAt(At(-6, 2)));
		Host.Move(ScreenAt(At(-1.5f, 2)));
		Host.Move(ScreenAt(At(0, 2)));
		Host.Wait(0.3);
		Assert.True(scrub.isPlaying);
		// Moving away stops the scrub with the dirt only partly faded, alpha between 0.5 and 0.99.
		Host.Move(ScreenAt(At(-3, 2)));
		Host.Frame();
		Assert.False(scrub.isPlaying);
		Assert.InRange(dirt.GetComponent<SpriteRenderer>().color.a, 0.5f, 0.99f);
		Host.Move(ScreenAt(At(0, 2)));
		// A further 1.2 seconds over the dirt fades it out; its collider then turns off, so it no
		// longer reacts.
		Host.Wait(1.2);
		Assert.False(dirt.GetComponent<BoxCollider2D>().enabled);
		Assert.False(scrub.isPlaying);
		Assert.True(dirt.GetComponent<SpriteRenderer>().color.a <= 0);
	}
}
