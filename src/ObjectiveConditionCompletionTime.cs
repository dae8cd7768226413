/*
 * Condition for finishing within timeInSec seconds of play time, read from Character.script. It
 * shows a countdown as progress and fails once the limit is passed.
 */
using UnityEngine;

public class ObjectiveConditionCompletionTime : ObjectiveCondition
{
	public int timeInSec = 10;
	
	public override string getConditionId ()
	{
		return "completiontime";
	}
	
	public override string getInLevelProgressString ()
	{
		float timeLeft = timeInSec - Character.script.getTimePlayed ();
		if(timeLeft < 0)
		{
			// Clamped at zero so the countdown, shown with one decimal place, never goes negative.
			timeLeft = 0;	
		}
		
		string progress = timeLeft.ToString("F1") + "秒";
		return progress;
	}
	
	protected override float getCompletionRatio ()
	{
		float timePlayed = Character.script.getTimePlayed();
		if(timePlayed < 0)
			return 0;
		
		float ratio = timePlayed / timeInSec;
		
		if(ratio < 0)
			ratio = 0;
		else if(ratio > 1)
			ratio = 1;
		
		// Returns 1 while play time is under the limit and 0 once it reaches it; for example, 4 of
		// 10 seconds gives a ratio of 0.4, so the result is 1.
		if(ratio < 1)
			return 1;
			
		return 0;
	}
	
	public override bool isFailed ()
	{
		float timePlayed = Character.script.getTimePlayed();
		// The comparison is strictly greater, so exactly timeInSec seconds is not yet failed.
		if(timePlayed > timeInSec)
			return true;
		
		return false;
	}
}
