/*
 * An Objectives subclass that exposes itself through a static script field set in Awake. It picks
 * random objectives and looks them up by id. Completed state is saved and read through
 * ProgressManager, keyed by the level id that Levels gives for the scene name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ValtatorObjectives : Objectives {
	
	public static ValtatorObjectives script;
	
	public override void Awake(){
		base.Awake();
		script = this;
	}
	
	public override void Start(){
		base.Start();
	}
	
	public Objective GetRangeNoSavedObjectives(){
		List<Objective> list = new List<Objective>();
		foreach (Objective objective in _allObjectives) {
			// Keeps only the objectives of the loaded level that are not yet saved as cleared.
			if( isObjectiveSavedAsCompleted( Application.loadedLevelName, objective.getId() ) == false ){
				list.Add( objective );
			}
		}
		
		// Returns null when every objective is already cleared.
		if( list.Count == 0 ){
			return null;
		}
		
		// The int Range excludes Count, so the index stays inside the list.
		return list[ UnityEngine.Random.Range( 0, list.Count ) ];
	}
	
	public string GetRangeObjectiveID()	{
		
		return _allObjectives[ UnityEngine.Random.Range( 0, _allObjectives.Count ) ].getId();
	}
	
	public Objective GetObjectToID( string ID )	{
		// A linear search that returns the first objective with an equal id, or null.
		for( int i =0, len = _allObjectives.Count; i < len; i ++){
			if( _allObjectives[i].getId() == ID ){
				return _allObjectives[i];
			}
		}
		return null;
	}
	
	protected override bool isObjectiveSavedAsCompleted( string sceneName, string objectiveId ){
		// The scene name is turned into a level id first, because progress is stored by level id.
		int levelId = Levels.script.getIdForLevel( sceneName );
		return ProgressManager.script.objectiveProgress.isObjectiveCleared( levelId, objectiveId );
	}
	
	protected override void saveObjectiveAsCompleted( string sceneName, string objectiveId ){
		int levelId = Levels.script.getIdForLevel( sceneName );
		ProgressManager.script.objectiveProgress.clearObjective( levelId, objectiveId );
	}

}
