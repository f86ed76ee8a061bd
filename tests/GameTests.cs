/*
 * Registers Level1 to Level3 after the played scene and drives each effect or mini game with taps,
 * presses and waits. Prefab keeps templates under an inactive Prefabs parent so they stay hidden
 * in the scene. Tapped gives an object a unit box collider so taps can hit it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Tap effects, drawing, the blackboard and the mini games, each ending on level 3.</summary>
public class GameTests : Room
{
	static void Levels()
	{
		// The tests expect these at build indexes 1 to 3, after the played scene at 0.
		for (int i = 1; i <= 3; i++) Host.AddScene("Level" + i, () => { });
	}

	static GameObject Prefab(GameObject go)
	{
		// Reuses an existing Prefabs object or makes one, then deactivates it, so every template
		// under it stays inactive.
		go.transform.parent = (GameObject.Find("Prefabs") ?? Obj("Prefabs")).transform;
		go.transform.parent.gameObject.SetActive(false);
		return go;
	}

	static T Tapped<T>(string name, float x, float y) where T : Component
	{
		var go = Obj(name, x, y, null, 1, 1);
		With<BoxCollider2D>(go);
		return With<T>(go);
	}

	[Fact]
	public void J17_SprayStageSoundPotAndMusicVolume()
	{
		ForSprayBottles spray = null;
		forStageSound stage = null;
		forPotGeneration pot = null;
		Button quiet = null;
		AudioSource music = null;
		Play(() =>
		{
			spray = Tapped<ForSprayBottles>("Spray", -4, 0);
			spray.dgSound = With<AudioSource>(spray.gameObject);
			spray.particles = With<ParticleSystem>(spray.gameObject);
			stage = Tapped<forStageSound>("Stage", 0, 0);
			stage.dgSound = With<AudioSource>(stage.gameObject);
			pot = Tapped<forPotGeneration>("Pot", 4, 0);
			pot.particle = With<ParticleSystem>(pot.gameObject);
			music = With<AudioSource>(Obj("BGSound"));
			quiet = With<Button>(Obj("Quiet"));
			quiet.onClick.AddListener(With<scene1Sound>(quiet.gameObject).forSounds);
		});
		// Spray sound and particles run only while pressed. The stage tap toggles its sound, the
		// pot tap starts particles, and Quiet sets BGSound to 0.15.
		Host.Press(ScreenAt(At(-4, 0)));
		Host.Wait(0.5);
		Assert.True(spray.dgSound.isPlaying && spray.particles.isPlaying);
		Host.Release();
		Assert.False(spray.dgSound.isPlaying || spray.particles.isPlaying);
		Tap(At(0, 0));
		Assert.True(stage.dgSound.isPlaying);
		Tap(At(0, 0));
		Assert.False(stage.dgSound.isPlaying);
		Tap(At(4, 0));
		Assert.True(pot.particle.isPlaying);
		Host.Click(quiet);
		Assert.Equal(0.15f, music.volume);
	}

	[Fact]
	public void J19_BottleTipOnPadDrawsALineInItsColourUntilReleased()
	{
		GameObject pad = null, dot = null;
		BuildRoom(() =>
		{
			GameObject Bottle(float x)
			{
				var bottle = Item("Bottle", x, 2);
				bottle.GetComponent<Interactable>().arrayOfAreasToCollideWith = new Collider2D[0];
				With<PolygonCollider2D>(bottle);
				// The tip sits 0.5 above the bottle, so a pointer at y = 2.5 puts the line point
				// at y = 3.
				Obj("Tip", 0, 0.5f, bottle.transform);
				return bottle;
			}
			var bottles = new[] { Bottle(-7), Bottle(-5) };
			pad = Obj("Pad", 2, 3, null, 2, 2);
			With<BoxCollider2D>(pad);
			dot = Prefab(Obj("Dot"));
			With<LineRenderer>(dot, l => { l.positionCount = 1; l.material = new Material(); });
			With<DotManager>(Obj("Dots"), d => { d.bottles = bottles; d.pointerToPoint = new[] { bottles[0].transform.GetChild(0), bottles[1].transform.GetChild(0) }; d.stickypad = new Collider2D[] { pad.GetComponent<Collider2D>() }; d.dot1 = dot; d.dot2 = dot; });
		});
		// Bottle one is dragged over the pad, and its red line gets two points, (2, 3) and (2.5,
		// 3).
		Host.Press(ScreenAt(At(-7, 2)));
		Host.Move(ScreenAt(At(2, 2.5f)));
		Host.Move(ScreenAt(At(2.5f, 2.5f)));
		Host.Release();
		Host.Wait(1);
		LineRenderer line = pad.transform.GetChild(0).GetComponent<LineRenderer>();
		Assert.Equal(2, line.positionCount);
		Assert.Equal(At(2, 3), line.GetPosition(0));
		Assert.Equal(At(2.5f, 3), line.GetPosition(1));
		int count = line.positionCount;
		// A second bottle adds a green line as pad child 1 at sorting 11 and leaves the first
		// line's count alone. The shared template's material stays white.
		Drag(At(-5, 2), At(1.5f, 2.5f));
		Assert.Equal(count, line.positionCount);
		Assert.Equal(2, pad.transform.childCount);
		LineRenderer second = pad.transform.GetChild(1).GetComponent<LineRenderer>();
		Assert.Equal(11, second.sortingOrder);
		Assert.Equal(Color.red, line.material.color);
		Assert.Equal(Color.green, second.material.color);
		Assert.Equal(Color.white, dot.GetComponent<Renderer>().material.color);
	}

	[Fact]
	public void J20_NotepadsDragWithinTheBoard()
	{
		Transform note = null;
		Play(() =>
		{
			var board = Obj("Board", 0, 0, null, 4, 3);
			note = Obj("Note", 0, 0, board.transform, 0.5f, 0.5f).transform;
			With<BlackBoardObject>(board, b => b.getAutoChilds = true);
		});
		// Inside the board the note follows the pointer; dragged toward (10, -5) it is held at (2,
		// -0.9).
		Drag(At(0, 0), At(1, 1));
		Assert.Equal(At(1, 1), note.position);
		Drag(At(1, 1), At(10, -5));
		Assert.Equal(At(2, -0.9f), note.position);
	}

	[Fact]
	public void J21_BalloonsRiseBurstWhenTappedAndTheTimerLeadsToLevelThree()
	{
		GameObject popUp = null;
		Text counter = null;
		Play(() =>
		{
			popUp = Obj("Popup");
			counter = With<Text>(Obj("Counter"));
			With<ParticleSystem>(Obj("blast"));
			With<AudioSource>(Obj("ballonBrust"));
			var balloon = Prefab(Obj("Balloon", 0, 0, null, 1, 1));
			With<BoxCollider2D>(balloon);
			With<BallonTapping>(balloon);
			With<BalloonMiniGame>(Camera.main.gameObject, g => { g.ballons = new[] { balloon }; g.popUp = popUp; g.counterText = counter; g.ClockTimer = Obj("Clock", -3, 4); });
		}, "Balloons");
		Levels();
		// The popup shows at start and is gone by 3.1 s; by 4.3 s a balloon has risen above y =
		// -4.
		Assert.True(popUp.activeSelf);
		Host.Wait(3.1);
		Assert.False(popUp.activeSelf);
		Host.Wait(1.2);
		BallonTapping rising = Object.FindObjectsOfType<BallonTapping>()[0];
		Assert.True(rising.transform.position.y > -4);
		// A tap destroys the balloon, counts it and plays the blast. At 23.3 s the scene is still
		// index 0, and at 26.3 s it is Level3.
		Tap(rising.transform.position);
		Assert.False(rising);
		Assert.Equal("Count: 1", counter.text);
		Assert.True(GameObject.Find("blast").GetComponent<ParticleSystem>().isPlaying);
		Host.Wait(19);
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		Host.Wait(3);
		Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
	}

	CarMiniGame car;
	/// <summary>
	/// The needle starts at 161.51° and Yincrement sets a 10-unit road step.
	/// </summary>
	void BuildCar() => Play(() =>
	{
		var game = Obj("Game");
		With<ParticleSystem>(Obj("Confetti", 0, 0, game.transform));
		var body = Obj("Car", 0, -2, null, 1, 1);
		car = With<CarMiniGame>(game, c =>
		{
			c.BG = Obj("Road");
			c.Car = With<PolygonCollider2D>(body);
			c.Yincrement = 10;
			c.engineSound = With<AudioSource>(body);
			c.TimerClock = Obj("Clock", -3, 4);
			c.needle = Obj("Needle");
			c.needle.transform.rotation = Quaternion.Euler(0, 0, 161.51f);
			c.popUp = Obj("Popup");
		});
	}, "Car");

	[Fact]
	public void J22_TappingTheCarDrivesToTheEndThenLevelThree()
	{
		BuildCar();
		Levels();
		// The first tap starts the game without moving the road. Each later press swings the
		// needle 20° to 181.51, and each release lowers the road by 10, so it sits at −10, −20,
		// −30, −40.
		Tap(At(0, -2));
		Assert.Equal(0, car.BG.transform.position.y);
		Host.Wait(3);
		for (int i = 1; i <= 4; i++)
		{
			Host.Press(ScreenAt(At(0, -2)));
			Host.Wait(1);
			Assert.Equal(181.51f, car.needle.transform.rotation.eulerAngles.z, 1);
			Host.Release();
			Host.Wait(1);
			Assert.Equal(-10 * i, car.BG.transform.position.y, 2);
		}
		Assert.True(car.engineSound.isPlaying);
		// The final tap plays the confetti, disables the car collider and leads to Level3 within 3
		// s.
		Tap(At(0, -2));
		Assert.True(car.transform.GetChild(0).GetComponent<ParticleSystem>().isPlaying);
		Assert.False(car.Car.enabled);
		Host.Wait(3);
		Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void CarTimerRunningOutAlsoLeadsBack()
	{
		BuildCar();
		Levels();
		// With no taps the timer ends the game: still index 0 at 23 s, Level3 by 24.1 s.
		Host.Wait(23);
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		Host.Wait(1.1);
		Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void J23_ClawTakesTheToyAfterTheButtonStopsTheGear()
	{
		Transform claw = null, gear = null, toy = null;
		Play(() =>
		{
			claw = Obj("Claw", 1, 4.11f).transform;
			With<Animator>(claw.gameObject);
			var grabber = Obj("Grabber", 0, -0.5f, claw);
			With<EdgeCollider2D>(grabber).isTrigger = true;
			With<clawMachineCollider>(grabber);
			gear = Obj("Gear", -4, 3).transform;
			With<CircleCollider2D>(gear.gameObject);
			With<gearMovement>(gear.gameObject);
			toy = Obj("Teddy", 1, 0.75f, null, 0.5f, 0.5f).transform;
			toy.tag = "Toy";
			With<BoxCollider2D>(toy.gameObject);
			var button = Obj("Button", 4, -3, null, 1, 1);
			With<BoxCollider2D>(button);
			With<clawMachineButton>(button, b => { b.claw = claw.gameObject; b.gear = gear.gameObject; });
		}, "Claw");
		Levels();
		// The gear turns on its own until the button tap. It then holds its angle while the claw
		// plays Claw and takes the toy under its grabber.
		float turned = gear.rotation.eulerAngles.z;
		Host.Wait(0.5);
		Assert.True(gear.rotation.eulerAngles.z > turned);
		Tap(At(4, -3));
		turned = gear.rotation.eulerAngles.z;
		Host.Wait(3);
		Assert.Equal(turned, gear.rotation.eulerAngles.z);
		Assert.Equal("Claw", claw.GetComponent<Animator>().stateName);
		Assert.Same(claw.GetChild(0), toy.parent);
		Host.Wait(2);
		// Two seconds later the toy is at (-1.33, 3.61), and two more seconds lead to Level3.
		Assert.Equal(-1.33f, toy.position.x, 2);
		Assert.Equal(3.61f, toy.position.y, 2);
		Host.Wait(2);
		Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
	}
}
