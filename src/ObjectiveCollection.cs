/*
 * ScriptableObject asset listing ObjectiveDTO entries. It supports lookup by scene name plus id
 * through a lazily built dictionary, and filtering into a new collection for one scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectiveCollection : ScriptableObject
{
	public List<ObjectiveDTO> list = new List<ObjectiveDTO>();
	
	private Dictionary<string, ObjectiveDTO> _idToItem;

	
	public void addDTO(ObjectiveDTO dto)
	{
		this.list.Add(dto);
	}
	
	public ObjectiveDTO getItemById (string sceneName, string id)
	{
		// The dictionary is built once, so DTOs added after the first lookup are missing from it.
		if (_idToItem == null) {
			createIdToItem ();
		}
		
		// The scene and id are joined with an underscore, so scene "Forest" and id "7" look up
		// "Forest_7".
		var key = sceneName + "_" + id;
		if (!_idToItem.ContainsKey(key)) {
			return null;
		}
		return _idToItem [key];
	} 
	
	public ObjectiveCollection getCollectionBySceneName (string sceneName)
	{
		// The result holds the same DTO references, filtered by an exact match on sceneName.
		ObjectiveCollection collection = ScriptableObject.CreateInstance("ObjectiveCollection") as ObjectiveCollection;
		
		int numberOfItems = list.Count;
		ObjectiveDTO item = default(ObjectiveDTO);
		for (int i = 0; i < numberOfItems; i++) {
			item = list[i];
			
			if(item.sceneName == sceneName)
			{
				collection.addDTO(item);
			}
		}
		
		return collection;
	}
	
	private void createIdToItem ()
	{
		_idToItem = new Dictionary<string, ObjectiveDTO> ();
		
		int numberOfItems = list.Count;
		ObjectiveDTO item = default(ObjectiveDTO);
		for (int i = 0; i < numberOfItems; i++) {
			item = list [i];
			var key = item.sceneName+"_"+item.id;
			if (!_idToItem.ContainsKey (key)) {
				// When two entries share a scene and id, the first one in the list is kept.
				_idToItem.Add (key, item);
			}
		}
	}
}
