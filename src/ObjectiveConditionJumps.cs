/*
 * Allows at most maxJumps jumps: met at or under the limit, failed above it, with progress shown
 * as jumps over maxJumps.
 */
using UnityEngine;

public class ObjectiveConditionJumps : ObjectiveCondition
{
	public int maxJumps = 10;
	
	public override string getConditionId ()
	{
		return "jumps";
	}
	
	public override string getInLevelProgressString ()
	{
		string progress = Character.script.jumps + "/" + maxJumps;
		return progress;
	}
	
	protected override float getCompletionRatio ()
	{
		// Exactly maxJumps still counts as met; for example, 10 of 10 gives 1.
		float ratio = Character.script.jumps <= maxJumps ? 1f : 0f;

		return ratio;
	}
	
	public override bool isFailed ()
	{
		return Character.script.jumps > maxJumps;
	}
}
