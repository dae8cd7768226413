using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// HUD entry of one objective: its name and its conditions' live progress.
/// </summary>
public class InGameObjective : MonoBehaviour
{
	public Image image;
	public Text nameText;
	public Text progressText;

	private Objective _objective;

	public void SetObjective (Objective objective)
	{
		_objective = objective;
		nameText.text = objective.objectiveName;
	}

	public void Update ()
	{
		List<string> progress = new List<string> ();
		foreach (ObjectiveCondition condition in _objective.getConditions ()) {
			progress.Add (condition.getInLevelProgressString ());
		}
		progressText.text = string.Join (" ", progress);
	}
}
