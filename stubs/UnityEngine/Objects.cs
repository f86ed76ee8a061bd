// Stand-in for Unity's object model: Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour, the inspector attributes and the yield instructions. The lifecycle itself
// (messages, frames, destroys) is driven by Host.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		[NonSerialized] internal int id = ++nextId;
		[NonSerialized] internal bool destroyed;
		string objectName = "";
		public virtual string name { get => objectName; set => objectName = value; }
		public int GetInstanceID() => id;

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
		public override int GetHashCode() => id;
		public override string ToString() => name;

		public static T Instantiate<T>(T original) where T : Object => Host.Instantiate(original, null, null, Quaternion.identity);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => Host.Instantiate(original, parent, null, Quaternion.identity);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Host.Instantiate(original, null, position, rotation);
		public static void Destroy(Object obj) => Host.Destroy(obj, false);
		public static void DestroyImmediate(Object obj) => Host.Destroy(obj, true);
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}

		/// <summary>
		/// Only components are collected, so asking for GameObject finds nothing in this stub;
		/// Unity also returns GameObjects and other object types.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var found = new List<T>();
			foreach (GameObject go in Host.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T t) found.Add(t);
			return found.ToArray();
		}
	}

	public class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool active = true, keepOnLoad;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			components.Add(new Transform { owner = this });
			Host.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// An undefined tag simply compares unequal here; Unity reports an error for a tag that is
		/// not defined.
		/// </summary>
		public bool CompareTag(string t) => tag == t;

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Host.Refresh(this);
		}

		public Component AddComponent(Type type) => Host.AddComponent(this, type);
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default;
		}
		public T[] GetComponents<T>() => GetComponentsInChildren<T>(true, false);
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive, true);

		T[] GetComponentsInChildren<T>(bool includeInactive, bool children)
		{
			var found = new List<T>();
			void Walk(GameObject go)
			{
				// The object called on is always searched; only inactive children are left out.
				if (!includeInactive && go != this && !go.activeInHierarchy) return;
				foreach (Component c in go.components)
					if (c is T t) found.Add(t);
				if (children)
					foreach (Transform child in go.transform.children)
						Walk(child.gameObject);
			}
			Walk(this);
			return found.ToArray();
		}

		/// <summary>
		/// Only an exact whole name matches in this stub; Unity also accepts a path such as "a/b"
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Host.objects.Find(g => g.name == name && g.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;
		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public string tag { get => owner.tag; set => owner.tag = value; }
		public override string name { get => owner.name; set => owner.name = value; }
		public bool CompareTag(string t) => owner.CompareTag(t);
		public T GetComponent<T>() => owner.GetComponent<T>();
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
		internal virtual void Added() { }
	}

	public class Transform : Component
	{
		Vector3 localPos, localScl = Vector3.one;
		Quaternion localRot = Quaternion.identity;
		Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Quaternion localRotation { get => localRot; set => localRot = value; }
		public Vector3 localScale { get => localScl; set => localScl = value; }
		public Transform parent { get => parentTransform; set => SetParent(value); }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform root => parentTransform == null ? this : parentTransform.root;
		/// <summary>
		/// Only direct children are searched by exact name; Unity's Transform.Find also follows a
		/// path such as "a/b".
		/// </summary>
		public Transform Find(string n) => children.Find(c => c.name == n);

		public Vector3 position
		{
			get => parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
			set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
			set => localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}
		public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

		internal Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Divide(v.x, s.x), Divide(v.y, s.y), Divide(v.z, s.z));
		}
		static float Divide(float a, float b) => b == 0 ? 0 : a / b;

		/// <summary>Keeps the world position, rotation and scale, as Unity does.</summary>
		public void SetParent(Transform newParent)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			position = pos;
			rotation = rot;
			Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
			localScl = new Vector3(Divide(scale.x, ps.x), Divide(scale.y, ps.y), Divide(scale.z, ps.z));
			Host.Refresh(gameObject);
		}

		internal void AttachLocal(Transform newParent)
		{
			parentTransform = newParent;
			newParent.children.Add(this);
		}

		public void Rotate(float x, float y, float z) => localRot = localRot * Quaternion.Euler(x, y, z);
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			set { isEnabled = value; if (this is MonoBehaviour m) Host.RefreshBehaviour(m); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, enabledCalled, started;
		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
		public void Invoke(string methodName, float time) => Host.Invoke(this, methodName, time);
		public void CancelInvoke(string methodName) => Host.CancelInvoke(this, methodName);
		public static void print(object message) => Debug.Log(message);
	}

	public class Coroutine { }
	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public class WaitForSecondsRealtime : YieldInstruction { internal float seconds; public WaitForSecondsRealtime(float time) { seconds = time; } }
	public class AsyncOperation : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public Type[] types; public RequireComponent(params Type[] types) { this.types = types; } }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
	public class HideInInspector : Attribute { }
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
