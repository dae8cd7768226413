/*
 * Scene-level MonoBehaviour that gathers the Objective components under it and tracks which were
 * already saved as completed. It polls the unsaved, live-checkable objectives every 0.2 seconds
 * and raises onObjectiveCompleted once for each objective as it completes. Awake sets the static
 * scriptParent and fills objectives; Start, which runs after it, reads saved state and picks the
 * objectives to poll. MarkCompletedObjectivesAsCompleted writes results through
 * saveObjectiveAsCompleted. In this class both persistence hooks report nothing saved and store
 * nothing, so subclasses supply the storage.
 */
using UnityEngine;
using System.Collections.Generic;

public class Objectives : MonoBehaviour
{
	/// <summary>
	/// Holds the instance that ran Awake most recently.
	/// </summary>
	public static Objectives scriptParent;
	public delegate void ObjectiveEvent (Objective objective);
	public event ObjectiveEvent onObjectiveCompleted;
	
	[HideInInspector]
	public List<Objective> objectivesCompletedOnForehand;
	[HideInInspector]
	public List<Objective> objectives = new List<Objective> ();
	
	public List<Objective> _allObjectives;
	private List<Objective> _objectivesToCalculateRuntime;

	public virtual void Awake ()
	{
		scriptParent = this;
		objectives = getAllObjectives ();
		if(AdvManager.script != null)
		{
			AdvManager.script.HideBannerAdv ();
		}
	}

	public virtual void Start ()
	{
		objectivesCompletedOnForehand = getObjectivesCompletedOnForehand ();

		// Only objectives not yet saved as completed, and whose conditions all allow live checks,
		// are polled.
		_objectivesToCalculateRuntime = getNeverCompletedObjectives (true);

		if (_objectivesToCalculateRuntime.Count > 0) {
			// Polling starts 0.2 seconds after Start and repeats every 0.2 seconds; if nothing
			// needs polling, it is never scheduled.
			InvokeRepeating ("customUpdate", 0.2f, 0.2f);
		}
	}

	private List<Objective> getObjectivesCompletedOnForehand ()
	{
		List<Objective> converted = new List<Objective> ();

		var numberOfObjectives = objectives.Count;
		var objective = default(Objective);
		for (int i = 0; i < numberOfObjectives; i++) {
			objective = objectives [i];
			// Application.loadedLevelName is the current scene, so saved state is looked up by
			// scene and objective id.
			if(isObjectiveSavedAsCompleted(Application.loadedLevelName, objective.getId()))
				converted.Add(objective);
		}

		return converted;
	}

	public bool wasObjectiveCompletedOnForehand (Objective target)
	{
		var index = objectivesCompletedOnForehand.IndexOf (target);
		return index == -1 ? false : true;
	}
	
	//custom update
	private void customUpdate ()
	{   
		determineRealtimeCompletedObjectives ();
	}
	
	private void determineRealtimeCompletedObjectives()
	{
		var numberOfObjectives = _objectivesToCalculateRuntime.Count;
		var objective = default(Objective);
		for (int i = 0; i < numberOfObjectives; i++) {
			objective = _objectivesToCalculateRuntime [i];

			if(objective.isCompleted ())
			{
				// RemoveAt shifts later items down, so the count and index are both decremented to
				// check the item now at i; each objective is therefore reported only once.
				_objectivesToCalculateRuntime.RemoveAt(i);
				numberOfObjectives--;
				i--;

				if(onObjectiveCompleted != null)
				{
					onObjectiveCompleted( objective );
				}
			}
		}
	}
	
	private List<Objective> getNeverCompletedObjectives (bool onlyRealtimeValidatable = false)
	{
		List<Objective> convertedObjectives = new List<Objective> ();
		
		var numberOfObjectives = objectives.Count;
		var objective = default(Objective);
		for (int i = 0; i < numberOfObjectives; i++) {
			objective = objectives [i];

			if(onlyRealtimeValidatable)
			{
				if(!objective.canRealtimeValidate())
					continue;
			}
			if(!isObjectiveSavedAsCompleted(Application.loadedLevelName, objective.getId()))
				convertedObjectives.Add(objective);
		}
		
		return convertedObjectives;
	}
	
	public List<Objective> GetAllCompletedObjectives ()
	{
		List<Objective> convertedObjectives = new List<Objective> ();
		
		foreach(Objective objective in _allObjectives)
		{
			// Lists objectives completed in this run but not yet saved; it reads _allObjectives
			// directly, which Awake fills.
			if(objective.isCompleted() && !isObjectiveSavedAsCompleted(Application.loadedLevelName, objective.getId()))
				convertedObjectives.Add(objective);
		}
		
		return convertedObjectives;
	}

	public void MarkCompletedObjectivesAsCompleted ()
	{
		// All unsaved objectives are checked, not only the polled ones, so conditions that cannot
		// be checked live are saved here too.
		List<Objective> objectives = getNeverCompletedObjectives ();
		int numberOfObjectives = objectives.Count;
		var obj = default(Objective);
		for (int i = 0; i < numberOfObjectives; i++) {
			obj = objectives [i];
			if(obj.isCompleted())
			{
				saveObjectiveAsCompleted(Application.loadedLevelName, obj.getId());
			}	
		}
	}
	
	public float getTotalCompletetionRatio ()
	{
		List<Objective> objectives = getAllObjectives ();
		int numberOfObjectives = objectives.Count;
		var objective = default(Objective);
		int completed = 0;
		for (int i = 0; i < numberOfObjectives; i++) {
			objective = objectives [i];
			
			// An objective counts whether it is completed now or was saved earlier; for example, 1
			// saved and 1 live out of 4 gives 0.5.
			if(objective.isCompleted() || isObjectiveSavedAsCompleted(Application.loadedLevelName, objective.getId()))
				completed++;
		}

		return (1f / numberOfObjectives) * completed;
	}
	
	public float getRemainingObjectivesCount ()
	{
		List<Objective> objectives = getAllObjectives ();
		int numberOfObjectives = objectives.Count;
		var objective = default(Objective);
		// Starts from the total and subtracts each completed or saved objective, so 4 with 3 done
		// gives 1, returned as a float.
		float remaining = numberOfObjectives;
		for (int i = 0; i < numberOfObjectives; i++) {
			objective = objectives [i];
			
			if(objective.isCompleted() || isObjectiveSavedAsCompleted(Application.loadedLevelName, objective.getId()))
				remaining--;
		}
		
		return remaining;
	}
	
	protected virtual bool isObjectiveSavedAsCompleted (string sceneName, string objectiveId)
	{
		return false;
	}
	
	protected virtual void saveObjectiveAsCompleted (string sceneName, string objectiveId)
	{
	}

	public bool hasObjectiveWithCondition (System.Type type)
	{
		List<Objective> objectives = getAllObjectives ();
		
		int numberOfObjectives = objectives.Count;
		Objective obj = default(Objective);
		for (int i = 0; i < numberOfObjectives; i++) {
			obj = objectives [i];
			
			// Looks on the objective's own GameObject, where getConditions also finds its
			// condition components.
			if (obj.GetComponent (type) != null) {
				return true;
			}
		}
		
		return false;
	}

	public List<Objective> getAllObjectives ()
	{
		// The cached list is reused unless it is empty or its first entry compares equal to null,
		// which is also true for a destroyed Unity object; in those cases it is rebuilt from the
		// children.
		if (_allObjectives != null && _allObjectives.Count != 0 && _allObjectives [0] != null) {
			return _allObjectives;
		} else {
			_allObjectives = new List<Objective> ();
			// GetComponentsInChildren includes this GameObject and, by default, only active
			// children.
			Objective[] childObjectives = GetComponentsInChildren<Objective> ();
			
			int numberOfObjectives = childObjectives.Length;
			for (int i = 0; i < numberOfObjectives; i++) {
				_allObjectives.Add(childObjectives [i]);
			}
			
			return _allObjectives;
		}
	}
}
