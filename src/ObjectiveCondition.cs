using UnityEngine;

/// <summary>
/// Base of an objective's conditions; holds no public fields, as ObjectiveDescription reads them all.
/// </summary>
public abstract class ObjectiveCondition : MonoBehaviour
{
	public abstract string getConditionId ();

	protected abstract float getCompletionRatio ();

	public float completionRatio ()
	{
		return getCompletionRatio ();
	}

	public abstract string getInLevelProgressString ();

	public virtual bool canRealtimeValidate ()
	{
		return false;
	}

	public virtual bool isFailed ()
	{
		return false;
	}
}
