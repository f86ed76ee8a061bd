// Stand-in for Unity's built-in components and assets: renderers, sprites, textures, animator,
// audio, particles, camera, 2D colliders and physics queries, GUI. Plain, but they keep what the
// scripts set and compute what the scripts read (bounds, overlaps, screen to world).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { public int width, height; }
	public enum TextureFormat { RGBA32, DXT1 }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public Vector2 pivot;
		/// <summary>Pivot is normalised (0..1) and the sprite has 100 pixels per unit.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
			new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture ? texture.name : "" };
		internal Vector3 size => new Vector3(rect.width / 100f, rect.height / 100f, 0);
		internal Vector3 centre => Vector3.Scale(new Vector3(0.5f - pivot.x, 0.5f - pivot.y), size);
	}

	public class Material : Object { public Color color = Color.white; internal Renderer ownedBy; }
	public class AnimationClip : Object { }
	public class AudioClip : Object { }
	public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips = new AnimationClip[0]; }

	public class Renderer : Component
	{
		public int sortingOrder;
		public string sortingLayerName = "Default";
		Material sharedMaterial;
		/// <summary>As in Unity, the first read gives this renderer its own copy, so a clone's colour is its own.</summary>
		public Material material
		{
			get
			{
				if (!sharedMaterial || sharedMaterial.ownedBy != this)
					sharedMaterial = new Material { color = sharedMaterial ? sharedMaterial.color : Color.white, ownedBy = this };
				return sharedMaterial;
			}
			set => sharedMaterial = value;
		}
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public enum SpriteDrawMode { Simple, Sliced, Tiled }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public SpriteDrawMode drawMode;
		Vector2 slicedSize;
		bool sizeSet;
		public Vector2 size
		{
			get => sizeSet ? slicedSize : sprite ? (Vector2)sprite.size : new Vector2(0, 0);
			set { slicedSize = value; sizeSet = true; }
		}
		public override Bounds bounds
		{
			get
			{
				if (!sprite) return base.bounds;
				Vector3 local = drawMode == SpriteDrawMode.Simple ? sprite.size : (Vector3)size;
				Vector3 centre = drawMode == SpriteDrawMode.Simple ? sprite.centre : Vector3.zero;
				return Host.Box(transform, centre, local);
			}
		}
	}

	public class GradientColorKey { public GradientColorKey(Color col, float time) { } }
	public class GradientAlphaKey { public GradientAlphaKey(float alpha, float time) { } }
	public class Gradient { public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { } }

	public class LineRenderer : Renderer
	{
		public Gradient colorGradient;
		public float startWidth, endWidth;
		Vector3[] points = new Vector3[2];
		public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
		public void SetPosition(int index, Vector3 position) => points[index] = position;
		public Vector3 GetPosition(int index) => points[index];
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetVertexCount(int count) => positionCount = count;
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		/// <summary>Stand-in only: the state last played, for the host to read.</summary>
		public string stateName;
		/// <summary>
		/// Only records the name: no clip runs here, so animation events and timed transitions that
		/// Unity would fire never happen.
		/// </summary>
		public void Play(string state) => stateName = state;
		public void Rebind() => stateName = null;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		/// <summary>Stand-in only: the last clip played once, for the host to read.</summary>
		public AudioClip lastOneShot;
		/// <summary>
		/// Nothing ends playback here, so isPlaying stays true until Stop, while in Unity it turns
		/// false when a non-looping clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		float? fixedAspect;
		public float aspect { get => fixedAspect ?? (float)Screen.width / Screen.height; set => fixedAspect = value; }

		public static Camera main => Host.objects.Find(g => g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>())?.GetComponent<Camera>();

		/// <summary>
		/// Works as for an unrotated orthographic camera whatever the camera is, unlike Unity with
		/// a perspective camera: at size 5 and 1920 by 1080, pixel (1920, 540) maps to camera x +
		/// 8.89 at camera y.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect,
				c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		/// <summary>Empty while the collider is disabled or its object inactive, as in Unity.</summary>
		public Bounds bounds => enabled && gameObject.activeInHierarchy ? Shape() : new Bounds(Vector3.zero, Vector3.zero);

		/// <summary>Polygon and edge colliders take the box of the object's sprite.</summary>
		internal virtual Bounds Shape()
		{
			SpriteRenderer r = GetComponent<SpriteRenderer>();
			return r && r.sprite ? r.bounds : Host.Box(transform, Vector3.zero, Vector3.one);
		}
	}
	public class PolygonCollider2D : Collider2D { }
	public class EdgeCollider2D : Collider2D { }
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1), offset;
		internal override void Added()
		{
			SpriteRenderer r = GetComponent<SpriteRenderer>();
			if (r && r.sprite) { size = r.sprite.size; offset = r.sprite.centre; }
		}
		internal override Bounds Shape() => Host.Box(transform, offset, size);
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Bounds Shape()
		{
			Vector3 s = transform.lossyScale;
			float d = 2 * radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			return new Bounds(transform.position, new Vector3(d, d, 0));
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public float distance;
		public Transform transform => collider.transform;
	}

	public static class Physics2D
	{
		/// <summary>Every layer but Ignore Raycast (2).</summary>
		internal const int DefaultMask = ~(1 << 2);

		/// <summary>
		/// Tests each collider's axis-aligned bounds, not its shape as Unity does, so a circle
		/// counts as its square; point (0, 0) and a box spanning x 1 to 2, y -1 to 1 give dx 1, dy
		/// 0, a hit for radius 1 or more. RaycastAll below uses the same boxes.
		/// </summary>
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultMask)
		{
			var found = new List<Collider2D>();
			foreach (Collider2D c in Host.Colliders(layerMask))
			{
				Bounds b = c.bounds;
				float dx = Math.Max(b.min.x - point.x, Math.Max(0, point.x - b.max.x));
				float dy = Math.Max(b.min.y - point.y, Math.Max(0, point.y - b.max.y));
				if (dx * dx + dy * dy <= radius * radius) found.Add(c);
			}
			return found.ToArray();
		}

		/// <summary>Hits every collider box on the ray, nearest first; one the ray starts in is hit at 0.</summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultMask)
		{
			var hits = new List<RaycastHit2D>();
			float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
			float[] o = { origin.x, origin.y }, d = { direction.x / len, direction.y / len };
			foreach (Collider2D c in Host.Colliders(layerMask))
			{
				Bounds b = c.bounds;
				float[] min = { b.min.x, b.min.y }, max = { b.max.x, b.max.y };
				float near = 0, far = distance;
				for (int i = 0; i < 2 && near <= far; i++)
				{
					if (Math.Abs(d[i]) < 1e-9f)
					{
						if (o[i] < min[i] || o[i] > max[i]) far = -1;
						continue;
					}
					float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far) hits.Add(new RaycastHit2D { collider = c, distance = near });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}

	public enum EventType { Layout, Repaint }
	/// <summary>The GUI event OnGUI handles: each frame the host sends a layout event, then a repaint.</summary>
	public class Event
	{
		public static readonly Event current = new Event();
		public EventType type;
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
