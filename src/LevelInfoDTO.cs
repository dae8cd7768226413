/*
 * A serializable record of one level's name, flags, tip, scene and id.
 */
using System;
using UnityEngine;
using I2.Loc;

[Serializable]
public class LevelInfoDTO  : PersistentDataEntry{
	public LocalizedString levelName;
	public bool isFree;
	public string tip;
	public bool isBoss;
	public string sceneName;
	public string id;
}
