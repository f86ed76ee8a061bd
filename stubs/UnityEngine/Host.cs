// Stand-in only: the part of the Unity player that hosts the scripts. It registers scenes built by a
// builder, loads them, steps frames (input, Start, triggers, OnMouse*, Update, Invokes and
// coroutines, OnGUI, then destroys and scene loads), feeds the pointer and keys, clicks UI
// buttons, and keeps what a screen would show (URLs opened, Quit, the objects).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		/// <summary>Every object, in order of creation, for the host to show.</summary>
		public static IReadOnlyList<GameObject> Objects => objects;
		public static readonly List<string> OpenedUrls = new List<string>();
		/// <summary>Exceptions the scripts threw; like Unity, the frame goes on after each.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static bool QuitCalled;
		static int FrameCount;
		static double TimeSinceStart;

		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<(int, int), (Collider2D, Collider2D)> touching = new Dictionary<(int, int), (Collider2D, Collider2D)>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static bool building;
		static int? pendingLoad;
		static double realTime;
		static GameObject mouseTarget;
		internal static Scene ActiveScene;

		class Routine
		{
			public MonoBehaviour owner;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public double resumeAt;
			public int frame;
		}

		// ---- scenes ----
		public static void AddScene(string name, Action builder) => scenes.Add((name, builder));
		internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
		internal static AsyncOperation RequestLoad(int index)
		{
			pendingLoad = index;
			return new AsyncOperation();
		}

		/// <summary>Loads a scene at once: the objects of the scene left go, the builder runs, then Awake/OnEnable.</summary>
		public static void LoadScene(int index)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			ActiveScene = new Scene { name = scenes[index].name, buildIndex = index };
			building = true;
			try { scenes[index].build(); }
			finally { building = false; }
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) Refresh(go);
		}
		public static void LoadScene(string name) => LoadScene(SceneIndex(name));

		// ---- input and time ----
		public static void Press(Vector2 screenPoint)
		{
			Input.mousePosition = screenPoint;
			Input.down = Input.held = true;
			Input.phase = TouchPhase.Began;
			if (EventSystem.current) EventSystem.current.currentSelectedGameObject = null;
			Frame();
			Input.down = false;
			Input.phase = TouchPhase.Stationary;
		}
		public static void Move(Vector2 screenPoint)
		{
			Input.mousePosition = screenPoint;
			Input.phase = TouchPhase.Moved;
			Frame();
			Input.phase = TouchPhase.Stationary;
		}
		public static void Release()
		{
			Input.held = false;
			Input.up = true;
			Input.phase = TouchPhase.Ended;
			Frame();
			Input.up = false;
		}
		public static void Key(KeyCode key)
		{
			Input.keys.Add(key);
			Frame();
			Input.keys.Clear();
		}

		/// <summary>A UI click: selects the button and runs its listeners when it is active and interactable.</summary>
		public static void Click(Button button)
		{
			if (button.gameObject.activeInHierarchy && button.enabled && button.interactable)
			{
				if (EventSystem.current) EventSystem.current.currentSelectedGameObject = button.gameObject;
				try { button.onClick.Invoke(); }
				catch (Exception ex) { Fail(ex); }
			}
			Frame();
		}

		public static void Wait(double seconds)
		{
			double end = realTime + seconds - 1e-6;
			while (realTime < end) Frame();
		}

		public static void Frame(float seconds = 1f / 60)
		{
			FrameCount++;
			realTime += seconds;
			Time.deltaTime = seconds * Time.timeScale;
			TimeSinceStart += Time.deltaTime;

			foreach (MonoBehaviour b in Behaviours())
				if (b.enabledCalled && !b.started && !b.destroyed)
				{
					b.started = true;
					Send(b, "Start");
				}
			Triggers();
			MouseMessages();
			foreach (MonoBehaviour b in Behaviours())
				if (b.enabledCalled && b.started && !b.destroyed) Send(b, "Update");
			foreach (var inv in invokes.Where(i => TimeSinceStart >= i.at - 1e-6).ToList())
			{
				invokes.Remove(inv);
				if (inv.owner) Send(inv.owner, inv.method);
			}
			foreach (Routine r in routines.ToArray()) Tick(r);
			// OnGUI runs only for Layout and Repaint here; Unity also calls it once for each input
			// event, such as a mouse or key event.
			foreach (EventType type in new[] { EventType.Layout, EventType.Repaint })
			{
				Event.current.type = type;
				foreach (MonoBehaviour b in Behaviours())
					if (b.enabledCalled && b.started && !b.destroyed) Send(b, "OnGUI");
			}

			foreach (Object o in toDestroy.ToArray()) Destroy(o, true);
			toDestroy.Clear();
			if (pendingLoad is int index)
			{
				pendingLoad = null;
				LoadScene(index);
			}
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear();
			scenes.Clear(); routines.Clear(); invokes.Clear(); toDestroy.Clear(); touching.Clear();
			OpenedUrls.Clear(); Errors.Clear();
			Advertisements.Advertisement.Reset();
			QuitCalled = false;
			pendingLoad = null;
			mouseTarget = null;
			realTime = TimeSinceStart = 0;
			FrameCount = 0;
			Time.timeScale = 1;
			Input.down = Input.held = Input.up = false;
			Input.keys.Clear();
			EventSystem.current = null;
			ActiveScene = default;
			Random.rng = new System.Random(1);
			GUI.color = Color.white;
		}

		// ---- lifecycle ----
		static List<MonoBehaviour> Behaviours() =>
			objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

		internal static IEnumerable<Collider2D> Colliders(int layerMask) =>
			objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
				.SelectMany(g => g.components).OfType<Collider2D>().Where(c => c.enabled && !c.destroyed).ToList();

		/// <summary>Brings every behaviour below root in line with its object's active state: Awake, OnEnable, OnDisable.</summary>
		internal static void Refresh(GameObject root)
		{
			if (building || root.destroyed) return;
			foreach (Component c in root.components.ToArray())
				if (c is MonoBehaviour m) RefreshBehaviour(m);
			foreach (Transform child in root.transform.children.ToArray()) Refresh(child.gameObject);
		}

		internal static void RefreshBehaviour(MonoBehaviour b)
		{
			if (building || b.destroyed) return;
			bool active = b.gameObject.activeInHierarchy;
			if (active && !b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			bool shouldRun = b.enabled && b.gameObject.activeInHierarchy && !b.destroyed;
			if (shouldRun && !b.enabledCalled)
			{
				b.enabledCalled = true;
				Send(b, "OnEnable");
			}
			else if (!shouldRun) Disable(b);
			if (!b.gameObject.activeInHierarchy) routines.RemoveAll(r => r.owner == (object)b);
		}

		static void Disable(MonoBehaviour b)
		{
			if (!b.enabledCalled) return;
			b.enabledCalled = false;
			Send(b, "OnDisable");
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in req.types)
					if (!go.components.Any(t.IsInstanceOfType)) AddComponent(go, t);
			var c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			c.Added();
			// As deserialisation does, a script's serialised arrays and lists start empty, never null.
			for (Type t = type; t != typeof(MonoBehaviour) && c is MonoBehaviour; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic && f.GetValue(c) == null)
						if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
						else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
			if (c is MonoBehaviour m) RefreshBehaviour(m);
			return c;
		}

		internal static void Destroy(Object obj, bool now)
		{
			if (!obj) return;
			if (!now) { toDestroy.Add(obj); return; }
			// Destroying a Transform falls to the last branch and only flags it destroyed in this
			// stub; Unity refuses to destroy a Transform and logs an error instead.
			if (obj is GameObject go) DestroyNow(go);
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour m) Disable(m);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		/// <summary>
		/// Destroyed behaviours get OnDisable but never OnDestroy in this stub, unlike Unity, which
		/// sends OnDestroy to each behaviour of a destroyed object that was once active.
		/// </summary>
		static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go.components)
			{
				if (c is MonoBehaviour m) Disable(m);
				c.destroyed = true;
			}
			go.destroyed = true;
			go.transform.parent?.children.Remove(go.transform);
			objects.Remove(go);
			routines.RemoveAll(r => r.owner.gameObject == (object)go);
		}

		// ---- messages ----
		static MethodInfo Message(Type type, string name)
		{
			if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name);
			return messages[(type, name)] = found;
		}

		static void Send(MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo m = Message(b.GetType(), name);
			if (m == null) return;
			try
			{
				object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (result is IEnumerator e) StartCoroutine(b, e);
			}
			catch (TargetInvocationException ex) { Fail(ex.InnerException); }
		}

		static void Fail(Exception ex)
		{
			Errors.Add(ex);
			Console.Error.WriteLine(ex);
		}

		static void SendToObject(GameObject go, string name, object arg = null)
		{
			if (!go) return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
				if (!b.destroyed) Send(b, name, arg);
		}

		// ---- coroutines and Invoke ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var r = new Routine { owner = owner };
			r.stack.Push(routine);
			routines.Add(r);
			Step(r);
			return new Coroutine();
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, TimeSinceStart + time));
		internal static void CancelInvoke(MonoBehaviour owner, string method) => invokes.RemoveAll(i => i.owner == owner && i.method == method);

		static void Step(Routine r)
		{
			while (r.stack.Count > 0)
			{
				IEnumerator e = r.stack.Peek();
				bool moved;
				try { moved = e.MoveNext(); }
				catch (Exception ex) { Fail(ex); break; }
				if (!moved) { r.stack.Pop(); continue; }
				object current = e.Current;
				if (current is IEnumerator nested) { r.stack.Push(nested); continue; }
				r.wait = current;
				r.frame = FrameCount;
				if (current is WaitForSeconds w) r.resumeAt = TimeSinceStart + w.seconds;
				if (current is WaitForSecondsRealtime rt) r.resumeAt = realTime + rt.seconds;
				return;
			}
			routines.Remove(r);
		}

		static void Tick(Routine r)
		{
			if (!r.owner || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); return; }
			if (r.frame == FrameCount) return;
			// Yielding a Coroutine, an AsyncOperation or any other object not matched here resumes
			// on the next frame; Unity waits for a yielded Coroutine or AsyncOperation to finish
			// first.
			bool ready = r.wait switch
			{
				WaitForSeconds _ => TimeSinceStart >= r.resumeAt - 1e-6,
				WaitForSecondsRealtime _ => realTime >= r.resumeAt - 1e-6,
				Networking.UnityWebRequestAsyncOperation op => op.isDone,
				_ => true
			};
			if (ready) Step(r);
		}

		// ---- physics and pointer messages ----
		internal static Bounds Box(Transform t, Vector3 localCentre, Vector3 localSize)
		{
			Vector3 s = t.lossyScale;
			Vector3 size = Vector3.Scale(localSize, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0));
			return new Bounds(t.position + t.rotation * Vector3.Scale(localCentre, s), size);
		}

		static bool Overlap(Bounds a, Bounds b) =>
			a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;

		/// <summary>
		/// Trigger messages go to any overlapping pair where one collider is a trigger, judged by
		/// axis-aligned boxes; Unity also needs a Rigidbody2D on one side and tests the real
		/// shapes.
		/// </summary>
		static void Triggers()
		{
			var all = Colliders(~0).ToList();
			var now = new Dictionary<(int, int), (Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !Overlap(a.bounds, b.bounds)) continue;
					now[(a.id, b.id)] = (a, b);
				}
			foreach (var pair in now)
			{
				string message = touching.ContainsKey(pair.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				SendToObject(pair.Value.Item1.gameObject, message, pair.Value.Item2);
				SendToObject(pair.Value.Item2.gameObject, message, pair.Value.Item1);
			}
			foreach (var pair in touching)
				if (!now.ContainsKey(pair.Key))
				{
					SendToObject(pair.Value.Item1.gameObject, "OnTriggerExit2D", pair.Value.Item2);
					SendToObject(pair.Value.Item2.gameObject, "OnTriggerExit2D", pair.Value.Item1);
				}
			touching.Clear();
			foreach (var pair in now) touching[pair.Key] = pair.Value;
		}

		/// <summary>
		/// Only OnMouseDown, OnMouseDrag and OnMouseUp are sent in this stub; Unity also sends
		/// OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseUpAsButton.
		/// </summary>
		static void MouseMessages()
		{
			if (Input.down)
			{
				Camera cam = Camera.main;
				if (!cam) return;
				Vector3 p = cam.ScreenToWorldPoint(Input.mousePosition);
				mouseTarget = Colliders(Physics2D.DefaultMask).Where(c => c.bounds.Contains(new Vector3(p.x, p.y, c.bounds.center.z)))
					.OrderBy(c => c.transform.position.z).FirstOrDefault()?.gameObject;
				SendToObject(mouseTarget, "OnMouseDown");
			}
			else if (Input.held) SendToObject(mouseTarget, "OnMouseDrag");
			else if (Input.up)
			{
				SendToObject(mouseTarget, "OnMouseUp");
				mouseTarget = null;
			}
		}

		// ---- Instantiate ----
		internal static T Instantiate<T>(T original, Transform parent, Vector3? position, Quaternion rotation) where T : Object
		{
			GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			Transform t = copy.transform;
			if (parent != null) t.AttachLocal(parent);
			else if (position is Vector3 p) { t.localPosition = p; t.localRotation = rotation; }
			else { t.localPosition = source.transform.position; t.localRotation = source.transform.rotation; }
			Refresh(copy);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform))
				{
					var cc = (Component)Activator.CreateInstance(c.GetType(), true);
					cc.owner = copy;
					copy.components.Add(cc);
					map[c] = cc;
				}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, map).transform.AttachLocal(copy.transform);
			return copy;
		}

		/// <summary>Copies what Unity serialises: the engine's own state (not a behaviour's lifecycle flags), and public script fields.</summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engine = t.Assembly == typeof(Object).Assembly || t.Namespace == "Anima2D";
					// Public script fields are copied even when marked NonSerialized, and private
					// ones never are; Unity skips NonSerialized fields and also copies private
					// fields marked SerializeField.
					if (t == typeof(MonoBehaviour) || !(engine || f.IsPublic)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array a)
			{
				var copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}
}
