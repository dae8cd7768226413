/*
 * Reads and writes gate and objective progress through the save system. Each gate is one boolean
 * per lock id. Every cleared objective is a key in one saved dictionary, so the number of cleared
 * objectives is that dictionary's size. Lock items passed to storeLockId are held only in memory,
 * by lock id.
 */
using System.Collections.Generic;

/// <summary>
/// Saved opened gates and cleared objectives; all cleared objectives are kept in one saved
/// dictionary keyed "levelId_objectiveId".
/// </summary>
public class ObjectiveProgress
{
	private const string clearedObjectivesId = "cleared_objectives";

	private Dictionary<int, LSLockItem> _locks = new Dictionary<int, LSLockItem> ();

	public void storeLockId (LSLockItem lockItem)
	{
		_locks [lockItem.lockId] = lockItem;
	}

	public bool isGateOpened (int lockId)
	{
		return SaveDataManager.getSystem ().getBoolean ("gate_opened_" + lockId);
	}

	public void gateOpened (int lockId)
	{
		SaveDataManager.getSystem ().setBoolean ("gate_opened_" + lockId, true);
	}

	public int numOfClearedObjectives ()
	{
		return SaveDataManager.getSystem ().getDictionary (clearedObjectivesId).Count;
	}

	public bool isObjectiveCleared (int levelId, string objectiveId)
	{
		return SaveDataManager.getSystem ().getDictionary (clearedObjectivesId).ContainsKey (levelId + "_" + objectiveId);
	}

	public void clearObjective (int levelId, string objectiveId)
	{
		// Objective "pickups" of level 2 is stored under key 2_pickups; clearing it again rewrites
		// the same key, so the count does not change.
		SaveDataManager.getSystem ().setDictionaryValue (clearedObjectivesId, levelId + "_" + objectiveId, "1");
	}
}
