/*
 * Ties a level tile's objective icons to the saved progress. updateStatus looks up the tile's
 * objective list by scene name and hands the icons its entries in order. It then activates each
 * icon whose objective ProgressManager holds cleared for the tile's level id.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The objective icons of a level tile: each shows whether the saved progress holds its objective
/// cleared.
/// </summary>
public class LSItemObjectives : MonoBehaviour {

	[SerializeField]
	private ObjectiveCollection _collection;

	public void updateStatus(){
		// Falls back to the shared collection when the field was left unset.
		if( _collection == null ){
			_collection = PersistentData.getCollection( "ObjectiveCollection" ) as ObjectiveCollection;
		}
		LSLevelItem level = GetComponentInParent<LSLevelItem>();
		List<ObjectiveDTO> dtos = _collection.getCollectionBySceneName( level.getSceneName() ).list;
		LSObjectiveItem[] items = GetComponentsInChildren<LSObjectiveItem>( true );
		for( int i = 0; i < items.Length; i++ ){
			// Icons beyond the list get no entry and are shown inactive; with three icons and two
			// objectives, the third stays off.
			items[i].dto = i < dtos.Count ? dtos[i] : null;
			if( items[i].dto != null && ProgressManager.script.objectiveProgress.isObjectiveCleared( level.getLevelId(), items[i].dto.id ) ){
				items[i].activate();
			}else{
				items[i].deactivate();
			}
		}
	}

	public bool isAllObjectivesCleared(){
		foreach( LSObjectiveItem item in GetComponentsInChildren<LSObjectiveItem>( true ) ){
			if( ! item.isComplete ){
				return false;
			}
		}
		return true;
	}
}
