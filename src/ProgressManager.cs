using UnityEngine;

/// <summary>
/// Gives the scene's scripts the saved level, gate and objective progress.
/// </summary>
public class ProgressManager : MonoBehaviour
{
	public static ProgressManager script;

	public LevelProgress levelProgress;
	public ObjectiveProgress objectiveProgress;

	void Awake ()
	{
		script = this;
		levelProgress = new LevelProgress ();
		objectiveProgress = new ObjectiveProgress ();
	}
}
