using UnityEngine;

public static class ElsaRexExtensionMethods {

	/// <summary>
	/// Depth first: each child is searched through before its next sibling; null when none has the
	/// name.
	/// </summary>
	public static Transform FindRecursive( this Transform parent, string name ){
		foreach( Transform child in parent ){
			if( child.name == name ){
				return child;
			}
			Transform found = FindRecursive( child, name );
			if( found != null ){
				return found;
			}
		}
		return null;
	}
}
