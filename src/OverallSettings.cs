/*
 * Reports premium status; as written it always returns true.
 */
using UnityEngine;

public static class OverallSettings {
	public static bool IsPremium() {
		return true;
	}
}
