/*
 * Checks the ways of leaving the room: a door whose next button shows only while open, a direct
 * next-scene button, a fading button, the back key, and the splash animator. Splash tests build
 * through BuildWithSplash, which adds the bar, a saver for the cup, a splash animator with Open
 * and Close clips and a Street scene, then runs the test's own setup. Results are read from the
 * save file, the splash state name, the AdsCount statics and the active scene after simulated
 * waits.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class NavigationTests : Room
{
	Animator splash;
	/// <summary>
	/// GameTest points persistentDataPath at a new temp folder per test, so this file can only have
	/// been written by the current test.
	/// </summary>
	bool Saved => File.Exists(Path.Combine(Application.persistentDataPath, "Room.dat"));

	/// <summary>
	/// The extra setup runs after the bar, saver and splash exist, so it can refer to them.
	/// </summary>
	void BuildWithSplash(System.Action more) => BuildRoom(() =>
	{
		Bar();
		With<StateSaverAndLoader>(Obj("Saver"), s => s.arrayOfObjectStateToSave = new[] { cup.GetComponent<Interactable>() });
		splash = With<Animator>(Obj("Splash"));
		With<SplashController>(splash.gameObject, s => { s.openingAnimation = Clip("Open"); s.closingAnimation = Clip("Close"); });
		more();
		Host.AddScene("Street", () => { });
	});

	[Fact]
	public void J26_DoorOpensAndClosesAndItsNextButtonSavesAndLeaves()
	{
		DoorScripts door = null;
		BuildWithSplash(() => door = With<DoorScripts>(Obj("Door"), d =>
		{
			d.closeDoor = Obj("DoorClosed", 6, 2, null, 1, 2);
			d.openDoor = Obj("DoorOpen", 6, 2, null, 1, 2);
			d.nextButton = With<Button>(Obj("NextBtn"));
			d.nextSceneName = "Street";
			d.openingSound = Sound("creak");
			d.closingSound = Sound("shut");
		}));
		// Before any tap the door is expected closed, with its button hidden and the closing sound
		// already played at start.
		Assert.False(door.nextButton.gameObject.activeSelf);
		Assert.Equal("shut", effects.lastOneShot.name);
		Tap(At(6, 2));
		Assert.True(door.openDoor.activeSelf && door.nextButton.gameObject.activeSelf);
		Assert.Equal("creak", effects.lastOneShot.name);
		Tap(At(6, 2));
		Assert.True(door.closeDoor.activeSelf);
		Assert.False(door.openDoor.activeSelf || door.nextButton.gameObject.activeSelf);
		// A third tap reopens the door so the next button is active when clicked.
		Tap(At(6, 2));
		Host.Click(door.nextButton);
		Assert.True(Saved);
		Assert.Equal("Close", splash.stateName);
		// The GameTest constructor resets statics before each test, so 1 counts this click alone.
		Assert.Equal(1, DoorScripts.AdsCount);
		// The load is delayed: still Room at 1.9 seconds after the click, Street by 2.1.
		Host.Wait(1.9);
		Assert.Equal("Room", SceneManager.GetActiveScene().name);
		Host.Wait(0.2);
		Assert.Equal("Street", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void J27_NextButtonSavesClosesSplashAndLoadsOnce()
	{
		Button go = null;
		BuildWithSplash(() => go = With<Button>(Obj("Go"), b => With<GoToNextSceneDirect>(b.gameObject, n => n.nextSceneName = "Street")));
		Host.Click(go);
		// The second click must add no ad and no second load, which the count of 1 shows.
		Host.Click(go);
		Assert.True(Saved);
		Assert.Equal("Close", splash.stateName);
		Assert.Equal(1, GoToNextSceneDirect.AdsCount);
		Host.Wait(2);
		Assert.Equal("Street", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void FadingButtonFadesToBlackThenLoadsAfterRealSeconds()
	{
		Button go = null;
		// Built with Play rather than BuildRoom, so only the camera, event system, fader and
		// button exist.
		Play(() =>
		{
			With<ScreenFader>(Obj("Fader"), f => f.FadingSpeed = 0.8f);
			go = With<Button>(Obj("Go"), b => With<GoToNextSceneScript>(b.gameObject, n => n.sceneNumber = 1));
		});
		Host.AddScene("Level1", () => { });
		Host.Wait(1.3);
		Assert.Equal(0, GUI.color.a);
		// With timeScale halved, the fade and the load are still expected on real-time seconds:
		// alpha about 0.3 and the scene unchanged at 0.75 s, the new scene by 0.85 s.
		Time.timeScale = 0.5f;
		Host.Click(go);
		Host.Wait(0.75);
		// Precision 1 compares the values rounded to one decimal place.
		Assert.Equal(0.3f, GUI.color.a, 1);
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		Host.Wait(0.1);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void J28_BackKeySavesAndGoesBack()
	{
		BuildWithSplash(() => With<BackButtonScript>(Obj("Back"), b => b.goToSceneName = "Street"));
		// Escape is the back key; saving and loading Street are expected with no wait.
		Host.Key(KeyCode.Escape);
		Assert.True(Saved);
		Assert.Equal("Street", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void J29_SplashOpensAtStart()
	{
		BuildWithSplash(() => { });
		Assert.Equal("Open", splash.stateName);
	}
}
