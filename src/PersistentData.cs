using UnityEngine;

public class PersistentData : MonoBehaviour
{
	[HideInInspector]
	public string sceneName;// the unity scene name
	public string id;

	public virtual void onBeforeSave ()
	{
		// this method gets called by the data manager before it saves this data
	}

	public static ScriptableObject getCollection (string className)
	{
		// Loads from Resources/PersistentData/<className>. The result is null if the asset is
		// missing or is not a ScriptableObject.
		return Resources.Load ("PersistentData/"+className) as ScriptableObject;
	}
}
