/*
 * A level node on the level-select map that shows one of three visuals: locked, unlocked or
 * all-cleared. The visual and text layout follow the state field. ShowUnlockedVisual chooses
 * between a one-shot particle burst and a repeating one. A click raises onClick, and gotoLevel
 * fills and opens the level info overlay from the serialized collections. AnimateUnlock shrinks
 * the background, swaps to the unlocked visual while it is hidden, then grows it back.
 */
using UnityEngine;
using DG.Tweening;

public class LSLevelItem : LSitem {

	public delegate void ClickEvent(LSLevelItem item);
	public event ClickEvent onClick;


	public LockStates state;
	public Transform backgroundRef;
	public Transform lockedRef;
	public Transform unlockedRef;
	public Transform allClearRef;
	public TextMesh levelNumberTextRef;
	public ExplodingParticles unlockedParticleSystem;
	public Transform objectives;
	private LSItemObjectives objectivesScript;

	[SerializeField]
	private LevelInfoCollection _collection;
	[SerializeField]
	private ObjectiveCollection _collectionObjectives;

	[Header("Cost")]
	public int price = 3;


	private string _sceneName = string.Empty;

	public void Awake(){
		// unlockedRef must have a child named "Particles". The particle object starts inactive and
		// is switched on only when particles are emitted.
		objectivesScript = objectives.GetComponent<LSItemObjectives>();
		setClickScaleAnimationTo( backgroundRef );
		unlockedParticleSystem = unlockedRef.Find( "Particles" ).GetComponent<ExplodingParticles>();
		unlockedParticleSystem.gameObject.SetActive( false );
	}

	public override void init(){
		state = LockStates.unlocked;
		objectivesScript.updateStatus();
		base.init();
	}


	public override void OnMouseUpAsButton(){
		// Listeners and the base handler run only when a listener exists and no overlay is
		// visible.
		if( onClick != null && ! OverlayManager.script.HasVisibleOverlay() ){
			onClick(this);
			base.OnMouseUpAsButton();
		}
	}

	/**
	 * Render particles when level is unlocked.
	 */
	void unlockParticles(){
		unlockedParticleSystem.gameObject.SetActive( true );
		unlockedParticleSystem.Emit( 1f );
		// The unlock sound trails the particle burst by one second.
		Invoke( "playUnlockSound", 1f );
	}

	void continuousParticles(){
		unlockedParticleSystem.gameObject.SetActive( true );
		unlockedParticleSystem.Emit( 1f );
		// The method reschedules itself, so emission keeps repeating at random gaps of 3 to 5
		// seconds.
		Invoke( "continuousParticles", Random.Range( 3f, 5f ) );
	}

	void playUnlockSound(){
		SoundEffects.script.play( "unlock-level", 0.2f, true, 1f );
	}

	#region Item State

	public void allObjectivesCleared(){
		// Returns early unless isUnlocked() reports true, so a locked item is never switched to
		// the cleared visual.
		if( isUnlocked() == false ){
			return;
		}

		setTextColor( Color.black );

		unlockedRef.gameObject.SetActive( false );
		lockedRef.gameObject.SetActive( false );
		allClearRef.gameObject.SetActive( true );
		positionTextUnlocked();
		state = LockStates.cleared;
		setLinkLineColor( false );
	}

	public override void lockItem(){
		unlockedRef.gameObject.SetActive( false );
		allClearRef.gameObject.SetActive( false );
		lockedRef.gameObject.SetActive( true );
		setTextColor( Color.white );
		positionTextLocked();
		state = LockStates.locked;
		base.lockItem();
	}

	public bool isAllObjectivesCleared(){
        return objectivesScript.isAllObjectivesCleared();
	}

    /// <summary>
    /// Each state maps to a colour at half alpha. Any state outside the switch stays white.
    /// </summary>
    internal override Color getMainColor()
    {
        Color col = Color.white;
        switch (state)
        {
            case LockStates.cleared:
                col = Colors.goldColor;
                break;
            case LockStates.unlocked:
                col = Colors.white;
                break;
            case LockStates.locked:
                col = Color.black;
                break;
        }
        col.a = 0.5f;
        return col;
    }

    /// <summary>
    /// Only the cleared and locked states are handled here. For the unlocked state the visuals are
    /// left as they are, and ShowUnlockedVisual sets them.
    /// </summary>
    public void setVisualState(){
		switch( state ){
			case LockStates.cleared:
				unlockedRef.gameObject.SetActive( false );
				allClearRef.gameObject.SetActive( true );
				lockedRef.gameObject.SetActive( false );
				setTextColor( Color.black );
				positionTextUnlocked();
                break;
			case LockStates.locked:
				unlockedRef.gameObject.SetActive( false );
				allClearRef.gameObject.SetActive( false );
				lockedRef.gameObject.SetActive( true );
				positionTextLocked();
				setTextColor( Color.white );
				break;
		}
	}
    public override void clearItem()
    {
		_isUnlocked = true;
		// Sets the state to unlocked, not cleared. The cleared state comes from
		// allObjectivesCleared or changeToUnlock.
		state = LockStates.unlocked;
        base.clearItem();
    }

    public override void unlockItem()
    {
		_isUnlocked = true;
		state = LockStates.unlocked;
        base.unlockItem();
    }

    public void ShowUnlockedVisual()
    {
        unlockedRef.gameObject.SetActive(true);
        lockedRef.gameObject.SetActive( false );
        allClearRef.gameObject.SetActive( false );

		// Fires the one-shot burst when the level just completed is the one before this one, for
		// example completed id 4 and this id 5. The session field is then emptied so the burst
		// happens once.
		if( Levels.script.getIdForLevel( SessionData.script.newlyCompeletedLevelSceneName ) == Levels.script.getIdForLevel( _sceneName )-1 ){
			SessionData.script.newlyCompeletedLevelSceneName = string.Empty;
			unlockParticles();
        }else if( LevelSelector.script.getHighestUnlockedId() == getLevelId() ){
			continuousParticles();
        }
		
		positionTextUnlocked();
		setTextColor( Color.black );
        setLinkLineColor( true );
	}

	#endregion

	#region Ui

	void positionTextLocked(){
		levelNumberTextRef.transform.localPosition = new Vector3( 0f, 0.05f, 0f );
		objectives.gameObject.SetActive( false );
	}

	void positionTextUnlocked(){
		levelNumberTextRef.transform.localPosition = new Vector3( 0.03f, 0.25f, 0f );
		objectives.gameObject.SetActive( true );
	}

	public void gotoLevel(){
		OverlayLevelInfo overlay = OverlayManager.script.GetOverlay<OverlayLevelInfo>();
		overlay.SetLevelId( getLevelId() );
        overlay.SetObjectives(_collectionObjectives.getCollectionBySceneName(getSceneName()));

        LevelInfoDTO levelDTO = _collection.getItemById(getSceneName(), "LevelInfo");
		// The number shown in the text is parsed back to an int, so the text must hold only
		// digits. setLevelName writes it that way.
		overlay.SetLevelDTO( int.Parse(levelNumberTextRef.text), levelDTO );
		OverlayManager.script.AddOverlay( overlay, true );
	}
	/**
	 * Set level scene name
	 */
	public void setSceneName( string name ){
		_sceneName = name;
	}
	/**
	 * Get level scene name
	 */
	public string getSceneName(){
		return _sceneName;
	}
	/**
	 * Get level id
	 */
	public int getLevelId(){
		return Levels.script.getIdForLevel( _sceneName );
	}

	#endregion

	#region Animations
	
    public override void AnimateUnlock(float delay = 0){
		Invoke("changeToUnlock", delay);
	}
	private void changeToUnlock(){
        unlockItem();
		// The 0.3 s shrink swaps in the unlocked visual when it finishes, while the node is
		// invisible. The regrow waits 0.5 s, so it starts after the shrink has ended.
		backgroundRef.DOScale( 0f, 0.3f ).SetEase( Ease.InQuad ).OnComplete( ShowUnlockedVisual );
		backgroundRef.DOScale( 1f, 0.5f ).SetEase( Ease.OutBack ).SetDelay( 0.5f );

	    // This check runs after unlockItem has set the state to unlocked, so the cleared state
	    // wins when every objective is done.
	    if(isAllObjectivesCleared())
	    {
	        state = LockStates.cleared;
	    }
		
		// animationDone runs at 1 s, which is when the 0.5 s regrow that starts after a 0.5 s
		// delay ends.
		Invoke("animationDone", 1f);
	}

	#endregion

	#region Setters
	/**
	 * Set Level num
	 */
	public void setLevelName(int lvlNum) {
		// Searches below this transform for the child named "LevelNumber" on every call.
		TextMesh levelName = ElsaRexExtensionMethods.FindRecursive(transform, "LevelNumber").GetComponent<TextMesh>();

		levelName.text = string.Empty + lvlNum;
	}
	/**
	 * Set the color of the text
	 */
	public void setTextColor(Color color) {
		
		TextMesh levelName = ElsaRexExtensionMethods.FindRecursive(transform, "LevelNumber").GetComponent<TextMesh>();
		levelName.color = color;
	}

    public override void SetAsUnlockedInProgressManager()
    {
        ProgressManager.script.levelProgress.unlockLevel(getLevelId());
    }
    #endregion
}
