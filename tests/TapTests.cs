/*
 * Checks tap-driven scripts in the shared room: lockers that rotate or swap images, switchers for
 * object groups, particles and doors, state changers that cycle sprites or clips, object
 * generators that hand out pooled items, and a yoga mat. Each test taps world points through Tap,
 * waits for timed changes and reads active flags, rotations, parents and the last sound played.
 * Generator builds a basket whose Lid is child 0 and whose two fruits are moved under it, and
 * three tests share it.
 */
using UnityEngine;
using Xunit;

public class TapTests : Room
{
	[Fact]
	public void J11_AngleLockerOpensUnlockingItsItemsAndClosesLocking()
	{
		LockerObject locker = null;
		GameObject inside = null;
		BuildRoom(() =>
		{
			var shelf = Obj("Shelf", 6, 3, null, 2, 1);
			var point = Obj("S0", 0, 0, shelf.transform);
			With<BoxCollider2D>(shelf);
			With<PlacingObjectData>(shelf, p => p.arrayOfPoints = new[] { point.transform });
			inside = Item("Book", 0, 0);
			// The book starts under the shelf's only point, inside the area the locker watches.
			inside.transform.parent = point.transform;
			locker = With<LockerObject>(Obj("Door", 6, 3, null, 2, 1), l =>
			{
				l.rotationAngleY = 90;
				l.arrayOfAreaUnderConsidration = new Collider2D[] { shelf.GetComponent<Collider2D>() };
				l.openingSound = Sound("open");
				l.closingSound = Sound("close");
			});
		});
		Assert.False(inside.GetComponent<Interactable>().isAllowToDrag);
		// (0, 3) misses the door, so nothing turns and the book stays locked.
		Tap(At(0, 3));
		Host.Wait(1.2);
		Assert.False(inside.GetComponent<Interactable>().isAllowToDrag);
		Assert.Equal(0, locker.transform.rotation.eulerAngles.y, 1);
		// (7, 3) lies within the 2-wide door at x 6; it turns to 90 degrees over about a second
		// and then unlocks the book, while closing locks it at once.
		Tap(At(7, 3));
		Assert.Equal("open", effects.lastOneShot.name);
		Host.Wait(1.2);
		Assert.Equal(90, locker.transform.rotation.eulerAngles.y, 1);
		Assert.True(inside.GetComponent<Interactable>().isAllowToDrag);
		Tap(At(7, 3));
		Assert.Equal("close", effects.lastOneShot.name);
		Assert.False(inside.GetComponent<Interactable>().isAllowToDrag);
		Host.Wait(1.2);
		Assert.Equal(0, locker.transform.rotation.eulerAngles.y, 1);
	}

	[Fact]
	public void ImageLockerSwapsOnlyWhenTheShownImageIsTapped()
	{
		GameObject open = null, closed = null;
		BuildRoom(() =>
		{
			open = Obj("Open", 6, 3, null, 1, 1);
			closed = Obj("Closed", 6, 3, null, 1, 1);
			// The Cupboard has no sprite of its own, so only taps on the image that is shown can
			// swap the two.
			With<LockerObject>(Obj("Cupboard"), l => { l.isAngleBased = false; l.OpenStateImage = open; l.CloseStateImage = closed; });
		});
		Assert.True(closed.activeSelf);
		Tap(At(0, 3));
		Assert.True(closed.activeSelf);
		Tap(At(6, 3));
		Assert.True(open.activeSelf);
		Assert.False(closed.activeSelf);
		Tap(At(6, 3));
		Assert.True(closed.activeSelf);
	}

	[Fact]
	public void J12_SwitcherTogglesGroupsParticlesAndDoors()
	{
		GameObject on = null, off = null;
		SwitcherObject lamp = null, fan = null;
		ParticleSystem air = null;
		AudioSource shut = null, creak = null;
		BuildRoom(() =>
		{
			on = Obj("Light");
			off = Obj("Dark");
			lamp = With<SwitcherObject>(Obj("Lamp", 6, 3, null, 1, 1), s => { s.tappingSound = Sound("click"); s.arrayOfToTurnOn = new[] { on }; s.arrayOfToTurnOff = new[] { off }; });
			air = With<ParticleSystem>(Obj("Air"));
			fan = With<SwitcherObject>(Obj("Fan", 6, 1, null, 1, 1), s => { s.isParticleSystemBased = true; s.tappingSound = Sound("whirr"); s.arrayOfParticleSystems = new[] { air }; });
			shut = With<AudioSource>(Obj("Shut"));
			creak = With<AudioSource>(Obj("Creak"));
			var hall = new[] { Obj("Hall") };
			// Both doors share one hall group and the same two sources; tapping doorClose plays
			// shut and tapping doorOpen plays creak, as asserted below.
			foreach (var door in new[] { Obj("doorClose", 0, 3, null, 1, 1), Obj("doorOpen", -2, 3, null, 1, 1) })
			{
				With<SwitcherObject>(door, s => { s.tappingSound = Sound("knock"); s.arrayOfToTurnOn = hall; });
				With<forDoors>(door, d => { d.doorClose = shut; d.doorOpen = creak; });
			}
		});
		Tap(At(6, 3));
		Assert.True(on.activeSelf);
		Assert.False(off.activeSelf);
		Assert.Equal("click", lamp.GetComponent<AudioSource>().lastOneShot.name);
		Tap(At(6, 3));
		Assert.False(on.activeSelf);
		Assert.True(off.activeSelf);

		Tap(At(6, 1));
		// The fan's AudioSource is expected to loop while the particles play.
		AudioSource hum = fan.GetComponent<AudioSource>();
		Assert.True(air.isPlaying);
		Assert.True(hum.isPlaying && hum.loop);
		Tap(At(6, 1));
		Assert.False(air.isPlaying);
		Assert.False(hum.isPlaying);

		Tap(At(0, 3));
		Assert.True(shut.isPlaying);
		Assert.False(creak.isPlaying);
		Assert.True(GameObject.Find("Hall").activeSelf);
		// A second tap on the door keeps the hall active rather than turning it off.
		Tap(At(0, 3));
		Assert.True(GameObject.Find("Hall").activeSelf);
		Tap(At(-2, 3));
		Assert.True(creak.isPlaying);
	}

	[Fact]
	public void J13_StateChangerStepsThroughSpritesAndClipsAndWraps()
	{
		StateChangerObject pic = null, toy = null;
		BuildRoom(() =>
		{
			pic = With<StateChangerObject>(Obj("Picture", 6, 3, null, 1, 1), s => { s.isSpriteBased = true; s.tappingSound = Sound("flip"); s.arrayOfSpritesToChangeWith = new[] { Blank(1, 1, "a"), Blank(1, 1, "b") }; });
			var box = Obj("Toy", 6, 1, null, 1, 1);
			With<Animator>(box);
			toy = With<StateChangerObject>(box, s => s.arrayOfAnimatioinClips = new[] { Clip("Jump"), Clip("Spin") });
			With<BoxCollider2D>(pic.gameObject);
			With<BoxCollider2D>(box);
		});
		string[] seen = new string[3];
		// Three taps over two sprites give a, b, then a again.
		for (int i = 0; i < 3; i++) { Tap(At(6, 3)); seen[i] = pic.GetComponent<SpriteRenderer>().sprite.name; }
		Assert.Equal(new[] { "a", "b", "a" }, seen);
		Assert.Equal("flip", effects.lastOneShot.name);
		for (int i = 0; i < 3; i++) { Tap(At(6, 1)); seen[i] = toy.GetComponent<Animator>().stateName; }
		Assert.Equal(new[] { "Jump", "Spin", "Jump" }, seen);
	}

	GameObject generator;
	ObjectGenerator Generator(bool infinite)
	{
		var pool = new[] { Item("Apple", 0, 3), Item("Pear", 0, 3) };
		generator = Obj("Basket", 6, 3, null, 1, 1);
		Obj("Lid", 0, 0, generator.transform);
		foreach (GameObject fruit in pool) fruit.transform.parent = generator.transform;
		var spot = Obj("Spot", -6, -3).transform;
		// Handed-out items are expected to appear at this spot, (-6, -3).
		return With<ObjectGenerator>(generator, g => { g.instantiationPoint = spot; g.arrayOfObjectsHolding = pool; g.isObjectToHideAutoAtStart = true; g.isGenerateInfinite = infinite; });
	}

	[Fact]
	public void J14_GeneratorHandsOutPooledObjectsInTurnAndWraps()
	{
		ObjectGenerator g = null;
		BuildRoom(() => g = Generator(true));
		// The first tap hands out the apple at the spot, draggable, while the pear stays hidden.
		Tap(At(6, 3));
		GameObject apple = g.arrayOfObjectsHolding[0], pear = g.arrayOfObjectsHolding[1];
		Assert.True(apple.activeSelf);
		Assert.False(pear.activeSelf);
		Assert.Equal(At(-6, -3), apple.transform.position);
		Assert.True(apple.GetComponent<Interactable>().isAllowToDrag);
		Drag(apple.transform.position, At(3, 0));
		Assert.Same(table.transform.GetChild(0), apple.transform.parent);
		Tap(At(6, 3));
		Assert.True(pear.activeSelf);
		// The third tap wraps to the apple, which leaves the table and returns to the spot.
		Tap(At(6, 3));
		Assert.Null(apple.transform.parent);
		Assert.Equal(At(-6, -3), apple.transform.position);
	}

	[Fact]
	public void FiniteGeneratorThenHandsOutOnlyChildOneAndNothingWhileDragging()
	{
		ObjectGenerator g = null;
		BuildRoom(() => g = Generator(false));
		Tap(At(6, 3));
		Tap(At(6, 3));
		Drag(At(-6, -3), At(7, 0));
		// After two taps and a failed drop, the basket holds the Lid plus one object.
		Assert.Equal(2, generator.transform.childCount);
		// One finger holds the cup while another taps the basket.
		Host.Press(ScreenAt(cup.transform.position));
		Host.Press(ScreenAt(At(6, 3)));
		Host.Release();
		Host.Wait(0.2);
		// A tap made while another finger holds the cup hands out nothing.
		Assert.Equal(2, generator.transform.childCount);
		// Child 1 is the object left after the Lid; a plain tap hands it out.
		Transform back = generator.transform.GetChild(1);
		Tap(At(6, 3));
		Assert.Null(back.parent);
		Assert.Equal(At(-6, -3), back.position);
	}

	[Fact]
	public void ObjectStillInTheGeneratorTakesAFreePointNotTheOccupiedOne()
	{
		ObjectGenerator g = null;
		BuildRoom(() =>
		{
			g = Generator(false);
			// The spot sits on P1 at (4, 0) while the cup already occupies P0.
			g.instantiationPoint.position = At(4, 0);
			cup.transform.parent = table.transform.GetChild(0);
			cup.transform.localPosition = Vector3.zero;
		});
		GameObject apple = g.arrayOfObjectsHolding[0], pear = g.arrayOfObjectsHolding[1];
		Tap(At(6, 3));
		Tap(At(6, 3));
		Assert.Same(generator.transform, pear.transform.parent);
		// Moving the apple off P1 frees it, so the pear takes P1 and P0 keeps only the cup.
		Drag(apple.transform.position, At(7, 0));
		Tap(At(6, 3));
		Assert.Same(table.transform.GetChild(1), pear.transform.parent);
		Assert.Equal(1, table.transform.GetChild(0).childCount);
	}

	[Fact]
	public void J15_YogaMatGivesEachCharacterAClipThenIdeal()
	{
		Animator kid = null;
		BuildRoom(() =>
		{
			var mat = Obj("Mat", 6, 3, null, 2, 1);
			With<BoxCollider2D>(mat);
			var point = Obj("Point", 0, 0, mat.transform);
			kid = With<Animator>(Obj("Kid", 0, 0, point.transform));
			With<YogaMatScript>(mat, y => { y.characterPoint = point.transform; y.arrayOfAnimations = new[] { Clip("Tree") }; y.Ideal = Clip("Ideal"); });
		});
		// x 6.8 is within the 2-wide mat at x 6; the first tap plays Tree, the next Ideal.
		Tap(At(6.8f, 3));
		Assert.Equal("Tree", kid.stateName);
		Tap(At(6.8f, 3));
		Assert.Equal("Ideal", kid.stateName);
	}
}
