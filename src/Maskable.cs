/*
 * Holds the list of transforms that a Masker masks and unmasks.
 */
using UnityEngine;
using System.Collections.Generic;

public class Maskable : MonoBehaviour {
	public List<Transform> items = new List<Transform>();
	
	
	public void addItem( Transform item ){
		items.Add( item );
	}
}
