/*
 * Builds readable objective titles and descriptions from a fixed lookup table. An Objective's
 * conditions are reduced to their type names, minus "ObjectiveCondition", and matched against each
 * entry's id set regardless of order. The public fields of each condition are then read by
 * reflection and filled into the entry's text placeholders. The single table instance is created
 * lazily on first use.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class ObjectiveDescription {
	
	public string[] id;
	public string description;
	public string name;
	
	public string nameReplaced;
	public string descriptionReplaced;
	
	public ObjectiveDescription( string[] id, string name, string description ){
		this.id = id;
		this.name = name;
		this.description = description;
	}
}

public class ObjectivesDescriptions{
	/// <summary>
	/// A lazily created single instance, so the table is built once and shared.
	/// </summary>
	private static ObjectivesDescriptions _instance = null;
	
	private List<ObjectiveDescription> _descriptions;
	
	public ObjectivesDescriptions (){
		Debug.Log("[ObjectivesDescription] creating list!");
		_descriptions = new List<ObjectiveDescription>();
		
		_descriptions.Add( new ObjectiveDescription( new string[]{"RatingPickups"}, "Collect all crystals", "Get all pickups and bring them out of the level!") );
		_descriptions.Add( new ObjectiveDescription( new string[]{"Jumps"}, "Maximum [maxJumps] jump(maxJumps,s)", "Use no more than [maxJumps] jump(maxJumps,s)") );
		_descriptions.Add( new ObjectiveDescription( new string[]{"MinJumps"}, "More than [minJumps] jump(minJumps,s)", "Jump more than [minJumps] time(minJumps,s)") );
		_descriptions.Add( new ObjectiveDescription( new string[]{"Rubble"}, "Clear rubble", "Push rubble of the platforms") );
		_descriptions.Add( new ObjectiveDescription( new string[]{"CompletionTime"}, "Complete in [timeInSec] seconds", "Complete level in [timeInSec] seconds") );
		_descriptions.Add( new ObjectiveDescription( new string[]{"Flips"}, "More than [minFlips] flip(minFlips,s)", "Flip [minFlips] time(minFlips,s)") );
		_descriptions.Add( new ObjectiveDescription( new string[]{"AirTime"}, "Air time", "Do a [airTime] second jump") );
	}
	
	public static ObjectivesDescriptions getInstance(){
		if( _instance == null ){
			_instance = new ObjectivesDescriptions();
		}
		return _instance;
	}
	/**
	 * Gets description from objective given.
	 */
	public ObjectiveDescription getDescriptionFromOjective( Objective objective ){
		// The matched entry is the shared table object itself, so each call overwrites its
		// nameReplaced and descriptionReplaced fields for every holder.
		ObjectiveDescription description = findDescription( objective );
		if( description != null ){
			description.nameReplaced = replacePlaceholders( description.name, objective );
			description.descriptionReplaced = replacePlaceholders( description.description, objective );
		}
		return description;
	}
	/**
	 * Replace variable placehodlers in the text with real values from the objective (filled out in editor)
	 */
	private string replacePlaceholders( string description, Objective objective ){
		List<ObjectiveCondition> conditions = objective.getConditions();
		
		for (int i = 0, len = conditions.Count; i < len; i++) {
			ObjectiveCondition condition = conditions[ i ];
			
			// Every public field of the condition becomes a possible placeholder under its own
			// field name.
			FieldInfo[] fields = condition.GetType().GetFields();
			for (int j = 0, len2 = fields.Length; j < len2; j++) {
				FieldInfo info = fields[ j ];
				var name = info.Name;
				object value = info.GetValue( condition );
				
				// A field value of 1 removes "(name,s)", and any other value turns it into "s".
				// For example, maxJumps 1 makes "Maximum 1 jump", and maxJumps 3 makes "Maximum 3
				// jumps".
				description = description.Replace("[" + name + "]", value.ToString() );
				if( value.ToString() == "1" ){
					description = description.Replace("(" + name + ",s)", string.Empty );
				}else{
					description = description.Replace("(" + name + ",s)", "s" );
				}
			}
		}
		return description;
	}
	/**
	 * Get description for an objective from list.
	 */
	private ObjectiveDescription findDescription( Objective objective ){
		// Returns the first table entry whose ids match, or null if none match.
		List<string> id = getId( objective );
		for (int i = 0, len = _descriptions.Count; i < len; i++) {
			ObjectiveDescription description = _descriptions[ i ];
			if( matches( id, description.id ) ){
				return description;
			}
		}
		return null;
	}
	/**
	 * Checks if the objective conditions id matches the id in the description list
	 */
	private bool matches( List<string> id1, string[] id2 ){
		// Match requires equal counts and every table id present in the list, so order does not
		// matter.
		if( id1.Count != id2.Length ){
			return false;
		}
		for (int i = 0, len = id2.Length; i < len; i++) {
			if( id1.Contains ( id2[ i ] ) == false ){
				return false;
			}
		}
		return true;
	}
	/**
	 * Get the objective condition object id from the objective object.
	 */
	private List<string> getId( Objective objective ){
		List<ObjectiveCondition> conditions = objective.getConditions();
		int len = conditions.Count;
		List<string> id = new List<string>();
		
		for (int i = 0; i < len; i++) {
			// For example, a condition type named JumpsObjectiveCondition gives the id "Jumps".
			id.Add( conditions[ i ].GetType().ToString().Replace( "ObjectiveCondition", string.Empty ) );
		}
		
		return id;
	}
	
}
