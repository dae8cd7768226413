/*
 * Shared colour values; gold is RGB 1, 0.8, 0.2, fully opaque.
 */
using UnityEngine;

public static class Colors {
	public static Color goldColor = new Color( 1f, 0.8f, 0.2f, 1f );
	public static Color white = Color.white;
}
