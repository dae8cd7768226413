// Stand-in for the DOTween tween library (not rebuilt), written for this project: tweens run on the host's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
	public delegate void TweenCallback();

	/// <summary>
	/// Only these four eases exist here, while DOTween offers many more.
	/// </summary>
	public enum Ease { InQuad, OutQuad, OutBack, InBack }

	/// <summary>
	/// These tweens have no loops, pausing, rewinding or sequences, all of which DOTween has. They
	/// step only on the host's Tick, and every one is killed when the host resets.
	/// </summary>
	public abstract class Tween {
		internal static readonly List<Tween> all = new List<Tween>();

		static Tween() {
			Host.Tick += dt => { foreach (var t in all.ToArray()) if (t._active) t.Step(dt); };
			Host.Resetting += () => { foreach (var t in all.ToArray()) t.Kill(); };
		}

		internal object target;
		internal float delay;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onStart, onComplete;
		float _duration, _elapsed;
		Action _begin;
		Action<float> _apply;
		bool _started, _active = true;

		internal static Tweener Add(object target, float duration, Action begin, Action<float> apply) {
			var t = new Tweener { target = target, _duration = duration, _begin = begin, _apply = apply };
			all.Add(t);
			return t;
		}

		void Step(float dt) {
			if (target is UnityEngine.Object o && !o) { Kill(); return; }
			if ((_elapsed += dt) < delay) return;
			if (!_started) {
				_started = true;
				_begin();
				onStart?.Invoke();
			}
			float f = _duration > 0 ? Mathf.Min(1, (_elapsed - delay) / _duration) : 1;
			_apply(Evaluate(f));
			if (f < 1) return;
			Kill();
			onComplete?.Invoke();
		}

		public void Kill(bool complete = false) {
			if (!_active) return;
			if (complete) Step(float.PositiveInfinity);
			_active = false;
			all.Remove(this);
		}


		float Evaluate(float t) {
			if (t <= 0 || t >= 1) return t;
			const float c1 = 1.70158f, c3 = c1 + 1;
			float u = t - 1;
			switch (ease) {
				case Ease.InQuad: return t * t;
				case Ease.OutQuad: return t * (2 - t);
				case Ease.OutBack: return 1 + c3 * u * u * u + c1 * u * u;
				case Ease.InBack: return c3 * t * t * t - c1 * t * t;
				default: return t;
			}
		}
	}

	public class Tweener : Tween {}

	public static class TweenSettingsExtensions {
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class DOTween {
		public static int Kill(object target, bool complete = false) {
			var l = Tween.all.FindAll(t => Equals(t.target, target));
			foreach (var t in l) t.Kill(complete);
			return l.Count;
		}
	}

	public static class ShortcutExtensions {
		static Tweener Vector(Transform t, float d, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end) {
			Vector3 from = default, to = default;
			return Tween.Add(t, d, () => to = end(from = get()), f => set(from + (to - from) * f));
		}

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
			Vector(t, duration, () => t.localScale, v => t.localScale = v, _ => endValue);
		public static Tweener DOScale(this Transform t, float endValue, float duration) =>
			t.DOScale(new Vector3(endValue, endValue, endValue), duration);

		public static Tweener DOBlendableMoveBy(this Transform t, Vector3 byValue, float duration) {
			Vector3 done = default;
			return Tween.Add(t, duration, () => done = default, f => {
				t.position += byValue * f - done;
				done = byValue * f;
			});
		}

		/// <summary>Decaying swings toward punch and back (past the start by elasticity), ending at the start.</summary>
		public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) {
			Vector3 from = default;
			return Tween.Add(t, duration, () => from = t.localScale, f => {
				float w = MathF.Sin(MathF.PI * vibrato * f) * (1 - f);
				t.localScale = from + punch * (w < 0 ? w * elasticity : w);
			});
		}
	}
}
