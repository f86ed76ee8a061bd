// The start: does the Unity player's part for two scenes built from the real scripts, with blank
// sprites for the art, then plays the commands read from standard input, one a line:
// press X Y, move X Y, release (screen pixels), key NAME, click NAME, wait SECONDS, show, quit.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// Makes a named object under parent (the root when null) at local x, y; with w &gt; 0 it also
	/// gets a blank w×100 by h×100 pixel sprite, which at 100 pixels per unit and a centre pivot
	/// covers w by h units, so Obj("Bus", 6, -3, null, 2, 1) spans x 5 to 7 and y -3.5 to -2.5.
	/// </summary>
	static GameObject Obj(string name, float x = 0, float y = 0, Transform parent = null, float w = 0, float h = 0, int order = 0)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		if (w > 0)
		{
			var r = go.AddComponent<SpriteRenderer>();
			r.sprite = Sprite.Create(new Texture2D((int)(w * 100), (int)(h * 100)), new Rect(0, 0, w * 100, h * 100), new Vector2(0.5f, 0.5f));
			r.sortingOrder = order;
		}
		return go;
	}

	static Button Button(string name, UnityEngine.Events.UnityAction call)
	{
		var b = Obj(name).AddComponent<Button>();
		if (call != null) b.onClick.AddListener(call);
		return b;
	}

	static void Basics()
	{
		var cam = Obj("Main Camera");
		// The MainCamera tag is what Camera.main searches for, and Room reads Camera.main straight
		// after Basics returns.
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		Obj("EventSystem").AddComponent<EventSystem>();
	}

	static void Menu()
	{
		Basics();
		Obj("LetsPlayPretendAfterSchoolLife").AddComponent<AudioSource>();
		var music = Obj("BackgroundMusic");
		music.AddComponent<AudioSource>().loop = true;
		Obj("MainScene").AddComponent<MainScene>().bgMusicInstance = music;
		Obj("Ads").AddComponent<TsAdsManager>().GooglePackage = Application.identifier;
		var menu = Obj("MainMenu").AddComponent<MainMenu>();
		menu.bus = Obj("Bus", 6, -3, null, 2, 1);
		menu.clouds = Obj("Clouds", 0, 4, null, 4, 1);
		menu.title = Obj("Title", 0, 6, null, 4, 1);
		menu.title.AddComponent<Animator>().enabled = false;
		menu.BtnForPlay = Button("PlayButton", menu.PlayBtn).gameObject;
		menu.BtnForPlay.AddComponent<Animator>().enabled = false;
		menu.LoadingPopup = Obj("LoadingPopup");
		menu.Loadingbus = Obj("LoadingBus", -900, 0, menu.LoadingPopup.transform);
		menu.ExitPopup = Obj("ExitPopup");
		Button("Yes", menu.yesBtn).transform.parent = menu.ExitPopup.transform;
		Button("No", menu.noBtn).transform.parent = menu.ExitPopup.transform;
		menu.PolicyPopup = Obj("PolicyPopup");
		Button("PolicyOk", menu.policyOk).transform.parent = menu.PolicyPopup.transform;
		Button("PolicyButton", menu.policyBtn);
		// All three popups start hidden, and with them the Yes, No and PolicyOk buttons parented
		// to them above.
		foreach (GameObject popup in new[] { menu.LoadingPopup, menu.ExitPopup, menu.PolicyPopup }) popup.SetActive(false);
	}

	static void Room()
	{
		Basics();
		var bg = Obj("Background", 0, 0, null, 40, 10);
		// Needs the camera from Basics, tagged MainCamera and active; without it Camera.main is
		// null and this line throws.
		Camera.main.gameObject.AddComponent<CameraController>().bgTransform = bg.transform;
		var main = Obj("Main");
		main.AddComponent<MainScript>();
		main.AddComponent<ItemMover>().interactableLayer = LayerMask.GetMask("InteractableObject");
		main.AddComponent<SoundManager>();
		var ground = Obj("Ground", 0, -3, null, 40, 1);
		ground.tag = "Ground";
		ground.AddComponent<BoxCollider2D>();
		var table = Obj("Table", 3, 0, null, 3, 1, 4);
		// Added after Obj gave the table its 3 by 1 sprite, so the collider can take that box.
		table.AddComponent<BoxCollider2D>();
		// The two points sit at world x 2 and 4, the table's x of 3 plus or minus 1, and exist
		// before PlacingObjectData is added.
		Obj("Point0", -1, 0, table.transform);
		Obj("Point1", 1, 0, table.transform);
		var places = table.AddComponent<PlacingObjectData>();
		places.isAutoGet = true;
		places.isManualMode = true;
		places.sortingOrderOfPlacingObject = 5;
		var cup = Obj("Cup", -3, 1, null, 1, 1, 1);
		cup.AddComponent<BoxCollider2D>();
		var item = cup.AddComponent<Interactable>();
		item.arrayOfAreasToCollideWith = new Collider2D[] { table.GetComponent<Collider2D>() };

		var barButton = Button("CharacterButton", null);
		// The bar rides under the main camera, which its opening and closing movement assumes.
		var bar = Obj("CharacterBar", 0, -4, Camera.main.transform, 30, 1);
		// Obj set local z 0, which under the camera at z -10 puts the bar at world z -10; local z
		// 10 brings it to world z 0 with everything else.
		bar.transform.localPosition = new Vector3(0, -4, 10);
		for (int i = 0; i < 3; i++) Obj("Stand" + i, -2 + 2 * i, 0, bar.transform);
		// GetChild(0) is Stand0, since the stands are the bar's first children, so the girl starts
		// at world (-2, -4).
		var girl = Obj("Girl", 0, 0, bar.transform.GetChild(0), 1, 2, 3);
		girl.tag = "Character";
		girl.AddComponent<BoxCollider2D>();
		girl.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = "Idle" } } };
		var character = girl.AddComponent<CharacterManager>();
		character.arrayOfHands = new[] { Obj("LeftHand", 0, 0, girl.transform).transform, Obj("RightHand", 0, 0, girl.transform).transform };
		foreach (Transform hand in character.arrayOfHands) Obj("Slot", 0, 0, hand);
		var panel = bar.AddComponent<CharacterBarController>();
		panel.isAutoGetStandingPoints = true;
		panel.characterPanelTransform = barButton.transform;

		var saver = Obj("StateSaver").AddComponent<StateSaverAndLoader>();
		saver.arrayOfObjectStateToSave = new[] { item };
		// GetChild(0) and GetChild(1) are Point0 and Point1, the table's only children, so the
		// list holds the table, both points and the cup.
		saver.arrayOfAllObjects = new System.Collections.Generic.List<Transform> { table.transform, table.transform.GetChild(0), table.transform.GetChild(1), cup.transform };
		var splash = Obj("Splash");
		splash.AddComponent<Animator>();
		var splashController = splash.AddComponent<SplashController>();
		splashController.openingAnimation = new AnimationClip { name = "SplashOpen" };
		splashController.closingAnimation = new AnimationClip { name = "SplashClose" };
		// "Menu" must match the name given to Host.AddScene in Main, as must the door's
		// nextSceneName below.
		Obj("BackButton").AddComponent<BackButtonScript>().goToSceneName = "Menu";
		var door = Obj("Door").AddComponent<DoorScripts>();
		door.closeDoor = Obj("DoorClosed", 7, 1, null, 1, 2);
		door.openDoor = Obj("DoorOpen", 7, 1, null, 1, 2);
		door.nextButton = Button("NextButton", null);
		door.nextSceneName = "Menu";
	}

	/// <summary>
	/// One line per object in Host.Objects: name, world position, parent name or - at the root, and
	/// whether it is active in the hierarchy.
	/// </summary>
	static void Show()
	{
		foreach (GameObject go in Host.Objects)
			Console.WriteLine($"{go.name} at {go.transform.position} parent {(go.transform.parent == null ? "-" : go.transform.parent.name)} {(go.activeInHierarchy ? "active" : "inactive")}");
	}

	static void Main()
	{
		// As an installed game's, the saves last between runs; deleting this folder starts afresh.
		Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pretendplay")).FullName;
		Host.AddScene("Menu", Menu);
		Host.AddScene("Room", Room);
		Host.LoadScene(0);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// RemoveEmptyEntries lets words be split by any number of spaces; a blank line yields
			// no words and is skipped.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			Console.WriteLine("> " + line);
			switch (words[0])
			{
				// With the default 1920 by 1080 screen, press 960 540 is the centre; a missing or
				// unreadable number throws and ends the program.
				case "press": Host.Press(new Vector2(float.Parse(words[1]), float.Parse(words[2]))); break;
				case "move": Host.Move(new Vector2(float.Parse(words[1]), float.Parse(words[2]))); break;
				case "release": Host.Release(); break;
				case "key":
					// KeyCode names match case-sensitively, so key Escape works and key escape is
					// reported unknown.
					if (Enum.TryParse(words[1], out KeyCode key)) Host.Key(key);
					else Console.WriteLine("unknown key: " + words[1]);
					break;
				case "click":
					Button button = GameObject.Find(words[1])?.GetComponent<Button>();
					if (button) Host.Click(button);
					else Console.WriteLine("no button named " + words[1]);
					break;
				case "wait": Host.Wait(double.Parse(words[1])); break;
				case "show": Show(); break;
				// Returning from Main ends the program at once, leaving any further input unread.
				case "quit": return;
				default: Console.WriteLine("unknown command: " + words[0]); break;
			}
			// The player ends once a script has called Application.Quit.
			if (Host.QuitCalled) return;
		}
	}
}
