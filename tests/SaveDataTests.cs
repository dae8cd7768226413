/*
 * Checks the save-data layer: values written through SaveDataManager's system must come back from
 * a new desktop system after Host.Reset, conflict rules choose between an old and a new value by
 * key prefix, local push messages are kept by id, and level, objective and gate progress survive a
 * restart. Resolver exposes the protected conflict resolution so old/new pairs can be fed to the
 * rules directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SaveDataTests : EngineTest
{
	class Resolver : SaveDataSystemDekstop
	{
		/// <summary>
		/// Wraps the key and both values in a ConflictData and passes it to the protected
		/// resolveConflict.
		/// </summary>
		public void resolve(string k, object o, object n) => resolveConflict(new ConflictData(k, o, n));
	}

	[Fact]
	public void SaveStoreReadsBackInANewSystem()
	{
		AbstractSaveDataSystem s = SaveDataManager.getSystem();
		// Missing keys read as -1, -1f and false.
		Assert.True(s.getInt("coins") == -1 && s.getFloat("best") == -1f && !s.getBoolean("music"));
		s.setInt("coins", 4);
		s.setFloat("best", 2.5f);
		s.setBoolean("music", true);
		// Only a value above (or below) the stored one is kept: -5, -8, -3 leaves -3, and 5, 8, -2
		// leaves -2.
		s.setIntIfHigher("hi", -5); s.setIntIfHigher("hi", -8); s.setIntIfHigher("hi", -3);
		s.setIntIfLower("lo", 5); s.setIntIfLower("lo", 8); s.setIntIfLower("lo", -2);
		s.setFloatIfHigher("fhi", -3f); s.setFloatIfHigher("fhi", -4f);
		s.setFloatIfLower("flo", 1f); s.setFloatIfLower("flo", 0.5f); s.setFloatIfLower("flo", 0.7f);
		// The key and value hold quotes, commas, braces, a colon and a newline, so the stored
		// dictionary has to survive all of them.
		string odd = "a \"b\", c:{}\n";
		s.setDictionaryValue("d", odd, "x,\"y\"\n");
		// With false as the fourth argument the existing entry is kept, while the plain second
		// write to "k" replaces 1 with 2.
		s.setDictionaryValue("d", odd, "lost", false);
		s.setDictionaryValue("d", "k", "1");
		s.setDictionaryValue("d", "k", "2");
		s.setInt("gone", 1);
		s.delete("gone");

		// Everything written above must be readable by a system built after the reset, and the
		// deleted key reads as missing.
		Host.Reset();
		var fresh = new SaveDataSystemDekstop();
		Assert.Equal(4, fresh.getInt("coins"));
		Assert.Equal(2.5f, fresh.getFloat("best"));
		Assert.True(fresh.getBoolean("music"));
		Assert.Equal(-3, fresh.getInt("hi"));
		Assert.Equal(-2, fresh.getInt("lo"));
		Assert.Equal(-3f, fresh.getFloat("fhi"));
		Assert.Equal(0.5f, fresh.getFloat("flo"));
		Assert.Equal(new Dictionary<string, string> { { odd, "x,\"y\"\n" }, { "k", "2" } }, fresh.getDictionary("d"));
		Assert.Equal(-1, fresh.getInt("gone"));

		int ready = 0;
		fresh.onReady += () => ready++;
		fresh.init();
		Assert.Equal(1, ready);
		// "Level 1-A_b!" becomes "level1a_b": lower case, with the space, hyphen and exclamation
		// mark dropped and the underscore kept.
		Assert.Equal("level1a_b", AbstractSaveDataSystem.makeGameCenterSafe("Level 1-A_b!"));
	}

	[Fact]
	public void ConflictRulesResolveEachBranch()
	{
		var s = new Resolver();
		int applied = 0;
		foreach (AbstractResolveConflictRule r in new AbstractResolveConflictRule[] {
			new RuleCount("count"), new RuleHighscore("high"), new RuleIntHighOverLow("int"),
			new RuleTrueOverFalse("flag"), new RuleIgnore("ignore") }) {
			r.onRuleApplied += () => applied++;
			s.rules.addRule(r);
		}

		// A null/null pair, an ignored prefix and a key with no rule write nothing and raise no
		// onRuleApplied.
		s.resolve("count_0", null, null);
		s.resolve("ignore_x", 1, 2);
		s.resolve("unknown", 1, 2);
		Assert.Equal(0, applied);
		Assert.False(PlayerPrefs.HasKey("count_0") || PlayerPrefs.HasKey("ignore_x") || PlayerPrefs.HasKey("unknown"));

		s.setInt("count_a", 99);
		// Count takes the larger side and ignores the stored 99: null/5 gives 5, 3/null 3, 4/7 7,
		// 9/2 9.
		s.resolve("count_a", null, 5);
		s.resolve("count_b", 3, null);
		s.resolve("count_c", 4, 7);
		s.resolve("count_d", 9, 2);
		Assert.Equal(new[] { 5, 3, 7, 9 }, new[] { s.getInt("count_a"), s.getInt("count_b"), s.getInt("count_c"), s.getInt("count_d") });

		s.setInt("int_a", 10);
		// Unlike count, the int rule keeps the stored 10, since neither 4 nor 7 is higher.
		s.resolve("int_a", 4, 7);
		s.resolve("int_b", null, 6);
		s.resolve("int_c", 8, null);
		Assert.Equal(new[] { 10, 6, 8 }, new[] { s.getInt("int_a"), s.getInt("int_b"), s.getInt("int_c") });

		s.setFloat("high_a", 10f);
		// The highscore rule works the same way for floats: 12 beats the stored 10.
		s.resolve("high_a", 4f, 12f);
		s.resolve("high_b", 1.5f, null);
		s.resolve("high_c", null, 2.5f);
		Assert.Equal(new[] { 12f, 1.5f, 2.5f }, new[] { s.getFloat("high_a"), s.getFloat("high_b"), s.getFloat("high_c") });
		// The ten resolutions with at least one value each raised onRuleApplied once.
		Assert.Equal(10, applied);

		// In all five cases the flag follows the new side: 1 and true set it, while 0, null and
		// false leave it false even when the old side was true.
		s.resolve("flag_int", 0, 1);
		s.resolve("flag_bool", null, true);
		s.resolve("flag_int0", 1, 0);
		s.resolve("flag_old", true, null);
		s.resolve("flag_false", true, false);
		Assert.True(s.getBoolean("flag_int") && s.getBoolean("flag_bool"));
		Assert.False(s.getBoolean("flag_int0") || s.getBoolean("flag_old") || s.getBoolean("flag_false"));
		Assert.Equal(12, applied);

		// The count rule rejects boxed floats with InvalidCastException.
		Assert.Throws<InvalidCastException>(() => s.resolve("count_f", 1f, 2f));
	}

	[Fact]
	public void FirstPrefixWinsAndOneRulePerPrefix()
	{
		var rules = new ResolveConflictRules();
		var best = new RuleHighscore("score_best");
		var score = new RuleCount("score");
		// Rules match by key prefix in the order they were added; the later RuleIgnore for the
		// same prefix is not taken, and matching is case-sensitive.
		rules.addRule(best);
		rules.addRule(score);
		rules.addRule(new RuleIgnore("score"));

		Assert.Same(best, rules.getRuleByKey("score_best_1"));
		Assert.Same(score, rules.getRule(new ConflictData("score_2", 1, 2)));
		Assert.Null(rules.getRuleByKey("Score_2"));
	}

	[Fact]
	public void LocalPushCreatesListsAndDeletes()
	{
		PushSystem push = LocalPushManager.getSystem();
		// Clears any messages left over from earlier runs.
		push.DeleteAll();

		var message = new PushMessageDTO { id = 101, title = "Full" };
		push.Create(message);
		push.Create(new PushMessageDTO { id = 102 });
		Assert.Same(message, push.GetPushMessageFromId(101));
		// Messages are listed by id in creation order.
		Assert.Equal(new[] { 101, 102 }, push.GetPushMessages().Keys);

		push.Delete(message);
		Assert.Equal(new[] { 102 }, push.GetPushMessages().Keys);
		// Deleting or looking up a removed id throws KeyNotFoundException.
		Assert.Throws<KeyNotFoundException>(() => push.Delete(101));
		Assert.Throws<KeyNotFoundException>(() => push.GetPushMessageFromId(101));
		push.DeleteAll();
		Assert.Empty(push.GetPushMessages());
	}

	/// <summary>
	/// Builds gate 7, which needs 3 cleared objectives, with its one access level item cleared
	/// right after the build.
	/// </summary>
	static LSLockItem BuildGate()
	{
		LSLockItem gate = null;
		Host.Build(() => {
			new GameObject("progress").AddComponent<ProgressManager>();
			var v = new GameObject("visual").AddComponent<LockGateVisual>();
			v.text = new GameObject("amount").AddComponent<TextMesh>();
			v.background = v.gameObject.AddComponent<SpriteRenderer>();
			v.wall = new GameObject("wall").AddComponent<LSLockItemWall>();
			gate = new GameObject("gate").AddComponent<LSLockItem>();
			gate.lockId = 7; gate.requiredCleared = 3; gate.visual = v;
			gate.accessItems = new[] { new GameObject("level").AddComponent<LSitem>() };
		});
		gate.accessItems[0].clearItem();
		return gate;
	}

	[Fact]
	public void SavedProgressIsReadBackAfterANewStart()
	{
		LSLockItem gate = BuildGate();
		ProgressManager.script.levelProgress.unlockLevel(3);
		ObjectiveProgress o = ProgressManager.script.objectiveProgress;
		o.clearObjective(1, "jumps");
		o.clearObjective(1, "flips");
		// Clearing jumps twice counts once, so two distinct objectives do not open the gate of 3.
		o.clearObjective(1, "jumps");
		gate.init();
		Assert.False(gate.isCleared() || o.isGateOpened(7));
		// A third distinct clear, in level 2, opens the gate and sets justUnlocked.
		o.clearObjective(2, "jumps");
		gate.init();
		Assert.True(gate.justUnlocked && o.isGateOpened(7));

		Host.Reset();
		gate = BuildGate();
		gate.init();
		LevelProgress l = ProgressManager.script.levelProgress;
		o = ProgressManager.script.objectiveProgress;
		// After the restart the gate is open but no longer just unlocked, and the three distinct
		// clears are all still counted.
		Assert.True(gate.isCleared() && !gate.justUnlocked && l.isLevelUnlocked(1) && l.isLevelUnlocked(3) && o.isObjectiveCleared(2, "jumps"));
		Assert.False(l.isLevelUnlocked(2) || o.isObjectiveCleared(2, "flips"));
		Assert.Equal(3, o.numOfClearedObjectives());
	}
}
