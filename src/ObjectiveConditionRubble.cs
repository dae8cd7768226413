/*
 * Condition met once no GameObjects tagged rubble remain; progress is shown as cleared over the
 * count found at Awake.
 */
using UnityEngine;

public class ObjectiveConditionRubble : ObjectiveCondition
{
	private int _numberOfRubble;

	// Use this for initialization
	private void Awake ()
	{
		// Snapshot of the starting count; for example, 5 at start with 2 left shows "3/5".
		_numberOfRubble = getCurrNumberOfRubble ();
	}
	
	public override string getConditionId ()
	{
		return "rubble";
	}
	
	protected override float getCompletionRatio ()
	{
		int currRubble = getCurrNumberOfRubble ();
		
		float ratio = currRubble < 1 ? 1f : 0f;

		return ratio;
	}
	
	public override string getInLevelProgressString ()
	{
		string progress = (_numberOfRubble - getCurrNumberOfRubble()) + "/" + _numberOfRubble;
		
		return progress;
	}
	
	private int getCurrNumberOfRubble ()
	{
		// Searches the scene on every call, and FindGameObjectsWithTag returns only active
		// objects.
		return GameObject.FindGameObjectsWithTag ("rubble").Length;
	}
	
	public override bool canRealtimeValidate ()
	{
		return true;
	}
}
