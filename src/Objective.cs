/*
 * Objective component whose state comes from the ObjectiveCondition components on the same
 * GameObject. It is completed when every condition's completionRatio reaches 1, fails when any
 * condition reports failure, and can be polled live only if every condition allows it. Its id is
 * built from the condition ids, cached, and copied into the persisted id field before saving.
 */
using UnityEngine;
using System.Collections.Generic;

public class Objective : PersistentData
{
	public string objectiveName;
	public string objectiveDescription;
	public int coinReward = 50;
	public int coinRewardOnRepeat = 10;
	/// <summary>
	/// Placeholder value; while _id is empty or equal to this, getId rebuilds it from the
	/// conditions.
	/// </summary>
	private string _id = "unique_id_for_level";

	/// <summary>
	/// When true, isCompleted returns true without checking the conditions.
	/// </summary>
	public bool _isCCompleted;

	List<ObjectiveCondition> _conditions;

	public override void onBeforeSave ()
	{
		// the id based on the conditions are not correct when it's saved to the data file
		// so we generate it now

		id = getId ();
	
		// find the change in texts
		ObjectiveDescription description = ObjectivesDescriptions.getInstance ().getDescriptionFromOjective (this);
		// Without a matching description, the current name and description are kept.
		if (description != null) {
			objectiveName = description.nameReplaced;
			objectiveDescription = description.descriptionReplaced;
		}
	}

	public string getId ()
	{
		// _id is set only here, so once built it is never rebuilt.
		if (string.IsNullOrEmpty (_id) || _id == "unique_id_for_level") {
			List<ObjectiveCondition> conditions = getConditions ();
			int numberOfItems = conditions.Count;
			_id = string.Empty;
			for (int i = 0; i < numberOfItems; i++) {
				// Joins condition ids in component order with underscores; for example, a flips
				// condition followed by a jumps condition gives "minflips_jumps".
				_id += conditions [i].getConditionId ();
				if (i != numberOfItems - 1) {
					_id += "_";
				}
			}
		}
		return _id;
	}
	
	public bool isCompleted ()
	{
		
		if(_isCCompleted == true)
		{
			return true;
		}
		
		List<ObjectiveCondition> conditions = getConditions ();
		// With no conditions the loop is skipped, so the objective counts as completed.
		int numberOfItems = conditions.Count;
		
		for (int i = 0; i < numberOfItems; i++) {			
			
			ObjectiveCondition condition = conditions [i];
			if (condition.completionRatio () < 1) {
				return false;
			}
		}
		
		return true;
	}
	
	public bool isFailed ()
	{
		List<ObjectiveCondition> conditions = getConditions ();
		int numberOfItems = conditions.Count;
		for (int i = 0; i < numberOfItems; i++) {
			ObjectiveCondition condition = conditions [i];

			// Stops at the first failed condition.
			if (condition.isFailed ()) {
				return true;
			}
		}
		return false;
		
	}
	
	public bool canRealtimeValidate ()
	{
		List<ObjectiveCondition> conditions = getConditions ();
		int numberOfItems = conditions.Count;
		
		for (int i = 0; i < numberOfItems; i++) {
			ObjectiveCondition condition = conditions [i];
			
			// A single condition that cannot be checked live keeps the whole objective out of
			// polling.
			if (!condition.canRealtimeValidate ()) {
				return false;
			}
		}
		
		return true;
	}
	
	public float getCompletedRatio ()
	{
		List<ObjectiveCondition> conditions = getConditions ();
		int numberOfItems = conditions.Count;
		ObjectiveCondition condition = default(ObjectiveCondition);
		float totalRatio = 0;
		for (int i = 0; i < numberOfItems; i++) {
			condition = conditions [i];
			
			totalRatio += condition.completionRatio ();
		}
		
		// The plain average of the condition ratios. For example, 1 and 0.5 give 0.75. With no
		// conditions the objective is complete (as in isCompleted), so 1.
		return numberOfItems == 0 ? 1f : (1f / numberOfItems) * totalRatio;
	}

	public List<ObjectiveCondition> getConditions ()
	{
		
		// Cached on the first call, so condition components added later are not seen.
		if (_conditions != null) {

			return _conditions;
		}

		ObjectiveCondition[] conditions = GetComponents<ObjectiveCondition> ();
		
		_conditions = new List<ObjectiveCondition> ();
		
		int numberOfItems = conditions.Length;
		ObjectiveCondition condition = default(ObjectiveCondition);
		for (int i = 0; i < numberOfItems; i++) {
			condition = conditions [i];
			_conditions.Add(condition);
		}
		
		return _conditions;
	}
}
