// Stand-in for DOTween: tweens run over scaled time from the value at their start (after SetDelay)
// to the end value with their ease (Linear, OutBack, default OutQuad), then OnComplete. They are
// driven, like the real ones, by a hidden DontDestroyOnLoad behaviour's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	/// <summary>
	/// Only three eases exist here, against the many DOTween offers, such as InOutSine.
	/// </summary>
	public enum Ease { Linear, OutQuad, OutBack }

	/// <summary>
	/// DOTween lets a caller kill, play or restart a tween; here a tween can only be paused,
	/// through DOPause, and nothing resumes it.
	/// </summary>
	public class Tween
	{
		internal Component target;
		internal float duration, delay, elapsed;
		internal int loops = 1, loopsDone;
		internal Ease ease = Ease.OutQuad;
		internal bool paused, killed;
		internal Func<Action<float>> begin;
		Action<float> apply;
		TweenCallback onComplete;

		public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
		public Tween SetEase(Ease e) { ease = e; return this; }
		public Tween SetDelay(float seconds) { delay = seconds; return this; }
		public Tween SetLoops(int count) { loops = count; return this; }

		float Eased(float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.OutBack: const float s = 1.70158f; t -= 1; return t * t * ((s + 1) * t + s) + 1;
				default: return -t * (t - 2);
			}
		}

		internal void Update(float dt)
		{
			if (paused) return;
			elapsed += dt;
			if (elapsed < delay) return;
			if (apply == null) apply = begin();
			float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
			apply(Eased(t));
			if (t < 1) return;
			if (loops == -1 || ++loopsDone < loops) { elapsed = delay; return; }
			killed = true;
			onComplete?.Invoke();
		}
	}

	/// <summary>The hidden behaviour whose Update steps every tween.</summary>
	public class DOTweenComponent : MonoBehaviour
	{
		static DOTweenComponent instance;
		static readonly List<Tween> tweens = new List<Tween>();

		internal static Tween Add(Component target, float duration, Func<Action<float>> begin)
		{
			if (!instance)
			{
				tweens.Clear();
				var go = new GameObject("[DOTween]");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<DOTweenComponent>();
			}
			var tween = new Tween { target = target, duration = duration, begin = begin };
			tweens.Add(tween);
			return tween;
		}

		internal static int Pause(Component target)
		{
			int count = 0;
			foreach (Tween t in tweens)
				if (t.target == target && !t.killed) { t.paused = true; count++; }
			return count;
		}

		void Update()
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.target) t.killed = true;
				if (!t.killed) t.Update(Time.deltaTime);
			}
			tweens.RemoveAll(t => t.killed);
		}
	}

	public static class ShortcutExtensions
	{
		static Tween Vector(Transform t, float d, Func<Vector3> get, Action<Vector3> set, Vector3 end) =>
			DOTweenComponent.Add(t, d, () => { Vector3 from = get(); return k => set(Vector3.LerpUnclamped(from, end, k)); });
		static Tween Axis(Transform t, float d, Func<Vector3> get, Action<Vector3> set, int axis, float end) =>
			DOTweenComponent.Add(t, d, () =>
			{
				Vector3 from = get();
				float start = axis == 0 ? from.x : axis == 1 ? from.y : from.z;
				return k =>
				{
					Vector3 v = get();
					float value = start + (end - start) * k;
					if (axis == 0) v.x = value; else if (axis == 1) v.y = value; else v.z = value;
					set(v);
				};
			});
		static Tween Turn(Transform t, float d, Func<Quaternion> get, Action<Quaternion> set, Vector3 end) =>
			DOTweenComponent.Add(t, d, () => { Quaternion from = get(), to = Quaternion.Euler(end); return k => set(Quaternion.SlerpUnclamped(from, to, k)); });

		public static Tween DOMove(this Transform t, Vector3 end, float d) => Vector(t, d, () => t.position, v => t.position = v, end);
		public static Tween DOMoveX(this Transform t, float end, float d) => Axis(t, d, () => t.position, v => t.position = v, 0, end);
		public static Tween DOMoveY(this Transform t, float end, float d) => Axis(t, d, () => t.position, v => t.position = v, 1, end);
		public static Tween DOLocalMove(this Transform t, Vector3 end, float d) => Vector(t, d, () => t.localPosition, v => t.localPosition = v, end);
		public static Tween DOLocalMoveX(this Transform t, float end, float d) => Axis(t, d, () => t.localPosition, v => t.localPosition = v, 0, end);
		public static Tween DOLocalMoveY(this Transform t, float end, float d) => Axis(t, d, () => t.localPosition, v => t.localPosition = v, 1, end);
		public static Tween DOScale(this Transform t, Vector3 end, float d) => Vector(t, d, () => t.localScale, v => t.localScale = v, end);
		public static Tween DOScale(this Transform t, float end, float d) => t.DOScale(new Vector3(end, end, end), d);
		public static Tween DORotate(this Transform t, Vector3 end, float d) => Turn(t, d, () => t.rotation, q => t.rotation = q, end);
		public static Tween DOLocalRotate(this Transform t, Vector3 end, float d) => Turn(t, d, () => t.localRotation, q => t.localRotation = q, end);
		public static int DOPause(this Component target) => DOTweenComponent.Pause(target);
	}
}
