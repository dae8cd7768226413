/*
 * Sets up the map on Start. Each LSLevelItem under it, in hierarchy order, gets the scene name at
 * its index and the number index plus one. It is then inited, wired to open its level on click,
 * and shown cleared, unlocked or locked from the saved progress. The locked level right after the
 * one just completed plays its unlock animation. Gates are inited only after all levels.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The map's start: names, numbers and inits its level tiles and gates from the saved progress.
/// </summary>
public class LevelSelector : MonoBehaviour {

	public static LevelSelector script;

	void Awake(){
		script = this;
	}

	void Start(){
		List<string> sceneNames = Levels.script.levelSceneNames;
		int newlyCompletedId = Levels.script.getIdForLevel( SessionData.script.newlyCompeletedLevelSceneName );
		LSLevelItem[] levels = GetComponentsInChildren<LSLevelItem>( true );
		for( int i = 0; i < levels.Length; i++ ){
			LSLevelItem level = levels[i];
			// There must be at least as many scene names as tiles, or sceneNames[i] throws.
			level.setSceneName( sceneNames[i] );
			level.setLevelName( i + 1 );
			level.init();
			level.onClick += levelClicked;

			if( ProgressManager.script.levelProgress.isLevelUnlocked( level.getLevelId() ) ){
				level.unlockItem();
				if( level.isAllObjectivesCleared() ){
					level.clearItem();
					level.allObjectivesCleared();
				}else{
					level.ShowUnlockedVisual();
				}
			}else{
				level.lockItem();
				// Returning from level1 gives newlyCompletedId 1, so a still-locked level 2
				// animates; an unknown scene gives -1, and no level has id 0.
				if( level.getLevelId() == newlyCompletedId + 1 ){
					level.AnimateUnlock();
				}
			}
		}

		foreach( LSLockItem gate in GetComponentsInChildren<LSLockItem>( true ) ){
			gate.init();
			if( gate.justUnlocked ){
				gate.AnimateUnlock();
			}
		}
	}

	void levelClicked( LSLevelItem level ){
		level.gotoLevel();
	}

	public int getHighestUnlockedId(){
		// Level 1 counts as unlocked without a check, so the result is at least 1.
		int highest = 1;
		for( int id = 2; id <= Levels.script.levelSceneNames.Count; id++ ){
			if( ProgressManager.script.levelProgress.isLevelUnlocked( id ) ){
				highest = id;
			}
		}
		return highest;
	}
}
