using UnityEngine;

public class ObjectiveConditionAirTime : ObjectiveCondition
{
	public int airTime = 1;
	
	private bool _wasCompleted = false;

	public override string getConditionId ()
	{
		return "airtime";
	}

	protected override float getCompletionRatio ()
	{
		// Uses the highest air time reached in the run, not the current one, so the goal stays met
		// after landing.
		float ratio = Character.script.highestAirTime >= airTime ? 1f : 0f;
		if(ratio == 1f)
		{
			// Once set, the flag is never cleared by this class.
			_wasCompleted = true; // stop the progress string from showing 0 airtime when resetting the level after completing.
		}
		return ratio;
	}

	public override string getInLevelProgressString ()
	{
		float airTime = Character.script.getCurrAirtime();

		if (airTime > this.airTime) {
			airTime = this.airTime;
		}

		if (_wasCompleted)
		{
			airTime = this.airTime; //we don't want it to say '1.2 ' after we complte. We want it to say '1 '
		}

		// Shows the seconds still needed, to one decimal. For example, a goal of 3 with 1.25 s in
		// the air shows "1.8秒".
		string progress = (this.airTime - airTime).ToString ("N1") + "秒" ;
		
		return progress;
	}
	
	public override bool canRealtimeValidate ()
	{
		return true;
	}
	
}
