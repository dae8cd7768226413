/*
 * Returns true only when the ScreenRecordMode preference is 1; an unset key reads as 0, so it
 * gives false.
 */
using UnityEngine;

public class ScreenRecordMode
{
	public static bool IsOne ()
	{
		return PlayerPrefs.GetInt ("ScreenRecordMode") == 1;
	}
}
