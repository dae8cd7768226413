// The start: the host's part. It builds the two scenes in code, as Unity's scene files would, hands
// the serialized fields their values, steps the frames and prints what the game's scripts show.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// Scene names in level order; Levels.getIdForLevel gives 1-based ids, so level1 is id 1, and
	/// LevelSelector gives the i-th tile the i-th name.
	/// </summary>
	static readonly string[] levels = { "level1", "level2", "level3" };
	/// <summary>
	/// Set again by each BuildMap, so after the return to the map these are the new scene's tiles,
	/// not the first ones.
	/// </summary>
	static LSLevelItem[] tiles;
	static LSLockItem gate;

	static void Main()
	{
		Console.WriteLine("PlayerPrefs: " + Host.PlayerPrefsPath);
		// Registered before the first LoadLevel; the map is built again whenever the settlement
		// loads levelselector.
		Host.RegisterScene("levelselector", BuildMap);
		Host.RegisterScene("level1", BuildLevel1);

		Application.LoadLevel("levelselector");
		// Three seconds of frames let the map's Start and any unlock animations run before the
		// first print.
		Host.Run(3f);
		Say("== The map");
		PrintMap();

		Say("== Click on level 1");
		// The next lines expect this click to leave an OverlayLevelInfo in the scene; without one,
		// info is null and reading its texts throws.
		Host.Click(tiles[0].gameObject);
		var info = UnityEngine.Object.FindObjectOfType<OverlayLevelInfo>();
		Say("Level " + info.levelNumber.text + ": " + info.levelName.text);
		Say("Tip: " + info.tip.text);
		Say("Objectives:\n  " + info.objectives.text.Replace("\n", "\n  "));
		// close takes the overlay off OverlayManager's shown list and destroys it, so the gate's
		// overlay starts from the base sorting order again.
		info.close();

		Say("== Click on the gate");
		Host.Click(gate.gameObject);
		var alert = UnityEngine.Object.FindObjectOfType<OverlayAlert>();
		// The gate may show no alert, so unlike the level info this one is checked before use.
		if (alert) {
			Say(alert.title.text + ": " + alert.content.text);
			alert.close();
		}

		Say("== Playing level 1");
		Application.LoadLevel("level1");
		// One step after the load and before ValtatorObjectives.script is read, so the handler is
		// attached once the new scene is built.
		Host.Step();
		ValtatorObjectives.script.onObjectiveCompleted += o =>
			Say($"  {Time.timeSinceLevelLoad:F1}s objective completed: {o.getId()} ({o.objectiveName})");
		var hud = UnityEngine.Object.FindObjectsOfType<InGameObjective>();
		// With no InGameObjective entries yet, the HUD's title text is printed in place of their
		// names.
		Say("HUD: " + (hud.Length == 0 ? UnityEngine.Object.FindObjectOfType<ObjectivesHUD>().title.text : string.Join(", ", hud.Select(h => h.nameText.text))));
		Play(Character.script);
		foreach (var entry in UnityEngine.Object.FindObjectsOfType<InGameObjective>()) Say("HUD: " + entry.nameText.text + " " + entry.progressText.text);

		Say("== Settlement");
		// On the map's Start this gives newlyCompletedId 1, so level 2 plays its unlock animation
		// if it is still locked.
		SessionData.script.newlyCompeletedLevelSceneName = "level1";
		LifeManager.script.GoOnAccounts();
		// Cards stay in the scene across many frames; the set prints each one only once.
		var shown = new HashSet<ObjectiveVisualLarge>();
		// Steps until the settlement has loaded the map again, capped at 3000 frames so the loop
		// ends even if that load never comes.
		for (int frame = 0; Application.loadedLevelName != "levelselector" && frame < 3000; frame++) {
			Host.Step();
			foreach (var card in UnityEngine.Object.FindObjectsOfType<ObjectiveVisualLarge>())
				if (shown.Add(card)) Say($"  end screen: {card.titleText.text} {card.rewardText.text} (sorting order {card.GetComponent<Canvas>().sortingOrder})");
		}
		Say("Back on " + Application.loadedLevelName);
		// Time for the map's unlock animations, such as the gate's wall breaking apart, to play
		// before the final print.
		Host.Run(6f);
		PrintMap();
		Host.Quit();
	}

	static void Say(string text)
	{
		Console.WriteLine(text);
	}

	// The player's play: jumps, crystals picked up and one long jump, as the game would count them.
	static void Play(Character character)
	{
		// Four half-second steps each add a jump, and every second step adds a pickup: 4 jumps and
		// 2 pickups, then one more makes 3, against the minJumps 3 and _totalPickups 3 set in
		// BuildLevel1.
		for (int i = 1; i <= 4; i++) {
			Host.Run(0.5f);
			character.jumps++;
			if (i % 2 == 0) character.pickups++;
		}
		character.pickups++;
		// While isInAir is set, Character.Update adds frame time to the air time; 1.3 s of frames
		// lifts highestAirTime to about 1.3, above the airTime of 1.
		character.isInAir = true;
		Host.Run(1.3f);
		// Landing resets only the current air time, and the last half second runs further frames
		// with the final counts.
		character.isInAir = false;
		Host.Run(0.5f);
	}

	static void PrintMap()
	{
		// The refill-ad note appears only while AdvImage is active.
		Say("Stamina: " + LifeManager.script.lifeText.text + (LifeManager.script.AdvImage.activeSelf ? " (refill ad offered)" : ""));
		foreach (var tile in tiles) {
			// Inactive objective items are counted too, so hidden icons still appear in the
			// totals.
			var done = tile.objectives.GetComponentsInChildren<LSObjectiveItem>(true).Count(o => o.isComplete);
			Say($"Level {tile.levelNumberTextRef.text} ({tile.getSceneName()}): {tile.state}, objectives {done}/{tile.objectives.childCount}");
		}
		// While closed, the gate's amount text is printed as the number of objectives still
		// needed.
		Say($"Gate {gate.lockId}: {(gate.isCleared() ? "open" : "closed, " + gate.visual.text.text + " objectives to go")}");
	}

	/// <summary>
	/// Each call makes a new GameObject with the given name and one T on it, placed under parent.
	/// </summary>
	static T Add<T>(Transform parent, string name) where T : Component
	{
		var c = new GameObject(name).AddComponent<T>();
		c.transform.SetParent(parent);
		return c;
	}

	/// <summary>
	/// Like Add but with only a Transform, for grouping and marker nodes.
	/// </summary>
	static Transform Node(Transform parent, string name)
	{
		var t = new GameObject(name).transform;
		t.SetParent(parent);
		return t;
	}

	// A prefab with a Canvas, its Text fields filled by children of those names.
	static T Prefab<T>(string name, Action<T> setup, params string[] texts) where T : Component
	{
		var go = new GameObject(name);
		// The Canvas goes on before T, because OverlayManager sets its sortingOrder and
		// ObjectiveVisualLarge requires one.
		go.AddComponent<Canvas>();
		var c = go.AddComponent<T>();
		// Each listed name becomes a child Text stored in T's field of the same name, so the names
		// must match the field names exactly.
		foreach (var f in texts) Host.SetField(c, f, Add<Text>(go.transform, f));
		// setup runs before MakePrefab, so the fields it sets are part of the prefab.
		setup?.Invoke(c);
		Host.MakePrefab(go);
		return c;
	}

	static ScriptableObject Collection(string name) => PersistentData.getCollection(name);

	// What both scenes hold: the level list, the saved progress, sounds and overlays.
	static void BuildCommon()
	{
		// levels becomes the ordered list whose positions give the level ids.
		new GameObject("Levels").AddComponent<Levels>().levelSceneNames = levels.ToList();
		new GameObject("ProgressManager").AddComponent<ProgressManager>();
		new GameObject("SessionData").AddComponent<SessionData>();
		var sounds = new GameObject("SoundEffects");
		sounds.AddComponent<AudioSource>();
		// Each clip is 22050 mono samples at 44100 Hz, which is half a second.
		sounds.AddComponent<SoundEffects>().clips = new[] { "unlock-level", "gate-1", "gate-2", "gate-3", "stone-collect-1", "stone-collect-2", "stone-collect-3" }
			.Select(n => AudioClip.Create(n, 22050, 1, 44100, false)).ToList();
		// GetOverlay<T> takes the first prefab that is a T, so each overlay type appears once; the
		// alert also gets its button container.
		new GameObject("OverlayManager").AddComponent<OverlayManager>().overlayPrefabs = new List<OverlayBox> {
			Prefab<OverlayLevelInfo>("OverlayLevelInfo", null, "levelNumber", "levelName", "tip", "objectives"),
			Prefab<OverlayAlert>("OverlayAlert", a => Host.SetField(a, "_buttonContainer", Add<RectTransform>(a.transform, "Buttons")), "title", "content"),
			Prefab<OverlayIncreaseEnergy>("OverlayIncreaseEnergy", null) };
	}

	static void BuildMap()
	{
		BuildCommon();
		// A LifeManager still alive from an earlier load is reused instead of being made again.
		if (!LifeManager.script) {
			var life = new GameObject("LifeManager");
			life.AddComponent<AdvManager>();
			var manager = life.AddComponent<LifeManager>();
			manager.LifeUI = Node(life.transform, "LifeUI").gameObject;
			manager.lifeText = Add<Text>(manager.LifeUI.transform, "LifeText");
			manager.AdvImage = Node(life.transform, "AdvImage").gameObject;
			manager.DiePanel = Node(life.transform, "DiePanel").gameObject;
		}
		new GameObject("OverlayChanceManager").AddComponent<OverlayChanceManager>();
		// Tiles and gate go under LevelSelector, whose Start finds them with
		// GetComponentsInChildren; creation order gives tile n the n-th scene name.
		var map = new GameObject("LevelSelector").AddComponent<LevelSelector>().transform;
		tiles = Enumerable.Range(1, levels.Length).Select(n => Tile(map, n)).ToArray();

		var visual = Add<LockGateVisual>(map, "GateVisual");
		visual.background = visual.gameObject.AddComponent<SpriteRenderer>();
		visual.text = Add<TextMesh>(visual.transform, "Amount");
		visual.wall = Add<LSLockItemWall>(visual.transform, "Wall");
		// Five wall pieces stacked 0.5 apart, at y 0 to 2; LockGateVisual.Unlock counts these
		// SpriteRenderers, so its wait is 5 times the wall's delayIncrement, plus 0.7 s, plus
		// animationTime.
		for (int i = 0; i < 5; i++) {
			var piece = Add<SpriteRenderer>(visual.wall.transform, "Piece" + i);
			piece.gameObject.AddComponent<SoarEffect>();
			piece.transform.localPosition = new Vector3(0f, i * 0.5f, 0f);
		}
		// Gate 1 needs 3 cleared objectives and is reached from level 1's tile.
		gate = visual.gameObject.AddComponent<LSLockItem>();
		(gate.lockId, gate.requiredCleared, gate.visual, gate.accessItems) = (1, 3, visual, new LSitem[] { tiles[0] });
	}

	// A level tile as the map's scene file lays it out.
	static LSLevelItem Tile(Transform map, int number)
	{
		var tile = Add<LSLevelItem>(map, "Level" + number);
		tile.backgroundRef = Node(tile.transform, "Background");
		tile.backgroundRef.gameObject.AddComponent<SpriteRenderer>();
		tile.levelNumberTextRef = Add<TextMesh>(tile.backgroundRef, "LevelNumber");
		tile.lockedRef = Node(tile.transform, "Locked");
		tile.unlockedRef = Node(tile.transform, "Unlocked");
		tile.allClearRef = Node(tile.transform, "AllClear");
		// Emission is off, so this burst comes only from ExplodingParticles.Emit.
		Add<ParticleSystem>(Add<ExplodingParticles>(tile.unlockedRef, "Particles").transform, "Burst").enableEmission = false;
		// The link line sits under an LSVisualConnecter, so LSitem.setLinkLineColor tints it.
		Add<SpriteRenderer>(tile.transform, "Line").gameObject.AddComponent<LSVisualConnecter>();
		tile.objectives = Add<LSItemObjectives>(tile.transform, "Objectives").transform;
		// Three objective icons, each with inactive and active children;
		// LSItemObjectives.updateStatus fills them in order from the level's objective list.
		for (int i = 0; i < 3; i++) {
			var item = Add<LSObjectiveItem>(tile.objectives, "Objective" + i).transform;
			Node(item, "inactive");
			Node(item, "active");
		}
		Host.SetField(tile, "_collection", Collection("LevelInfoCollection"));
		Host.SetField(tile, "_collectionObjectives", Collection("ObjectiveCollection"));
		return tile;
	}

	static void BuildLevel1()
	{
		BuildCommon();
		new GameObject("UIBasicStats").AddComponent<UIBasicStats>();
		new GameObject("PowerUpsManager").AddComponent<PowerUpsManager>();
		new GameObject("camera-ui").AddComponent<Camera>();

		var objectives = new GameObject("Objectives").AddComponent<ValtatorObjectives>().transform;
		// Three objectives with one condition each: at least 3 jumps, 3 pickups and an air time of
		// 1.
		AddObjective(objectives, "MinJumps").AddComponent<ObjectiveConditionMinJumps>().minJumps = 3;
		AddObjective(objectives, "Pickups").AddComponent<ObjectiveConditionRatingPickups>()._totalPickups = 3;
		AddObjective(objectives, "AirTime").AddComponent<ObjectiveConditionAirTime>().airTime = 1;
		foreach (var objective in objectives.GetComponentsInChildren<Objective>()) objective.onBeforeSave();

		// One 8x8 texture backs the small sprite of every objective id.
		var image = new Texture2D(8, 8);
		var visuals = new GameObject("ObjectiveVisuals").AddComponent<ObjectiveVisuals>();
		// The ids are lower case, because ObjectiveVisuals.getFromId compares them exactly.
		foreach (var id in new[] { "minjumps", "pickups", "airtime" }) {
			// AddComponent also adds the Animation that ObjectiveLargeIndicator requires and Hide
			// stops.
			var indicator = new GameObject("Indicator-" + id).AddComponent<ObjectiveLargeIndicator>();
			Host.MakePrefab(indicator.gameObject);
			visuals.visuals.Add(new ObjectiveVisual { id = id, smallImage = Sprite.Create(image, new Rect(0, 0, 8, 8), new Vector2(0.5f, 0.5f)), largeIndicator = indicator });
		}

		var hud = new GameObject("HUD", typeof(RectTransform), typeof(Canvas)).AddComponent<ObjectivesHUD>();
		new GameObject("ObjectivesPanel", typeof(RectTransform)).transform.SetParent(hud.transform);
		hud.title = Add<Text>(hud.transform, "Title");
		hud.objectivePrefab = Prefab<InGameObjective>("InGameObjective", o => o.image = Add<Image>(o.transform, "Image"), "nameText", "progressText");

		new GameObject("Character").AddComponent<Character>().objectivesScreenPrefab = Prefab<ObjectivesScreen>("ObjectivesScreen", screen => {
			// The card prefab gets its Canvas from Prefab, which its RequireComponent and
			// incSortingOrder need.
			screen.objectiveContainerPrefab = Prefab<ObjectiveVisualLarge>("ObjectiveVisualLarge", null, "titleText", "rewardText");
			screen.objectivesContainer = Add<RectTransform>(screen.transform, "Container");
			Host.SetField(screen, "_collectionObjectives", Collection("ObjectiveCollection"));
		});
	}

	static GameObject AddObjective(Transform objectives, string name)
	{
		var objective = Add<Objective>(objectives, name);
		// Every objective built here belongs to scene level1.
		objective.sceneName = "level1";
		return objective.gameObject;
	}
}
