/*
 * PersistentData subclass carrying two sample fields with default values.
 */
using UnityEngine;

public class PersistentDataTest : PersistentData {
	public string testData = "hej";
	public float testAmount = 2;
	
}
