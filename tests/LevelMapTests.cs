/*
 * Builds a level-selection scene of three level tiles and one gate through a builder registered
 * with Host.RegisterScene, seeds progress through the scripts' singletons, reloads the scene and
 * checks what the tiles and the gate show, play and unlock over time. The builder itself assigns
 * the tiles, gate and pieces fields, so they refer to the objects it built last. Start loads the
 * scene and runs one frame, Clear marks a level's first objectives cleared, and Shown finds only
 * active objects that are not assets.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelMapTests : EngineTest
{
	LSLevelItem[] tiles;
	LSLockItem gate;
	Transform[] pieces;

	static T Add<T>(Transform parent, string name) where T : Component
	{
		T c = new GameObject(name).AddComponent<T>();
		c.transform.SetParent(parent);
		return c;
	}

	static Transform Node(Transform parent, string name)
	{
		var t = new GameObject(name).transform;
		t.SetParent(parent);
		return t;
	}

	static List<ObjectiveDTO> Dtos(string scene) =>
		((ObjectiveCollection)PersistentData.getCollection("ObjectiveCollection")).getCollectionBySceneName(scene).list;

	/// <summary>
	/// Each name passed must match a field of T, since the Text child made for it is stored into
	/// the field of that same name.
	/// </summary>
	static OverlayBox Overlay<T>(params string[] texts) where T : OverlayBox
	{
		var go = new GameObject(typeof(T).Name);
		go.AddComponent<Canvas>();
		T o = go.AddComponent<T>();
		foreach (string f in texts) Host.SetField(o, f, Add<Text>(go.transform, f));
		Host.MakePrefab(go);
		return o;
	}

	/// <summary>
	/// Under objectives there is one child per objective of level n, named by its id and holding
	/// inactive and active markers; the particles under unlocked start with emission off, and the
	/// two collections go into the tile's private fields.
	/// </summary>
	LSLevelItem Tile(Transform map, int n)
	{
		var t = Add<LSLevelItem>(map, "tile" + n);
		t.backgroundRef = Node(t.transform, "bg");
		t.levelNumberTextRef = Add<TextMesh>(t.backgroundRef, "LevelNumber");
		t.lockedRef = Node(t.transform, "locked");
		t.unlockedRef = Node(t.transform, "unlocked");
		t.allClearRef = Node(t.transform, "clear");
		Add<ParticleSystem>(Add<ExplodingParticles>(t.unlockedRef, "Particles").transform, "ps").enableEmission = false;
		t.objectives = Add<LSItemObjectives>(t.transform, "objectives").transform;
		foreach (var dto in Dtos("level" + n)) {
			var o = Add<LSObjectiveItem>(t.objectives, dto.id).transform;
			Node(o, "inactive");
			Node(o, "active");
		}
		Host.SetField(t, "_collection", PersistentData.getCollection("LevelInfoCollection"));
		Host.SetField(t, "_collectionObjectives", PersistentData.getCollection("ObjectiveCollection"));
		return t;
	}

	void Map(int required = 3)
	{
		Host.RegisterScene("levelselector", () => {
			new GameObject("progress").AddComponent<ProgressManager>();
			new GameObject("levels").AddComponent<Levels>().levelSceneNames = new List<string> { "level1", "level2", "level3" };
			new GameObject("session").AddComponent<SessionData>();
			var sfx = new GameObject("sfx");
			sfx.AddComponent<AudioSource>();
			// Each clip is 3 * 44100 samples at 44100 per second, so 3 seconds long, which keeps a
			// sound started during a test still playing when it is checked.
			sfx.AddComponent<SoundEffects>().clips = new[] { "unlock-level", "gate-1", "gate-2", "gate-3" }
				.Select(n => AudioClip.Create(n, 3 * 44100, 1, 44100, false)).ToList();
			var alert = (OverlayAlert)Overlay<OverlayAlert>("title", "content");
			alert.buttons = new List<Button>();
			new GameObject("overlays").AddComponent<OverlayManager>().overlayPrefabs =
				new List<OverlayBox> { Overlay<OverlayLevelInfo>("levelNumber", "levelName", "tip", "objectives"), alert };
			var map = new GameObject("map").AddComponent<LevelSelector>().transform;
			tiles = new[] { Tile(map, 1), Tile(map, 2), Tile(map, 3) };
			var visual = Add<LockGateVisual>(map, "gate");
			visual.background = visual.gameObject.AddComponent<SpriteRenderer>();
			visual.text = Add<TextMesh>(visual.transform, "amount");
			visual.wall = Add<LSLockItemWall>(visual.transform, "wall");
			// Each wall piece must start 1 second after the one before; the pieces sit at y 0, -1,
			// -2 and -3, so piece0 starts highest.
			visual.wall.delayIncrement = 1f;
			pieces = new Transform[4];
			for (int i = 0; i < 4; i++) {
				pieces[i] = Add<SoarEffect>(visual.wall.transform, "piece" + i).transform;
				pieces[i].gameObject.AddComponent<SpriteRenderer>();
				pieces[i].localPosition = new Vector3(0f, -i, 0f);
			}
			gate = visual.gameObject.AddComponent<LSLockItem>();
			gate.lockId = 1;
			// The gate needs `required` cleared objectives (3 by default) and has tile 0 as its
			// only access item.
			gate.requiredCleared = required;
			gate.accessItems = new LSitem[] { tiles[0] };
			gate.visual = visual;
		});
	}

	static void Start()
	{
		Application.LoadLevel("levelselector");
		Host.Step();
	}

	static void Clear(int level, int count) {
		foreach (var dto in Dtos("level" + level).Take(count)) ProgressManager.script.objectiveProgress.clearObjective(level, dto.id);
	}

	static T Shown<T>() where T : Object => Object.FindObjectOfType<T>();

	[Fact]
	public void TilesShowSavedStateOpenInfoAndUnlockTheLevelAfterTheCompletedOne()
	{
		Map();
		// The first load, made without a Step, comes before progress is seeded through
		// ProgressManager.script and SessionData.script; Start then loads the scene again and runs
		// a frame.
		Application.LoadLevel("levelselector");
		ProgressManager.script.levelProgress.unlockLevel(2);
		Clear(1, 3);
		SessionData.script.newlyCompeletedLevelSceneName = "level2";
		Start();

		// Level 1, with its three objectives cleared, shows all clear; level 2, unlocked and just
		// completed, shows its particles; level 3 is still locked here.
		Assert.Equal(LockStates.cleared, tiles[0].state);
		Assert.True(tiles[0].allClearRef.gameObject.activeSelf && !tiles[0].unlockedRef.gameObject.activeSelf);
		Assert.Equal(LockStates.unlocked, tiles[1].state);
		Assert.True(tiles[1].unlockedParticleSystem.gameObject.activeSelf);
		Assert.True(tiles[1].unlockedParticleSystem.GetComponentInChildren<ParticleSystem>().particleCount > 0);
		Assert.True(tiles[2].lockedRef.gameObject.activeSelf);
		Assert.False(tiles[0].unlockedParticleSystem.gameObject.activeSelf);

		// After 0.2 seconds level 3's background is shrinking and level 3 is not yet unlocked; by
		// 2.2 seconds the background is back to scale 1, the tile shows unlocked with particles, a
		// sound plays, the just-completed name is cleared and the unlock is stored.
		Host.Run(0.2f);
		Assert.True(tiles[2].backgroundRef.localScale.x < 0.9f);
		Assert.False(ProgressManager.script.levelProgress.isLevelUnlocked(3));
		Host.Run(2f);
		Assert.Equal(1f, tiles[2].backgroundRef.localScale.x, 2);
		Assert.True(tiles[2].unlockedRef.gameObject.activeSelf && !tiles[2].lockedRef.gameObject.activeSelf);
		Assert.True(tiles[2].unlockedParticleSystem.GetComponentInChildren<ParticleSystem>().particleCount > 0);
		Assert.True(SoundEffects.script.GetComponent<AudioSource>().isPlaying);
		Assert.Equal("", SessionData.script.newlyCompeletedLevelSceneName);
		Assert.True(ProgressManager.script.levelProgress.isLevelUnlocked(3));

		// Clicking tiles[1] (level 2) opens the info overlay with its number, name and objective
		// names one per line; a click on tiles[0] while it is open leaves one overlay, still
		// showing level 2.
		Host.Click(tiles[1].gameObject);
		var info = Shown<OverlayLevelInfo>();
		Assert.Equal("2", info.levelNumber.text);
		Assert.Equal(((LevelInfoCollection)PersistentData.getCollection("LevelInfoCollection")).getItemById("level2", "LevelInfo").levelName, info.levelName.text);
		Assert.Equal(string.Join("\n", Dtos("level2").Select(d => d.GetName())), info.objectives.text);
		Host.Click(tiles[0].gameObject);
		Host.Step();
		Assert.Single(Object.FindObjectsOfType<OverlayLevelInfo>());
		Assert.Equal("2", info.levelNumber.text);
	}

	[Fact]
	public void GateCountsDownThenOpensOnceBreakingItsWall()
	{
		Map();
		Start();
		// With nothing cleared, the gate counts 3 and a click shows the locked alert naming 3.
		Assert.Equal("3", gate.visual.text.text);
		Host.Click(gate.gameObject);
		Assert.Equal("GATE LOCKED", Shown<OverlayAlert>().title.text);
		Assert.Contains(" 3 ", Shown<OverlayAlert>().content.text);

		// Clearing level 1's three objectives meets the requirement and clears the access tile, so
		// the next load opens the gate and starts the wall animation.
		Clear(1, 3);
		Start();
		Assert.True(ProgressManager.script.objectiveProgress.isGateOpened(1));
		Assert.True(gate.visual.IsAnimating());
		var source = SoundEffects.script.GetComponent<AudioSource>();
		// y[0] is piece0's starting height, the highest; after i+1 seconds the pieces before i
		// must be more than 3 above it, the pieces after i must stay below 0.2 above it, and piece
		// i, still moving, is not checked.
		float[] y = pieces.Select(p => p.position.y).ToArray();
		for (int i = 0; i < 4; i++) {
			Host.Run(1f);
			Assert.True(pieces.Take(i).All(p => p.position.y > y[0] + 3f));
			Assert.True(pieces.Skip(i + 1).All(p => p.position.y < y[0] + 0.2f));
		}
		// A click while the gate animates shows no alert; 2 seconds later the source holds a gate
		// clip at pitch 1.06 and the wall is switched off.
		Host.Click(gate.gameObject);
		Assert.Null(Shown<OverlayAlert>());
		Host.Run(2f);
		Assert.StartsWith("gate-", source.clip.name);
		Assert.Equal(1.06f, source.pitch, 3);
		Assert.False(gate.visual.IsAnimating());
		Assert.False(gate.visual.wall.gameObject.activeSelf);

		// A later load must not replay the opening: the wall stays off and a click reports the
		// gate open.
		Start();
		Assert.False(gate.visual.IsAnimating() || gate.justUnlocked);
		Assert.False(gate.visual.wall.gameObject.activeSelf);
		Host.Click(gate.gameObject);
		Assert.Equal("GATE OPEN", Shown<OverlayAlert>().title.text);
	}

	[Fact]
	public void GateStaysShutWithoutAClearedAccessItem()
	{
		Map();
		Application.LoadLevel("levelselector");
		// Three objectives are cleared in all, matching the requirement, but level 1, the only
		// access item, is not finished, so the gate must stay shut with its count hidden and its
		// wall up, and a click shows nothing.
		Clear(1, 2);
		Clear(2, 1);
		Start();
		Assert.Equal(LockStates.unlocked, tiles[0].state);
		Assert.False(ProgressManager.script.objectiveProgress.isGateOpened(1));
		Assert.False(gate.visual.text.gameObject.activeSelf || gate.visual.IsAnimating());
		Assert.True(gate.visual.wall.gameObject.activeSelf);
		Host.Click(gate.gameObject);
		Assert.Null(Shown<OverlayAlert>());
	}
}
