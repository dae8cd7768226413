/*
 * Drives the objective system through scene loads and simulated frames, checking live completion
 * events, saved progress, generated texts, the HUD list and the end-screen sequence. The
 * constructor registers level1 and level2 with Level, which builds a scene's managers, three
 * objectives with visuals, a character, an end screen and a HUD. Load then loads a scene and
 * advances one Host step, so start-up code has run before anything is asserted. The fields ch, vo
 * and hud are reassigned by every Level build, so they are only read after a Load. Saved progress
 * carries over between loads through ProgressManager.script.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ObjectivesTests : EngineTest
{
	/// <summary>
	/// Set by Level on each scene build, so they always point at the most recently loaded scene's
	/// objects.
	/// </summary>
	Character ch;
	ValtatorObjectives vo;
	ObjectivesHUD hud;

	/// <summary>
	/// Evaluated on every read, so it follows whichever ProgressManager the latest scene created.
	/// </summary>
	static ObjectiveProgress Saved => ProgressManager.script.objectiveProgress;
	/// <summary>
	/// Searches the scene on each read, so the count includes every end-screen card still alive.
	/// </summary>
	static ObjectiveVisualLarge[] Cards => Object.FindObjectsOfType<ObjectiveVisualLarge>();

	/// <summary>
	/// Creates a named RectTransform object under parent, or at the root when parent is null, and
	/// returns the T already on it (as with RectTransform) or a newly added one.
	/// </summary>
	static T Child<T>(GameObject parent, string name) where T : Component
	{
		var g = new GameObject(name, typeof(RectTransform));
		g.transform.SetParent(parent?.transform);
		return g.GetComponent<T>() ?? g.AddComponent<T>();
	}

	/// <summary>
	/// Builds a bare, unparented objective from condition component types; callers run onBeforeSave
	/// on it when they need its id and texts.
	/// </summary>
	static Objective Make(params Type[] conditions)
	{
		var g = new GameObject("objective");
		foreach (var c in conditions) g.AddComponent(c);
		return g.AddComponent<Objective>();
	}

	// level1 as shipped: minjumps (3), pickups (3), airtime (1 s)
	void Level()
	{
		// The level list puts level1 first, so getIdForLevel maps it to 1, which matches the level
		// 1 used by the saved-progress checks.
		new GameObject("pm").AddComponent<ProgressManager>();
		new GameObject("levels").AddComponent<Levels>().levelSceneNames = new List<string> { "level1", "level2", "level3" };
		new GameObject("overlays").AddComponent<OverlayManager>().overlayPrefabs = new List<OverlayBox>();
		new GameObject("camera-ui").AddComponent<Camera>();
		var vis = new GameObject("visuals").AddComponent<ObjectiveVisuals>();
		vo = new GameObject("objectives").AddComponent<ValtatorObjectives>();
		foreach (var c in new[] { typeof(ObjectiveConditionMinJumps), typeof(ObjectiveConditionRatingPickups), typeof(ObjectiveConditionAirTime) }) {
			var objective = Make(c);
			objective.transform.SetParent(vo.transform);
			// onBeforeSave fills the id from the conditions, and the visual entry below is keyed
			// by that id, so it has to run first.
			objective.onBeforeSave();
			var ind = new GameObject("indicator");
			ind.AddComponent<Animation>();
			vis.visuals.Add(new ObjectiveVisual { id = objective.id, smallImage = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero), largeIndicator = ind.AddComponent<ObjectiveLargeIndicator>() });
			Host.MakePrefab(ind);
		}
		ch = new GameObject("character").AddComponent<Character>();

		// The end-screen card carries its own Canvas; its sortingOrder is checked later (10 for
		// the first card).
		var card = new GameObject("card", typeof(RectTransform));
		card.AddComponent<Canvas>();
		var large = card.AddComponent<ObjectiveVisualLarge>();
		large.titleText = Child<Text>(card, "title");
		large.rewardText = Child<Text>(card, "reward");
		var screen = ch.objectivesScreenPrefab = new GameObject("screen").AddComponent<ObjectivesScreen>();
		screen.objectiveContainerPrefab = large;
		screen.objectivesContainer = Child<RectTransform>(screen.gameObject, "container");
		// The private collection field is set directly to the shipped objective collection.
		Host.SetField(screen, "_collectionObjectives", PersistentData.getCollection("ObjectiveCollection"));

		var h = new GameObject("hud", typeof(RectTransform));
		h.AddComponent<Canvas>();
		hud = h.AddComponent<ObjectivesHUD>();
		// Entries for open objectives end up under this child, which the HUD checks find by this
		// name.
		Child<RectTransform>(h, "ObjectivesPanel");
		hud.title = Child<Text>(h, "title");
		// The entry template has no parent, so it sits outside the HUD hierarchy.
		var entry = hud.objectivePrefab = Child<InGameObjective>(null, "entry");
		entry.image = entry.gameObject.AddComponent<Image>();
		entry.nameText = Child<Text>(entry.gameObject, "name");
		entry.progressText = Child<Text>(entry.gameObject, "progress");
		// The templates are registered as prefabs only after all their fields are wired.
		foreach (var prefab in new Component[] { large, screen, entry }) Host.MakePrefab(prefab.gameObject);
	}

	void Load(string scene)
	{
		Application.LoadLevel(scene);
		// One step after the load lets the new scene's start-up code run before assertions.
		Host.Step();
	}

	public ObjectivesTests()
	{
		// Both levels share the same builder; the level selector is just an empty map.
		foreach (var name in new[] { "level1", "level2" }) Host.RegisterScene(name, Level);
		Host.RegisterScene("levelselector", () => new GameObject("map"));
	}

	[Fact]
	public void LiveObjectivesFireOnceAndSavedOnesAreDoneNextStart()
	{
		// Loading level2 first means level1 starts with 1 try; reloading level1 later gives 2, so
		// tries count repeated loads of the same level.
		Load("level2");
		Load("level1");
		Assert.Equal(1, Character.GetTries());
		var fired = new List<string>();
		vo.onObjectiveCompleted += o => fired.Add(o.getId());
		ch.jumps = 3;
		ch.pickups = 2;
		// With 3 jumps but only 2 of 3 pickups, only minjumps can complete during this half
		// second.
		Host.Run(0.5f);
		ch.pickups = 3;
		ch.isInAir = true;
		// 0.9 s aloft is under the 1 s airtime target, so at this point only minjumps and pickups
		// have fired, each once.
		Host.Run(0.9f);
		Assert.Equal(new[] { "minjumps", "pickups" }, fired);
		Assert.InRange(ch.getCurrAirtime(), 0.85f, 0.95f);
		Host.Run(0.3f);
		// After 1.2 s aloft in total, landing resets the current airtime to 0, and airtime has
		// joined the fired list by the next check.
		ch.isInAir = false;
		Host.Run(1f);
		Assert.Equal(0, ch.getCurrAirtime());
		Assert.Equal(new[] { "minjumps", "pickups", "airtime" }, fired);

		// With highestAirTime cleared before saving, pickups is saved as cleared for level 1 while
		// airtime is not.
		ch.highestAirTime = 0;
		vo.MarkCompletedObjectivesAsCompleted();
		Assert.Equal((true, false), (Saved.isObjectiveCleared(1, "pickups"), Saved.isObjectiveCleared(1, "airtime")));
		Load("level1");
		Assert.Equal(2, Character.GetTries());
		// After the reload the saved objectives count as done beforehand, and
		// GetRangeNoSavedObjectives returns the one still open, airtime.
		Assert.Equal(new[] { "minjumps", "pickups" }, vo.objectivesCompletedOnForehand.Select(o => o.getId()));
		Assert.Same(vo.GetObjectToID("airtime"), vo.GetRangeNoSavedObjectives());
		// Unknown and empty level names both map to -1.
		Assert.Equal(new[] { 3, -1, -1 }, new[] { "level3", "x", "" }.Select(Levels.script.getIdForLevel));
	}

	[Fact]
	public void TimeAndMaxJumpsFailAndRatiosAverage()
	{
		Load("level1");
		var objective = Make(typeof(ObjectiveConditionJumps), typeof(ObjectiveConditionCompletionTime));
		objective.GetComponent<ObjectiveConditionJumps>().maxJumps = 2;
		var pickups = vo.GetObjectToID("pickups");
		ch.jumps = 2;
		ch.pickups = 2;
		// With maxJumps 2 and 2 jumps the combined objective is neither failed nor incomplete;
		// pickups at 2 of 3 gives the ratio 2/3, rounded to 0.667.
		Assert.Equal((false, true, 0.667f), (objective.isFailed(), objective.isCompleted(), MathF.Round(pickups.getCompletedRatio(), 3)));
		pickups.GetComponent<ObjectiveConditionRatingPickups>()._totalPickups = 47;
		ch.pickups = 47;
		Assert.True(pickups.isCompleted());
		ch.jumps = 3;
		// A third jump fails the max-jumps condition, and the 0.5 ratio is the average of the two
		// conditions' ratios.
		Assert.Equal((true, 0.5f), (objective.isFailed(), objective.getCompletedRatio()));
		ch.jumps = 0;
		// The time limit has not passed at 9.5 s, but 0.6 s more crosses it and fails the
		// objective.
		Host.Run(9.5f);
		Assert.False(objective.isFailed());
		Host.Run(0.6f);
		Assert.Equal((true, false), (objective.isFailed(), objective.isCompleted()));
		Load("level1");
		// A reload restarts the played time.
		Assert.True(ch.getTimePlayed() < 0.1f);
	}

	[Fact]
	public void OnBeforeSaveFillsTextsAndIdFromConditions()
	{
		var one = Make(typeof(ObjectiveConditionJumps));
		one.GetComponent<ObjectiveConditionJumps>().maxJumps = 1;
		var many = Make(typeof(ObjectiveConditionFlips));
		var both = Make(typeof(ObjectiveConditionMinJumps), typeof(ObjectiveConditionCompletionTime));
		foreach (var o in new[] { one, many, both }) o.onBeforeSave();
		// A count of 1 gives the singular "jump", and ObjectiveConditionFlips gets the id minflips
		// with a default of 5 flips.
		Assert.Equal(("jumps", "Maximum 1 jump", "Use no more than 1 jump"), (one.id, one.objectiveName, one.objectiveDescription));
		Assert.Equal(("minflips", "More than 5 flips", "Flip 5 times"), (many.id, many.objectiveName, many.objectiveDescription));
		// Two conditions give an id of both condition ids joined by an underscore, and an empty
		// name.
		Assert.Equal(("minjumps_completiontime", ""), (both.id, both.objectiveName));
	}

	[Fact]
	public void ShippedCollectionsFindTheirEntriesAndTerms()
	{
		// Lookups in the shipped data go by scene name and objective id.
		var all = (ObjectiveCollection)PersistentData.getCollection("ObjectiveCollection");
		var dto = all.getItemById("level3", "jumps_completiontime");
		Assert.Equal((100, 25), (dto.coinReward, dto.coinRewardOnRepeat));
		Assert.Equal("Finish in 20 seconds with few jumps", dto.GetDescription());
		Assert.Equal(new[] { "minjumps", "pickups", "airtime" }, all.getCollectionBySceneName("level1").list.Select(d => d.id));
		// No name or description may contain the text "Quests/".
		foreach (var d in all.list) Assert.DoesNotContain("Quests/", d.GetName() + d.GetDescription());
		var levels = (LevelInfoCollection)PersistentData.getCollection("LevelInfoCollection");
		Assert.Equal("Rubble Peak", (string)levels.getItemById("level3", "LevelInfo").levelName);
	}

	[Fact]
	public void HudListsOpenObjectivesWithLiveProgress()
	{
		Load("level1");
		var panel = hud.transform.Find("ObjectivesPanel");
		// Three open objectives give three entries, and the HUD canvas renders through the scene's
		// camera-ui camera.
		Assert.Equal(3, panel.childCount);
		Assert.Same(GameObject.Find("camera-ui").GetComponent<Camera>(), hud.GetComponent<Canvas>().worldCamera);
		var entry = panel.GetChild(0).GetComponent<InGameObjective>();
		Assert.Same(ObjectiveVisuals.script.getFromId("minjumps").smallImage, entry.image.sprite);
		Assert.Equal("More than 3 jumps", entry.nameText.text);
		// Five jumps against a target of 3 show as 3/3, so shown progress is capped at the target.
		ch.jumps = 5;
		Host.Step();
		Assert.Equal("3/3", entry.progressText.text);

		// With all three saved as cleared, the next load lists no entries and shows the completed
		// title.
		foreach (var id in new[] { "minjumps", "pickups", "airtime" }) Saved.clearObjective(1, id);
		Load("level1");
		Assert.Equal(0, hud.transform.Find("ObjectivesPanel").childCount);
		Assert.Equal("All quests completed!", hud.title.text);

		// ScreenRecordMode set to 1 hides the whole HUD on the next load.
		PlayerPrefs.SetInt("ScreenRecordMode", 1);
		Load("level1");
		Assert.False(hud.gameObject.activeSelf);
	}

	[Fact]
	public void EndScreenShowsNewObjectivesInTurnThenMap()
	{
		Load("level1");
		// With nothing completed, the end screen stays in level1 for at least 0.4 s and has moved
		// on to the level selector by 0.6 s.
		ch.GoOnAccounts();
		Host.Run(0.4f);
		Assert.Equal("level1", Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal("levelselector", Application.loadedLevelName);

		Load("level1");
		Levels.script.isSeetOutVideo = true;
		ch.jumps = 3;
		ch.pickups = 3;
		// highestAirTime of 1 meets the airtime target, so GoOnAccounts saves all three objectives
		// as cleared.
		ch.highestAirTime = 1;
		ch.GoOnAccounts();
		Assert.Equal(3, Saved.numOfClearedObjectives());
		Host.Step();
		// The step after GoOnAccounts clears isSeetOutVideo.
		Assert.False(Levels.script.isSeetOutVideo);
		var first = Object.FindObjectOfType<ObjectiveVisualLarge>();
		// The first card shows the minjumps description, the +50 reward and sorting order 10, with
		// the indicator moved under it.
		Assert.Equal(("Jump 3 times", "+50", 10), (first.titleText.text, first.rewardText.text, first.GetComponent<Canvas>().sortingOrder));
		Assert.True(first.indicator.gameObject.activeSelf && first.indicator.transform.parent == first.transform);
		Host.Run(0.7f);
		// At 0.7 s there is still a single card and the indicator is animating; by 2.2 s a second
		// card has appeared and the first indicator is hidden.
		Assert.Single(Cards);
		Assert.True(first.indicator.GetComponent<Animation>().isPlaying);
		Host.Run(1.5f);
		var second = Cards.Single(c => c != first);
		Assert.False(first.indicator.gameObject.activeSelf);
		Assert.Equal("Collect all crystals", second.titleText.text);

		var screen = Object.FindObjectOfType<ObjectivesScreen>();
		// The first skip sets the second card to full scale and brings a third card; the second
		// skip leaves for the level selector.
		screen.SkipToNextObjective();
		Assert.Equal((Vector3.one, 3), (second.transform.localScale, Cards.Length));
		screen.SkipToNextObjective();
		Assert.Equal("levelselector", Application.loadedLevelName);
	}
}
