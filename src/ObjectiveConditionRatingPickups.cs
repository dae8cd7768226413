/*
 * Condition scored as the fraction of pickups collected; it can be checked live.
 */
using UnityEngine;

public class ObjectiveConditionRatingPickups : ObjectiveCondition
{
	public int _totalPickups = 3;
	
	public override string getConditionId ()
	{
		return "pickups";
	}
	
	protected override float getCompletionRatio ()
	{
		// The float cast avoids integer division: 2 of 3 gives about 0.67 rather than 0, and more
		// pickups than _totalPickups give a ratio above 1.
		float ratio = ((float)Character.script.pickups / _totalPickups);
		return ratio;
	}
	
	public override string getInLevelProgressString ()
	{
		string progress = Character.script.pickups + "/" + _totalPickups;
		
		return progress;
	}
	
	public override bool canRealtimeValidate ()
	{
		return true;
	}
}
