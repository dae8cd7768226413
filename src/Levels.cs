using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The ordered level scene names; a level's id is its 1-based place in the list.
/// </summary>
public class Levels : MonoBehaviour
{
	public static Levels script;

	public List<string> levelSceneNames = new List<string> ();
	public bool isSeetOutVideo;

	public void Awake ()
	{
		script = this;
	}

	public int getIdForLevel (string sceneName)
	{
		int index = levelSceneNames.IndexOf (sceneName);
		return index == -1 ? -1 : index + 1;
	}
}
