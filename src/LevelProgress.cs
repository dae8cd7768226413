/// <summary>
/// Saved unlocks of the levels; level 1 is always unlocked.
/// </summary>
public class LevelProgress
{
	public void unlockLevel (int levelId)
	{
		SaveDataManager.getSystem ().setBoolean (getKey (levelId), true);
	}

	public bool isLevelUnlocked (int levelId)
	{
		return levelId == 1 || SaveDataManager.getSystem ().getBoolean (getKey (levelId));
	}

	private string getKey (int levelId)
	{
		return "level_unlocked_" + levelId;
	}
}
