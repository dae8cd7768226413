/*
 * Condition met once Character.script.flips reaches minFlips. It scores all-or-nothing and can be
 * checked live.
 */
using UnityEngine;

public class ObjectiveConditionFlips : ObjectiveCondition
{
	public int minFlips = 5;
	
	public override string getConditionId ()
	{
		return "minflips";
	}
	
	protected override float getCompletionRatio ()
	{
		float ratio = Character.script.flips >= minFlips ? 1f : 0f;
		
		return ratio;
	}

	public override string getInLevelProgressString ()
	{
		// The count is not capped; for example, 7 flips against 5 shows "7/5".
		string progress = Character.script.flips + "/" + minFlips;
		
		return progress;
	}
	
	public override bool canRealtimeValidate ()
	{
		return true;
	}
}
