/*
 * Plays a looping sequence of textures into the "_Alpha" texture of this renderer's material at a
 * fixed frame rate. It raises onComplete each time playback wraps back to an earlier frame.
 * setFrames swaps in a new sequence and restarts the timing.
 */
using UnityEngine;

public class AnimatedMask : MonoBehaviour {
	
	public delegate void AnimatedMaskEvent();
	public event AnimatedMaskEvent onComplete;
	

	public Texture2D[] frames;
	
	public int fps = 30;
	
	private int _numberOfFrames;
	private int _frame;
	private int _lastFrame;
	private float _elapsedTime;
	private bool _newAnimation;
	private Material _mat;
	
	
	public virtual void Start(){
		_numberOfFrames = frames.Length;
		_mat = GetComponent<Renderer>().material;
	}
	
	public void Update(){
		if( _mat == null || _numberOfFrames == 0 ){
			return;
		}
		
		_elapsedTime += Time.deltaTime;
		_frame = Mathf.FloorToInt( fps * _elapsedTime );
		// Wraps the frame count into the range 0 to count minus 1. For example, at 30 fps with 10
		// frames and 0.5 s elapsed, the count is 15, and 15 - 1*10 gives frame 5.
		_frame -= (int) ( Mathf.Floor( _frame / _numberOfFrames ) * _numberOfFrames );
		
		if( _lastFrame != _frame ){
			renderNewFrame();
		}
		
		// _newAnimation skips one wrap right after setFrames, because resetting the elapsed time
		// also makes the frame drop.
		if( _frame < _lastFrame && _newAnimation == false ){
			complete();
		}
		
		_newAnimation = false;

		_lastFrame = _frame;
	}
	
	public void setFrames( Texture2D[] frames ){
		if( frames == null ){
			return;
		}
		
		_newAnimation = true;
		this.frames = frames;
		_numberOfFrames = frames.Length;
		_elapsedTime = 0f;
	}
	
	
	private void renderNewFrame(){
		_mat.SetTexture("_Alpha", frames[ _frame ]);
	}

	protected virtual void complete(){
		if( onComplete != null ){
			onComplete();
		}
	}
}
