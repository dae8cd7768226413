using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays its clips by name through the AudioSource beside it.
/// </summary>
[RequireComponent( typeof( AudioSource ) )]
public class SoundEffects : MonoBehaviour {

	public static SoundEffects script;

	public List<AudioClip> clips = new List<AudioClip>();

	private AudioSource _source;

	void Awake(){
		script = this;
		_source = GetComponent<AudioSource>();
	}

	/// <summary>
	/// A volume of -1 plays the clip at its own, full volume. oneShot true layers the clip over
	/// whatever plays; false makes it the source's clip, cutting off the one before.
	/// </summary>
	public void play( string id, float volume, bool oneShot, float pitch ){
		AudioClip clip = clips.Find( c => c.name == id );
		if( clip == null ){
			Debug.LogWarning( "No sound effect " + id );
			return;
		}
		if( volume < 0f ){
			volume = 1f;
		}
		_source.pitch = pitch;
		if( oneShot ){
			_source.volume = 1f;
			_source.PlayOneShot( clip, volume );
		}else{
			_source.volume = volume;
			_source.clip = clip;
			_source.Play();
		}
	}
}
