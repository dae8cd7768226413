/*
 * Base for items on the level map. It keeps whether the item is unlocked and cleared, punches a
 * chosen transform's scale on click, and tints every renderer under its LSVisualConnecter children
 * with the main colour, halved while inactive. Clearing also unlocks, while locking resets both
 * flags and dims the lines. AnimateUnlock only waits the delay and then calls
 * SetAsUnlockedInProgressManager, which is empty here for subclasses to fill.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// Base of a map item: its locked, unlocked and cleared flags, its click punch and the tint of its
/// link lines.
/// </summary>
public class LSitem : MonoBehaviour {

	public List<LSitem> linkedItems = new List<LSitem>();

	protected bool _isUnlocked;
	private bool _isCleared;
	private Transform _clickScaleTarget;

	public virtual void init(){
		setLinkLineColor( isUnlocked() );
	}

	public virtual void lockItem(){
		_isUnlocked = false;
		_isCleared = false;
		setLinkLineColor( false );
	}

	public virtual void unlockItem(){
		_isUnlocked = true;
	}

	public virtual void clearItem(){
		_isUnlocked = true;
		_isCleared = true;
	}

	public bool isUnlocked(){
		return _isUnlocked;
	}

	public bool isCleared(){
		return _isCleared;
	}

	public virtual void OnMouseUpAsButton(){
		if( _clickScaleTarget != null ){
			_clickScaleTarget.DOPunchScale( new Vector3( 0.15f, 0.15f, 0f ), 0.3f );
		}
	}

	public void setClickScaleAnimationTo( Transform target ){
		_clickScaleTarget = target;
	}

	public void setLinkLineColor( bool active ){
		Color col = getMainColor();
		if( ! active ){
			// Halves RGB but keeps alpha, so white (1, 1, 1, 1) becomes (0.5, 0.5, 0.5, 1).
			col = new Color( col.r * 0.5f, col.g * 0.5f, col.b * 0.5f, col.a );
		}
		foreach( LSVisualConnecter line in GetComponentsInChildren<LSVisualConnecter>( true ) ){
			foreach( Renderer lineRenderer in line.GetComponentsInChildren<Renderer>( true ) ){
				// Renderer.material gives each renderer its own material instance, so the tint
				// does not reach other objects that share the material.
				lineRenderer.material.color = col;
			}
		}
	}

	public virtual List<LSitem> getUnlockedLinkedItems(){
		return linkedItems.FindAll( item => item.isUnlocked() );
	}

	internal virtual Color getMainColor(){
		return Color.white;
	}

	public virtual void AnimateUnlock( float delay = 0 ){
		// Invoke finds the method by name, so renaming animationDone means changing this string
		// too.
		Invoke( "animationDone", delay );
	}

	protected virtual void animationDone(){
		SetAsUnlockedInProgressManager();
	}

	public virtual void SetAsUnlockedInProgressManager(){
	}
}
