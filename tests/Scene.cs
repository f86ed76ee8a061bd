using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>Builds scene objects with blank sprites, drives the Host as a player, and starts each test afresh.</summary>
public abstract class GameTest : IDisposable
{
	/// <summary>No script threw while the test played.</summary>
	public void Dispose() => Xunit.Assert.Empty(Host.Errors);

	protected GameTest()
	{
		Host.Reset();
		// An app restart: every static of the scripts (and the SDK stand-ins built with them) starts empty.
		foreach (Type t in typeof(Interactable).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (f.IsLiteral || t.ContainsGenericParameters) continue;
				else if (f.GetValue(null) is IList list && f.IsInitOnly) list.Clear();
				else if (!f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		Application.persistentDataPath = Directory.CreateTempSubdirectory("game").FullName;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
	}

	public static Sprite Blank(float width, float height, string name = "blank") =>
		Sprite.Create(new Texture2D((int)(width * 100), (int)(height * 100)) { name = name }, new Rect(0, 0, width * 100, height * 100), new Vector2(0.5f, 0.5f));

	/// <summary>An object at a local position, with a blank sprite of that size (in units) when one is given.</summary>
	public static GameObject Obj(string name, float x = 0, float y = 0, Transform parent = null, float w = 0, float h = 0, int order = 0)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		if (w > 0)
		{
			var r = go.AddComponent<SpriteRenderer>();
			r.sprite = Blank(w, h);
			r.sortingOrder = order;
		}
		return go;
	}

	public static T With<T>(GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.GetComponent<T>() ?? go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	/// <summary>A UI button under parent, its OnClick wired to call as the scene wires it.</summary>
	public static UnityEngine.UI.Button Wired(string name, UnityEngine.Events.UnityAction call, Transform parent = null)
	{
		var b = With<UnityEngine.UI.Button>(Obj(name, 0, 0, parent));
		b.onClick.AddListener(call);
		return b;
	}

	public static AnimationClip Clip(string name) => new AnimationClip { name = name };
	public static AudioClip Sound(string name) => new AudioClip { name = name };

	/// <summary>Main camera at (0, 0, -10), the event system, and a scene registered and loaded from the builder.</summary>
	public static void Play(Action build, string name = "Room")
	{
		Host.AddScene(name, () =>
		{
			var cam = Obj("Main Camera", 0, 0);
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0, 0, -10);
			cam.AddComponent<Camera>();
			Obj("EventSystem").AddComponent<EventSystem>();
			build();
		});
		Host.LoadScene(name);
		Host.Frame();
	}

	public static Vector2 ScreenAt(Vector3 world)
	{
		Camera c = Camera.main;
		Vector3 p = c.transform.position;
		return new Vector2(((world.x - p.x) / (c.orthographicSize * c.aspect) + 1) / 2 * Screen.width,
			((world.y - p.y) / c.orthographicSize + 1) / 2 * Screen.height);
	}

	/// <summary>A tap, then the short pause a player's finger takes before the next one.</summary>
	public static void Tap(Vector3 world)
	{
		Host.Press(ScreenAt(world));
		Host.Release();
		Host.Wait(0.2);
	}

	/// <summary>Press at one world point, move to the other in steps, release, and let the drop settle.</summary>
	public static void Drag(Vector3 from, Vector3 to, double settle = 1)
	{
		Vector2 a = ScreenAt(from), b = ScreenAt(to);
		Host.Press(a);
		for (int i = 1; i <= 4; i++) Host.Move(a + (b - a) * (i / 4f));
		Host.Release();
		Host.Wait(settle);
	}

	public static Vector3 At(float x, float y) => new Vector3(x, y, 0);
}
