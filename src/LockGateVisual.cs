using UnityEngine;

/// <summary>
/// The look of a gate: its colour, the remaining amount and the wall that breaks apart on unlock.
/// </summary>
public class LockGateVisual : MonoBehaviour {

	public delegate void UnlockAnimationComplete();
	public event UnlockAnimationComplete onUnlockAnimationComplete;

	public TextMesh text;
	public SpriteRenderer background;
	public Color clearedColor = Colors.goldColor;
	public Color lockedColor = Color.black;
	public LSLockItemWall wall;

	private bool _animating;

	public void SetAmount( int amount ){
		text.text = amount.ToString();
	}

	public void SetLocked(){
		show( lockedColor, true, true );
	}

	public void SetUnlocked(){
		show( clearedColor, false, true );
	}

	public void SetCleared(){
		show( clearedColor, false, false );
	}

	void show( Color color, bool amountShown, bool wallShown ){
		background.color = color;
		text.gameObject.SetActive( amountShown );
		wall.gameObject.SetActive( wallShown );
	}

	/// <summary>
	/// Animating until the wall's last piece can have moved off: its delay is below
	/// count * delayIncrement + 0.7 s.
	/// </summary>
	public void Unlock(){
		_animating = true;
		wall.BreakApart();
		int count = wall.GetComponentsInChildren<SpriteRenderer>().Length;
		Invoke( "unlockDone", count * wall.delayIncrement + 0.7f + wall.animationTime );
	}

	void unlockDone(){
		_animating = false;
		SetCleared();
		if( onUnlockAnimationComplete != null ){
			onUnlockAnimationComplete();
		}
	}

	public bool IsAnimating(){
		return _animating;
	}
}
