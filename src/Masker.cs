/*
 * Applies or removes a sprite mask on the transforms listed by a Maskable. mask has MaterialUtils
 * save each item's materials recursively, then the SpriteMask found on the child named "mask"
 * updates the item. unMask has MaterialUtils reset the same items. Null lists and null entries are
 * skipped.
 */
using UnityEngine;
using System.Collections.Generic;


public class Masker : MonoBehaviour {
	[HideInInspector]
	public SpriteMask spriteMask;
	
	
	public virtual void Awake(){
		spriteMask = transform.Find( "mask" ).GetComponent<SpriteMask>();
	}
	
	public void mask( Maskable target ){
		List<Transform> items = target.items;
		if( items == null ){
			return;
		}
		
		for (int i = 0, len = items.Count; i < len; i++) {
			Transform item = items[ i ];
			
			if( item == null ){
				continue;
			}
			
			// Materials are saved before the SpriteMask touches the item, so unMask has stored
			// state to restore.
			MaterialUtils.saveMaterialRecursively( item );
			spriteMask.updateSprites( item );
		}
	}
	
	public void unMask( Maskable target ){
		List<Transform> items = target.items;
		if( items == null ){
			return;
		}
		
		for (int i = 0, len = items.Count; i < len; i++) {
			Transform item = items[ i ];
			
			if( item == null ){
				continue;
			}
			
			MaterialUtils.resetMaterialRecursively( item );
		}
	}
}
