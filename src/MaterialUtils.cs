using UnityEngine;
using System.Collections.Generic;

public static class MaterialUtils {
	static Dictionary<Renderer, Material> _savedMaterials = new Dictionary<Renderer, Material>();


	// A renderer saved twice keeps its first material, so masking twice still restores the own one.
	public static void saveMaterialRecursively( Transform t ){
		foreach( Renderer r in t.GetComponentsInChildren<Renderer>( true ) ){
			if( !_savedMaterials.ContainsKey( r ) ){
				_savedMaterials[ r ] = r.sharedMaterial;
			}
		}
	}

	public static void resetMaterialRecursively( Transform t ){
		foreach( Renderer r in t.GetComponentsInChildren<Renderer>( true ) ){
			Material saved;
			if( _savedMaterials.TryGetValue( r, out saved ) ){
				r.sharedMaterial = saved;
				_savedMaterials.Remove( r );
			}
		}
	}
}
