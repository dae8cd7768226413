// Stand-in for the DOTween tween library (not rebuilt), written for this project: tweens run on the host's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public enum Ease { Linear, InQuad, OutQuad, InOutQuad, OutBack, InBack, OutCubic, InOutSine, OutBounce, OutElastic }

	public abstract class Tween {
		internal static readonly List<Tween> all = new List<Tween>();

		static Tween() {
			Host.Tick += dt => { foreach (var t in all.ToArray()) if (t._active) t.Step(dt); };
			Host.Resetting += () => { foreach (var t in all.ToArray()) t.Kill(); };
		}

		internal object target;
		internal float delay;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onStart, onUpdate, onComplete;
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
			onUpdate?.Invoke();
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

		public bool IsActive() => _active;
		public bool IsPlaying() => _active;

		float Evaluate(float t) {
			if (t <= 0 || t >= 1) return t;
			const float c1 = 1.70158f, c3 = c1 + 1, d = 2.75f, n = 7.5625f;
			float u = t - 1;
			switch (ease) {
				case Ease.InQuad: return t * t;
				case Ease.OutQuad: return t * (2 - t);
				case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * u * u;
				case Ease.OutBack: return 1 + c3 * u * u * u + c1 * u * u;
				case Ease.InBack: return c3 * t * t * t - c1 * t * t;
				case Ease.OutCubic: return 1 + u * u * u;
				case Ease.InOutSine: return (1 - MathF.Cos(MathF.PI * t)) / 2;
				case Ease.OutBounce:
					if (t < 1 / d) return n * t * t;
					if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
					if (t < 2.5f / d) return n * (t -= 2.25f / d) * t + 0.9375f;
					return n * (t -= 2.625f / d) * t + 0.984375f;
				case Ease.OutElastic: return MathF.Pow(2, -10 * t) * MathF.Sin((10 * t - 0.75f) * MathF.PI * 2 / 3) + 1;
				default: return t;
			}
		}
	}

	public class Tweener : Tween {}

	public static class TweenSettingsExtensions {
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class DOTween {
		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) {
			float from = 0;
			return Tween.Add(setter.Target, duration, () => from = getter(), f => setter(from + (endValue - from) * f));
		}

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
		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
			Vector(t, duration, () => t.localPosition, v => t.localPosition = v, _ => endValue);
		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
			Vector(t, duration, () => t.position, v => t.position = v, _ => endValue);
		public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration) =>
			Vector(t, duration, () => t.localEulerAngles, v => t.localEulerAngles = v,
				a => a + new Vector3(Mathf.DeltaAngle(a.x, endValue.x), Mathf.DeltaAngle(a.y, endValue.y), Mathf.DeltaAngle(a.z, endValue.z)));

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
