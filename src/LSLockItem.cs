/*
 * A gate on the level-select map. It opens once enough objectives are cleared across the game and
 * at least one of its access items is cleared. On init it registers its lockId with the objective
 * progress and works out its state. The first time the gate opens, it is recorded as opened and
 * marked justUnlocked. After that, it is shown as cleared. Clicks open alert overlays, and
 * AnimateUnlock plays the visual's unlock animation before finishing through animationDone.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


[SelectionBase]
public class LSLockItem : LSitem {
	public delegate void ClickEvent();
	public event ClickEvent onClick;
	
	
	public int lockId;

	public System.Action OnUnlock;

	public LSitem[] accessItems;
	public int requiredCleared = 10;
	
	public LockGateVisual visual;

	public bool justUnlocked;

	public bool unlockMe;


	public override void init(){
		// Without a visual the item is never initialised, so it is not registered, gets no click
		// handler, and base.init is not called.
		if( visual == null ){
			return;
		}

		if( lockId == 0 ){
			Debug.LogError("Lock id on LSLockItem must not be 0! Set in inspector.");
		}

		// The lock is registered even when lockId is 0. The error above is only logged.
		ProgressManager.script.objectiveProgress.storeLockId( this );

		SetState();
		onClick += LockClicked;
		SetText();

		base.init();

		// One second later, UnlockTest plays the unlock animation if unlockMe is set.
		Invoke( "UnlockTest", 1f );
	}

	void UnlockTest(){
		if( unlockMe ){
			visual.Unlock();
		}
	}
	
	private void SetState(){
		// Both the objective count and a cleared access item are required here. If only the count
		// is met, the else branch shows the unlocked visual without clearing the item.
		if( RequirementsReached() ){
			//open the lock
			if(OnUnlock != null)
			    OnUnlock();
			_isUnlocked = true;
			clearItem();

			// The gate-opened flag separates the first opening, which is saved and marked
			// justUnlocked, from later loads, which show it as already cleared.
			if( ProgressManager.script.objectiveProgress.isGateOpened( lockId ) ){
				visual.SetCleared();
			}else{
				Debug.Log("clearing gate");
				ProgressManager.script.objectiveProgress.gateOpened( lockId );
				visual.SetUnlocked();
				justUnlocked = true;
			}

        }
        else if( ObjectivesRequirementsReached() )
        {
            visual.SetUnlocked();
        }
    }
	
	private void SetText(){
		// Example: requiredCleared is 10 and 7 objectives are cleared, so the label reads 3.
		visual.text.text = ObjectivesRemaining().ToString();
	}
	
	private bool ObjectivesRequirementsReached(){
		return ProgressManager.script.objectiveProgress.numOfClearedObjectives() >= requiredCleared;
    }

	public void checkIfCleared(){
        visual.SetAmount(ObjectivesRemaining());
		
		if( ObjectivesRequirementsReached() ){
            visual.SetUnlocked();
        }

        setLinkLineColor(false);
	}
	
	private int ObjectivesRemaining(){
		return requiredCleared - ProgressManager.script.objectiveProgress.numOfClearedObjectives();
	}
    internal override Color getMainColor()
    {
        if (isCleared())
        {
            return visual.clearedColor;
        }
        return visual.lockedColor;
    }

	
	public override void OnMouseUpAsButton(){
		// onClick is raised only when no overlay is visible and the visual is not animating. The
		// base handler needs only the visual to be idle.
		if( onClick != null && ! OverlayManager.script.HasVisibleOverlay() 
                   && ! visual.IsAnimating() ){
			onClick();
		}
		
		if( ! visual.IsAnimating() ){
			base.OnMouseUpAsButton();
		}
	}
	
	public void Reset(){
		visual.SetLocked();
		SetText();
	}

	private bool IsAccessItemCleared(){
		
		bool cleared = false;
		// Any single cleared access item is enough. An empty accessItems array gives false.
		foreach(LSitem item in accessItems){
			if(item.isCleared()){
				cleared = true;
				break;
			}
		}
		return cleared;
	}
	
	public bool RequirementsReached(){
		if(ProgressManager.script.objectiveProgress.numOfClearedObjectives() >= requiredCleared && IsAccessItemCleared())
			return true;
		else
			return false;
	}

	public void LockClicked(){
        if(isCleared()){
            // lock cleared
            OverlayAlert alert = OverlayManager.script.GetOverlay<OverlayAlert>();
	        alert.SetContent(I2.Loc.ScriptLocalization.Get("Other/GateOpenTitle"), I2.Loc.ScriptLocalization.Get("Other/GateOpenDesc"));
            OverlayManager.script.AddOverlay(alert, true);
        }else if(ObjectivesRequirementsReached()){ 
            //you can unlock this lock but have to visit the room
        }else{//you cannot enter this lock yet
            OverlayAlert alert = OverlayManager.script.GetOverlay<OverlayAlert>();
	        // The GateLockedDesc text has its {{AMOUNT}} placeholder replaced with the number of
	        // objectives still needed.
	        string desc = I2.Loc.ScriptLocalization.Get("Other/GateLockedDesc").Replace("{{AMOUNT}}", ObjectivesRemaining().ToString());
	        alert.SetContent(I2.Loc.ScriptLocalization.Get("Other/GateLockedTitle"),desc );
            OverlayManager.script.AddOverlay(alert, true);
        }
	}
	
	#region Animations
	
	public override void AnimateUnlock(float delay = 0){
		Invoke("changeToUnlock", delay);
	}
	private void changeToUnlock(){
        // Subscribes just before the animation, and animationDone unsubscribes, so each unlock
        // runs animationDone once.
        visual.onUnlockAnimationComplete += animationDone;
        visual.Unlock();
	}
    protected override void animationDone() {
        visual.onUnlockAnimationComplete -= animationDone;
        base.animationDone();
    }

    public override void SetAsUnlockedInProgressManager()
    {
    }

    #endregion

    public override List<LSitem> getUnlockedLinkedItems() {
        List<LSitem> list = new List<LSitem> ();
        // Walks the links depth-first, adding each unlocked item and then its own unlocked links.
        foreach (LSitem item in linkedItems) {
            if( item.isUnlocked() ){
                list.Add( item );
                list.AddRange( item.getUnlockedLinkedItems() );
            }
        }
        Debug.Log("level had: " + list.Count + " linked and cleared items" );
        return list;
    }

    public void OnValidate(){
        // Runs when values change in the editor, so the visual shows the full required count.
        visual.SetAmount(requiredCleared);
    }
}
