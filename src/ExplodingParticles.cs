using UnityEngine;

/// <summary>
/// A burst on each particle system under it.
/// </summary>
public class ExplodingParticles : MonoBehaviour {

	public int count = 30;

	public void Emit( float scale ){
		foreach( ParticleSystem system in GetComponentsInChildren<ParticleSystem>() ){
			system.Emit( Mathf.RoundToInt( count * scale ) );
		}
	}
}
