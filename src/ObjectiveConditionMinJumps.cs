/*
 * Condition met once jumps reach minJumps. It scores all-or-nothing and can be checked live.
 */
using UnityEngine;

public class ObjectiveConditionMinJumps : ObjectiveCondition
{
	public int minJumps = 3;
	
	public override string getConditionId ()
	{
		return "minjumps";
	}
	
	protected override float getCompletionRatio ()
	{
		float ratio = Character.script.jumps >= minJumps ? 1f : 0f;
		return ratio;
	}

	public override string getInLevelProgressString ()
	{
		// Unlike the flips condition, the shown count goes through MathUtils.limitIntToMax with
		// minJumps before formatting.
		var currJumps = MathUtils.limitIntToMax(Character.script.jumps, minJumps);
		string progress = currJumps + "/" + minJumps;
		return progress;
	}
	
	public override bool canRealtimeValidate ()
	{
		return true;
	}
}
