/*
 * Covers the stamina (life) counter, its ad refills and revive, and the overlay stack used for
 * alerts, refill offers and power-up offers. MakeLife builds a LifeManager with its ad manager and
 * UI children and runs one second; MakeManager registers overlay prefabs and builds an
 * OverlayManager, whose GetOverlay hands out instances and whose AddOverlay orders or replaces
 * them. Lives, the quit time and the refill cooldown live in PlayerPrefs keys, so each phase sets
 * them before building, and they carry over Host.Reset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StaminaOverlayTests : EngineTest
{
	/// <summary>
	/// The cooldown key for the refill offer; it holds UTC ticks as a string.
	/// </summary>
	const string TimerKey = "OverlayChangeLightningsForAd";

	static LifeManager MakeLife()
	{
		LifeManager life = null;
		Host.Build(() => {
			GameObject go = new GameObject("life");
			go.AddComponent<AdvManager>();
			life = go.AddComponent<LifeManager>();
			life.lifeText = Child("text", go).AddComponent<Text>();
			life.AdvImage = Child("adv", go);
			life.LifeUI = Child("ui", go);
			life.DiePanel = Child("die", go);
		});
		// One simulated second after the build, so the life text is filled in before it is read.
		Host.Step(1f);
		return life;
	}

	static GameObject Child(string name, GameObject parent)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent.transform);
		return go;
	}

	static T Prefab<T>() where T : OverlayBox
	{
		// Each overlay template carries a RectTransform and a Canvas, whose sortingOrder the
		// stacking checks read.
		return new GameObject(typeof(T).Name, typeof(RectTransform), typeof(Canvas)).AddComponent<T>();
	}

	static OverlayManager MakeManager(params OverlayBox[] prefabs)
	{
		foreach (OverlayBox prefab in prefabs) Host.MakePrefab(prefab.gameObject);
		OverlayManager manager = null;
		Host.Build(() => {
			manager = new GameObject("overlays").AddComponent<OverlayManager>();
			manager.overlayPrefabs = new List<OverlayBox>(prefabs);
		});
		return manager;
	}

	[Fact]
	public void StaminaCountsPlayFailsAndAds()
	{
		int loads = 0;
		// Counting level1 loads tells a revive's restart apart from a plain refill.
		Host.RegisterScene("level1", () => { loads++; new GameObject("ui").AddComponent<UIBasicStats>(); });
		Application.LoadLevel("level1");
		LifeManager life = MakeLife();
		// A fresh save starts with 5 lives and no ad offer.
		Assert.Equal("5", life.lifeText.text);
		Assert.False(life.AdvImage.activeSelf);

		// A fail spends one life and shows the ad image; at 898 s the count still reads 4, and one
		// more second hides the image.
		life.IfYouFail();
		Assert.True(life.AdvImage.activeSelf);
		Host.Run(898f, 1f);
		Assert.Equal("4", life.lifeText.text);
		Host.Run(1f, 1f);
		Assert.False(life.AdvImage.activeSelf);

		// Two refills bring the count to 10, and eleven fails then leave it at 0, which is also
		// saved under Life.
		life.AdvTipOnClick();
		life.AdvTipOnClick();
		Assert.Equal("10", life.lifeText.text);
		for (int i = 0; i < 11; i++) life.IfYouFail();
		Assert.True(life.IsDie() && PlayerPrefs.GetInt("Life") == 0);

		life.ShowResurgenceTipPop(true);
		life.PlayeResurgenceAdv();
		// The revive ad restores 2 lives, hides the die panel and reloads level1.
		Assert.Equal("2", life.lifeText.text);
		Assert.False(life.DiePanel.activeSelf);
		Assert.Equal(2, loads);
		life.AdvTipOnClick(); // the revive handlers are gone: only the refill
		// The refill adds 5: 2 becomes 7.
		Assert.Equal("7", life.lifeText.text);
		Assert.Equal(2, loads);

		// Seven fails take 7 down to 0.
		for (int i = 0; i < 7; i++) life.IfYouFail();
		AdvManager.script.adWatched = false;
		life.PlayeResurgenceAdv(); // skipped: a restart and no lives
		Assert.Equal(("0", 3), (life.lifeText.text, loads));
		AdvManager.script.adWatched = true;
		life.AdvTipOnClick(); // the skipped revive's handlers are gone too
		// 0 plus the refill's 5 gives 5, with no extra load.
		Assert.Equal(("5", 3), (life.lifeText.text, loads));
	}

	/// <summary>
	/// Stores the quit time as separate Year to Second ints, from which the next LifeManager
	/// credits offline time.
	/// </summary>
	static void SaveQuitStamp(DateTime t)
	{
		foreach (var (k, v) in new[] { ("Year", t.Year), ("Month", t.Month), ("Day", t.Day), ("Hour", t.Hour), ("Minute", t.Minute), ("Second", t.Second) })
			PlayerPrefs.SetInt(k, v);
	}

	[Fact]
	public void StaminaStartsFromSavedCountAndOfflineTime()
	{
		Host.RegisterScene("levelselector", () => { });
		Application.LoadLevel("levelselector");
		PlayerPrefs.SetInt("Life", 0);
		LifeManager life = MakeLife();
		Assert.True(life.IsDie());
		life.ShowResurgenceTipPop(true);
		life.GoOnAccounts(); // no Character on the map: running the settlement would throw
		// The die panel is hidden even so.
		Assert.False(life.DiePanel.activeSelf);

		Host.Reset();
		PlayerPrefs.SetInt("Life", 1);
		// 1900 s offline with 1 life gives 3, which fits two 900 s periods plus 100 s; 805 s more
		// passes 900 s and gives 4.
		SaveQuitStamp(DateTime.Now.AddSeconds(-1900));
		life = MakeLife();
		Assert.Equal("3", life.lifeText.text);
		Host.Run(805f, 1f); // with the 100 s left over
		Assert.Equal("4", life.lifeText.text);

		Host.Reset();
		// Four hours offline reads as 10.
		SaveQuitStamp(DateTime.Now.AddHours(-4));
		Assert.Equal("10", MakeLife().lifeText.text);
	}

	[Fact]
	public void AlertShowsTextsButtonsAndCleansUp()
	{
		OverlayAlert prefab = Prefab<OverlayAlert>();
		prefab.title = Child("title", prefab.gameObject).AddComponent<Text>();
		// Placeholder replacement starts from the template text, so the "GATE OPEN" set by
		// SetContent turns into "Gate 2".
		prefab.title.text = "Gate {{N}}";
		prefab.content = Child("content", prefab.gameObject).AddComponent<Text>();
		prefab.content.text = "Clear {{AMOUNT}} more";
		GameObject container = Child("buttons", prefab.gameObject);
		// The button container starts hidden, and AddButton shows it.
		container.SetActive(false);
		GameObject button = new GameObject("button", typeof(RectTransform), typeof(Button));
		Child("label", button).AddComponent<Text>();
		Host.MakePrefab(button);
		prefab.buttons = new List<Button>();
		Host.SetField(prefab, "_buttonContainer", container.transform);
		Host.SetField(prefab, "_defaultTextButtonPrefab", button.GetComponent<Button>());
		OverlayManager manager = MakeManager(prefab);

		OverlayAlert alert = manager.GetOverlay<OverlayAlert>();
		Assert.False(alert.gameObject.activeSelf);
		alert.SetContent("gate open", "");
		manager.AddOverlay(alert, true);
		Assert.True(alert.gameObject.activeSelf);
		// AddOverlay activates the overlay, and SetContent shows the title in upper case.
		Assert.Equal("GATE OPEN", alert.title.text);
		alert.replaceTitlePlaceHolder("{{N}}", "2");
		alert.replaceContentPlaceHolder("{{AMOUNT}}", "3");
		Assert.Equal("Gate 2", alert.title.text);
		Assert.Equal("Clear 3 more", alert.content.text);

		Button ok = alert.AddButton("OK");
		Assert.True(ok.transform.parent == alert.transform.Find("buttons") && ok.transform.parent.gameObject.activeSelf);
		Assert.Equal("OK", ok.GetComponentInChildren<Text>().text);
		int clicks = 0;
		ok.onClick.AddListener(() => clicks++);

		// close destroys the alert, so the button's listeners never run afterwards.
		alert.close();
		Assert.False(manager.HasVisibleOverlay() || alert);
		ok.onClick.Invoke();
		Assert.Equal(0, clicks);
	}

	[Fact]
	public void OverlaysStackOrCloseTheOthers()
	{
		OverlayManager manager = MakeManager(Prefab<OverlayIncreaseEnergy>(), Prefab<OverlayPowerUp>());
		int bottom = manager.GetSortingOrderForTop();
		OverlayBox first = manager.GetOverlay<OverlayIncreaseEnergy>();
		// When the others are not closed, each added overlay sorts above the previous one, and the
		// top slot moves above both.
		manager.AddOverlay(first, false);
		OverlayBox second = manager.GetOverlay<OverlayPowerUp>();
		manager.AddOverlay(second, false);
		int top = second.GetComponent<Canvas>().sortingOrder;
		Assert.Equal(bottom, first.GetComponent<Canvas>().sortingOrder);
		Assert.True(top > bottom && manager.GetSortingOrderForTop() > top && first);

		OverlayBox third = manager.GetOverlay<OverlayIncreaseEnergy>();
		// Passing true destroys the other overlays.
		manager.AddOverlay(third, true);
		Assert.False(first || second);
	}

	[Fact]
	public void PowerUpOfferFromTheFifthTryAndUse()
	{
		Host.RegisterScene("powerup-tries", () => new GameObject("c").AddComponent<Character>());
		// The offer shows only on the fifth consecutive load of the same level.
		for (int tries = 1; tries <= 5; tries++) {
			Application.LoadLevel("powerup-tries");
			Assert.Equal(tries == 5, OverlayPowerUp.ShouldShow());
		}

		PowerUpsManager powerUps = null;
		OverlayManager manager = MakeManager(Prefab<OverlayPowerUp>());
		Host.Build(() => {
			powerUps = new GameObject("powerups").AddComponent<PowerUpsManager>();
			// A 3 s immortality: still on at 2.5 s, and stopped exactly once by 3.5 s.
			powerUps.immortal.duration = 3f;
			new GameObject("ads").AddComponent<AdvManager>();
		});
		int activated = 0, stopped = 0;
		powerUps.immortal.onPowerUpActivated += () => activated++;
		powerUps.immortal.onPowerUpStopped += () => stopped++;

		OverlayPowerUp offer = manager.GetOverlay<OverlayPowerUp>();
		manager.AddOverlay(offer, true);
		// With the ad watched, Use activates the power-up once and closes the offer.
		offer.Use();
		Assert.True(powerUps.isPowerUpActive(powerUps.immortal));
		Assert.False(offer || manager.HasVisibleOverlay());
		AdvManager.script.PlayVideoAdv(); // a later ad no longer reaches the closed offer
		Assert.Equal(1, activated);
		Host.Run(2.5f, 0.1f);
		Assert.Equal(0, stopped);
		Host.Run(1f, 0.1f);
		Assert.True(stopped == 1 && !powerUps.isPowerUpActive(powerUps.immortal));

		offer = manager.GetOverlay<OverlayPowerUp>();
		manager.AddOverlay(offer, true);
		// A skipped ad leaves the offer open and the power-up off.
		AdvManager.script.adWatched = false;
		offer.Use();
		Assert.True(offer && manager.HasVisibleOverlay() && !powerUps.isPowerUpActive(powerUps.immortal));
		AdvManager.script.adWatched = true;
		AdvManager.script.PlayVideoAdv(); // the skip removed both handlers
		Assert.True(activated == 1 && offer);
		// DontUse closes the offer.
		offer.DontUse();
		Assert.False(manager.HasVisibleOverlay());
	}

	// Seeds whose first Random.value is 0.04 and 0.73.
	static bool RefillShown(int lifeCount, bool lucky)
	{
		// Each call starts clean with the given life count and a seeded random source; one step
		// lets OverlayChanceManager decide.
		Host.Reset();
		PlayerPrefs.SetInt("Life", lifeCount);
		MakeLife();
		OverlayManager manager = MakeManager(Prefab<OverlayIncreaseEnergy>());
		new GameObject("chance").AddComponent<OverlayChanceManager>();
		UnityEngine.Random.InitState(lucky ? 14 : 0);
		Host.Step();
		return manager.GetComponentInChildren<OverlayIncreaseEnergy>() != null;
	}

	[Fact]
	public void RefillOfferNeedsLowStaminaChanceAndCooldown()
	{
		// Two lives block the offer even with the lucky seed.
		Assert.False(RefillShown(2, true));
		// One life with the unlucky seed shows nothing and starts no cooldown.
		Assert.False(RefillShown(1, false));
		Assert.False(PlayerPrefs.HasKey(TimerKey));
		Assert.True(RefillShown(1, true));
		Assert.True(PersitantTimers.getPassedSeconds(TimerKey) < 5f);
		// Right after a shown offer, the cooldown blocks it even at 0 lives.
		Assert.False(RefillShown(0, true));

		// A stamp more than 10 hours old lets the offer show again.
		PlayerPrefs.SetString(TimerKey, DateTime.UtcNow.AddHours(-10.1).Ticks.ToString());
		Assert.True(RefillShown(0, true));
	}
}
