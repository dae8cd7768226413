/*
 * Drives gameplay effect scripts on the stub engine's Host clock and checks what they leave
 * behind: pickup sounds and the distant-pickup power-up, the power-up ray with camera shake,
 * sprite masking, a looping animated mask, fill layout, a tint, HUD sorting and volume. Objects
 * mostly come from the Add helper, which parents a new GameObject before adding the component.
 * Time then moves with Host.Step or Host.Run, and the times in the tests add up across consecutive
 * calls.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EffectsTests : EngineTest
{
	/// <summary>
	/// The object is parented before T is added, so the component starts with its place in the
	/// hierarchy already set; a null parent leaves it at the root.
	/// </summary>
	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The highlight starts inactive and is handed back so a test can see the PickupAnimation
	/// switch it on.
	/// </summary>
	static Pickup MakePickup(out GameObject highlight)
	{
		var p = Add<CircleCollider2D>("pickup").gameObject.AddComponent<Pickup>();
		highlight = new GameObject("highlight");
		highlight.SetActive(false);
		p.gameObject.AddComponent<PickupAnimation>().highlight = highlight;
		return p;
	}

	[Fact]
	public void PickupStepsSoundHighlightsGrowsAndIsRemoved()
	{
		var pm = Add<PowerUpsManager>("powerups");
		var src = Add<AudioSource>("sfx");
		var sfx = src.gameObject.AddComponent<SoundEffects>();
		var p = MakePickup(out var highlight);
		var col = p.GetComponent<CircleCollider2D>();
		Host.Step();
		// Each call lets the given time pass, stops the source, loads just one clip named
		// stone-collect-n and collects, so a call passes only if collect set the source playing
		// with only that clip available.
		bool Plays(float after, int n)
		{
			Host.Run(after);
			src.Stop();
			sfx.clips = new List<AudioClip> { AudioClip.Create("stone-collect-" + n, 4410, 1, 44100, false) };
			p.collect();
			return src.isPlaying;
		}
		// Expected steps: 1 at once, 2 and then 3 four seconds apart, 3 again at the top, and back
		// to 1 after a 5.5 second gap.
		Assert.True(Plays(0, 1) && Plays(4, 2) && Plays(4, 3) && Plays(4, 3) && Plays(5.5f, 1));

		// With a duration of 3, the highlight turns on at once and the radius must still be 0.5 at
		// 0.9 seconds, be 5 at 1.1 and be back to 0.5 at 3.1.
		pm.distantPickup.duration = 3;
		pm.activatePowerUp(pm.distantPickup, null);
		Assert.True(highlight.activeSelf);
		Host.Run(0.9f);
		Assert.Equal(0.5f, col.radius);
		Host.Run(0.2f);
		Assert.Equal(5, col.radius);
		Host.Run(2);
		Assert.Equal(0.5f, col.radius);

		// Removal is delayed: the pickup survives one Step and is gone after a further second.
		p.removeAtPosition(Vector3.zero);
		Host.Step();
		Assert.True(p);
		Host.Run(1);
		Assert.False(p);

		// A pickup made while the power-up is already running must get it too: highlight on and
		// radius 5 after 1.1 seconds.
		pm.activatePowerUp(pm.distantPickup, null);
		var late = MakePickup(out highlight);
		Host.Run(1.1f);
		Assert.True(highlight.activeSelf);
		Assert.Equal(5, late.GetComponent<CircleCollider2D>().radius);
	}

	[Fact]
	public void PowerUpRayEmitsShakesSweepsAndTurnsOff()
	{
		var cam = Add<CameraShake>("camera");
		var go = new GameObject("ray");
		// The ray object stays inactive until every PowerUpRay field is assigned; SetActive(true)
		// below is what starts the effect.
		go.SetActive(false);
		var ray = go.AddComponent<PowerUpRay>();
		ray.animCurve = AnimationCurve.Linear(0, 0, 1, 1);
		ray._spriteRef = go.AddComponent<SpriteRenderer>();
		ray.particleSystem = new[] { Add<ParticleSystem>("ps", ray.transform) };
		ray.lateParticleSystem = Add<ParticleSystem>("late", ray.transform);
		ray.lateParticleSystem.enableEmission = false;
		ray.rayContainer = new GameObject("rays").transform;
		int done = 0;
		ray.onAnimationDone += () => done++;

		go.SetActive(true);
		Host.Step();
		Assert.True(ray.particleSystem[0].enableEmission);
		Assert.NotEqual(Vector3.zero, cam.transform.localPosition);
		cam.PowerRayShake(); // again mid-shake: still ends at rest
		Host.Run(0.5f);
		// Half a second in, the container's x scale is between 0.35 and 0.4, and the sprite's
		// alpha must run 0.4 above that value, checked to 4 decimals.
		float height = ray.rayContainer.localScale.x;
		Assert.InRange(height, 0.35f, 0.4f);
		Assert.Equal(height + 0.4f, ray._spriteRef.color.a, 4);
		// By 0.8 seconds emission has stopped and the camera is back at rest despite the second
		// shake.
		Host.Run(0.3f);
		Assert.False(ray.particleSystem[0].enableEmission);
		Assert.Equal(Vector3.zero, cam.transform.localPosition);
		// At 1.4 seconds onAnimationDone has fired exactly once and the late system holds 50
		// particles; by 2.4 seconds the object has turned itself off.
		Host.Run(0.6f);
		Assert.Equal(1, done);
		Assert.Equal(50, ray.lateParticleSystem.particleCount);
		Host.Run(1);
		Assert.False(go.activeSelf);
	}

	[Fact]
	public void MaskerMasksItemsAndUnMaskPutsTheirOwnBack()
	{
		Masker masker = null;
		SpriteRenderer mask = null;
		Host.Build(() => {
			masker = Add<Masker>("masker");
			mask = Add<SpriteRenderer>("mask", masker.transform);
			mask.gameObject.AddComponent<SpriteMask>();
			mask.sharedMaterial = new Material();
		});
		var item = Add<SpriteRenderer>("item");
		var child = Add<SpriteRenderer>("child", item.transform);
		var own = item.sharedMaterial = new Material();
		var childOwn = child.sharedMaterial = new Material();
		var target = Add<Maskable>("target");
		// The null entry must be skipped, and item's child is not listed yet must be masked as
		// well.
		target.items = new List<Transform> { null, item.transform };

		masker.mask(target);
		Assert.Same(mask.sharedMaterial, item.sharedMaterial);
		Assert.Same(mask.sharedMaterial, child.sharedMaterial);
		// Masking twice before one unMask must still restore the items' own materials, so the
		// second mask must not save the mask's material as theirs.
		masker.mask(target);
		masker.unMask(target);
		Assert.Same(own, item.sharedMaterial);
		Assert.Same(childOwn, child.sharedMaterial);
	}

	[Fact]
	public void AnimatedMaskLoopsFramesAndCompletesOnEachWrap()
	{
		var frames = new[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		var am = Add<MeshRenderer>("mask").gameObject.AddComponent<AnimatedMask>();
		am.frames = frames;
		am.fps = 8;
		// Read before any Step: the stub's material getter makes the renderer's own copy on first
		// read and returns that same copy on later reads.
		var mat = am.GetComponent<Renderer>().material;
		int done = 0;
		am.onComplete += () => done++;
		var seen = new List<int>();
		// At 8 fps each 0.125 step advances one frame: over 7 steps the index runs 1, 2, 0, 1, 2,
		// 0, 1, wrapping at steps 3 and 6, which gives two completions.
		for (int i = 0; i < 7; i++) {
			Host.Step(0.125f);
			seen.Add(System.Array.IndexOf(frames, mat.GetTexture("_Alpha")));
		}
		Assert.Equal(new[] { 1, 2, 0, 1, 2, 0, 1 }, seen);
		Assert.Equal(2, done);
		// Setting the frames again and stepping half a frame must not count another completion.
		am.setFrames(frames);
		Host.Step(0.0625f);
		Assert.Equal(2, done);
	}

	/// <summary>
	/// A share above 0 marks the fill as added to the hierarchy; a share of 0 leaves it unadded.
	/// </summary>
	static ScalableFill Fill(string name, Transform parent, float share)
	{
		var f = Add<ScalableFill>(name, parent);
		(f.fillPercentage, f.addedToHierarchy) = (share, share > 0);
		return f;
	}

	[Fact]
	public void FillScalersShareSizeAndPlaceTheirFills()
	{
		FillScaler outer = null;
		ScalableFill a = null, b = null, c = null, d1 = null, d2 = null;
		Host.Build(() => {
			outer = Add<FillScaler>("outer");
			outer.containerSize = new Vector2(10, 2);
			a = Fill("a", outer.transform, 0.5f);
			b = Fill("b", outer.transform, 0.5f);
			new GameObject("plain").transform.SetParent(outer.transform);
			c = Fill("c", outer.transform, 0);
			var detail = b.gameObject.AddComponent<DetailFillScaler>();
			(detail.positionHorizontally, detail.containerSize) = (false, Vector2.one);
			d1 = Fill("d1", b.transform, 0.1f);
			d2 = Fill("d2", b.transform, 0.3f);
			outer.scalableFills = new List<ScalableFill>();
			detail.scalableFills = new List<ScalableFill>();
		});
		Host.Step();
		// The lists start empty; after one Step the outer one must hold a, b and c in child order,
		// leaving out plain, which has no fill, and d1 and d2, which sit under b.
		Assert.Equal(new[] { a, b, c }, outer.scalableFills);
		// c, unadded with a share of 0, gets 0.2; a's width is then 4 of the 10, so a spans -5 to
		// -1 and is centred at -3, c spans 3 to 5 and is centred at 4, and the height 2 becomes
		// the y scale.
		Assert.Equal(0.2f, c.fillPercentage);
		Assert.Equal(new Vector3(4, 2, 1), a.transform.localScale);
		Assert.Equal(new Vector3(-3, 0, 0), a.transform.localPosition);
		Assert.Equal(new Vector3(4, 0, 0), c.transform.localPosition);
		// With positionHorizontally off, b's detail scaler lays d1 and d2 out along y inside its 1
		// by 1 container.
		Assert.Equal(new Vector3(1, 0.4f, 1), d1.transform.localScale);
		Assert.Equal(new Vector3(0, 0.2f, 0), d2.transform.localPosition);
	}

	[Fact]
	public void TintHudOrderAndVolumeKeptAcrossStarts()
	{
		MeshMaterialColor tint = null;
		Host.Build(() => {
			tint = Add<MeshRenderer>("tint").gameObject.AddComponent<MeshMaterialColor>();
			tint.tintColor = Color.red;
		});
		// The red set inside Host.Build is already on the renderer's material, and one Step after
		// tintColor changes the material shows green.
		var look = tint.GetComponent<Renderer>();
		Assert.Equal(Color.red, look.material.color);
		tint.tintColor = Color.green;
		Host.Step();
		Assert.Equal(Color.green, look.material.color);

		var hud = Add<Canvas>("hud").gameObject.AddComponent<PrimaryHUDSection>();
		hud.SetSorting(5);
		Assert.Equal(5, hud.GetComponent<Canvas>().sortingOrder);

		// Volume starts at 1; the 0 set through MainAudioListener.script must still apply to a new
		// listener after Host.Reset.
		Add<MainAudioListener>("listener");
		Assert.Equal(1, AudioListener.volume);
		MainAudioListener.script.SetVolume(0);
		Host.Reset();
		Add<MainAudioListener>("listener");
		Assert.Equal(0, AudioListener.volume);
	}
}
