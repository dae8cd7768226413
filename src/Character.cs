/*
 * Keeps the player's run counters for the current scene. Update adds frame time to the current air
 * time while isInAir is set and raises highestAirTime to match. Awake counts tries in statics that
 * outlive the scene: reloading the same scene adds one, and any other scene restarts the count at
 * one. GoOnAccounts instantiates the objectives screen, which loads the level selector once it
 * reports its objectives shown.
 */
using UnityEngine;

/// <summary>
/// The player's run stats, set by the game as it plays.
/// </summary>
public class Character : MonoBehaviour
{
	public static Character script;

	private static string _triesSceneName;
	private static int _tries;

	public ObjectivesScreen objectivesScreenPrefab;

	public int jumps;
	public int flips;
	public int pickups;
	public float highestAirTime;
	public bool isInAir;

	private float _currAirtime;

	public void Awake ()
	{
		script = this;
		if (_triesSceneName == Application.loadedLevelName) {
			_tries++;
		} else {
			_triesSceneName = Application.loadedLevelName;
			_tries = 1;
		}
	}

	public void Update ()
	{
		if (!isInAir) {
			// Landing resets only the current air time; highestAirTime keeps the best, so 1.3 s in
			// the air followed by landing still leaves 1.3.
			_currAirtime = 0;
			return;
		}
		_currAirtime += Time.deltaTime;
		if (_currAirtime > highestAirTime) {
			highestAirTime = _currAirtime;
		}
	}

	public static int GetTries ()
	{
		return _tries;
	}

	public float getCurrAirtime ()
	{
		return _currAirtime;
	}

	public float getTimePlayed ()
	{
		return Time.timeSinceLevelLoad;
	}

	public void GoOnAccounts ()
	{
		ObjectivesScreen screen = Instantiate (objectivesScreenPrefab);
		screen.onObjectivesShown = goToLevelSelector;
		screen.ShowCompletedObjectives ();
	}

	private void goToLevelSelector ()
	{
		Application.LoadLevel ("levelselector");
	}
}
