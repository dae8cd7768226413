// Stand-in for Unity's engine (particles, curves, cameras, canvas, collider, animation, audio: nothing drawn or heard), written for this project.
using System.Linq;

namespace UnityEngine {
	public class ParticleSystem : Component {
		float _due;

		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10;
		/// <summary>
		/// Only ever grows here: particles never die, unlike Unity's, which expire after their
		/// lifetime.
		/// </summary>
		public int particleCount { get; private set; }

		public void Emit(int count) { particleCount += count; }

		void Update() {
			if (!enableEmission) return;
			_due += emissionRate * Time.deltaTime;
			int n = (int)_due;
			_due -= n;
			Emit(n);
		}
	}

	public struct Keyframe {
		public float time, value, inTangent, outTangent;

		public Keyframe(float time, float value, float inTangent = 0, float outTangent = 0) {
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	/// <summary>Hermite segments between the keys; clamped outside them.</summary>
	public class AnimationCurve {
		public Keyframe[] keys { get; set; }

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }

		public float Evaluate(float t) {
			if (keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++) {
				Keyframe a = keys[i - 1], b = keys[i];
				if (t > b.time) continue;
				float d = b.time - a.time, s = (t - a.time) / d, s2 = s * s, s3 = s2 * s;
				return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * d * a.outTangent
					+ (3 * s2 - 2 * s3) * b.value + (s3 - s2) * d * b.inTangent;
			}
			return keys[^1].value;
		}

		public static AnimationCurve Linear(float t0, float v0, float t1, float v1) {
			float m = (v1 - v0) / (t1 - t0);
			return new AnimationCurve(new Keyframe(t0, v0, m, m), new Keyframe(t1, v1, m, m));
		}

	}


	public class Camera : Behaviour {}

	public class Canvas : Behaviour {
		public Camera worldCamera { get; set; }
		public int sortingOrder { get; set; }
	}

	public class CircleCollider2D : Behaviour {
		public float radius { get; set; } = 0.5f;
	}

	/// <summary>Has no clips: a played animation runs until stopped.</summary>
	public class Animation : Behaviour {
		public bool playAutomatically { get; set; } = true;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Always succeeds here, while Unity returns false when there is no clip to play.
		/// </summary>
		public bool Play() => isPlaying = true;
		public bool Play(string animation) => Play();
		public void Stop() { isPlaying = false; }
	}

	public class AudioClip : Object {
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = lengthSamples / (float)frequency };
	}

	/// <summary>
	/// Plays no sound here. isPlaying only counts down clip lengths at the pitch's speed, and
	/// volume changes nothing.
	/// </summary>
	public class AudioSource : Behaviour {
		float _main, _shot;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public bool isPlaying => _main > 0 || _shot > 0;

		public void Play() { _main = clip ? clip.length : 0; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { _shot = Mathf.Max(_shot, clip.length); }
		public void Stop() { _main = _shot = 0; }

		void OnDisable() { Stop(); }

		void Update() {
			float d = Time.deltaTime * Mathf.Abs(pitch);
			_shot -= d;
			if (_main > 0 && (_main -= d) <= 0) _main = 0;
		}
	}

	public class AudioListener : Behaviour {
		static float _volume = 1;

		static AudioListener() { Host.Resetting += () => _volume = 1; }

		public static float volume { get => _volume; set => _volume = value; }
	}
}
