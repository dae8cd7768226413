/*
 * A serializable objective record with coin rewards and a target amount. Its title and description
 * are looked up by localization key.
 */
using System;
using UnityEngine;
using I2.Loc;

[Serializable]
public class ObjectiveDTO : PersistentDataEntry {
	public int coinReward;
	public int coinRewardOnRepeat;
	public int objectiveAmount;
	public string objectiveName;
	public string objectiveDescription;
	public string sceneName;
	public string id;
	
	
	public string GetName( int amount = 0 ){
		// The key is "Quests/" plus id plus "title". For example, id "q1" looks up
		// "Quests/q1title", with {{AMOUNT}} replaced by objectiveAmount.
		return ScriptLocalization.Get( "Quests/" + id + "title" ).Replace("{{AMOUNT}}", objectiveAmount.ToString());
	}
	
	public string GetDescription( int amount = 0 ){
		return ScriptLocalization.Get( "Quests/" + id + "desc" ).Replace("{{AMOUNT}}", objectiveAmount.ToString());
	}
}
