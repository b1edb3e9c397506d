/*
 * Formats times and speeds for display; speeds follow the units pref, where 1 means mph and
 * anything else km/h.
 */
using UnityEngine;

public static class Converter
{
	//0 for km/h, 1 for mph
	public const string UNITS_PLAYER_PREF = "units";

	//m:ss:fff, or m:ss:ff for the timer that runs
	public static string GetRaceTimeFromSeconds (float seconds, bool hundredths = false)
	{
		int milliseconds = (int)(seconds * 1000);
		// 75.5 s gives 75500 ms, minute 1 and second 15, so "1:15:500", or "1:15:50" with
		// hundredths.
		string time = string.Format ("{0}:{1:00}:", milliseconds / 60000, milliseconds / 1000 % 60);
		return hundredths ? time + (milliseconds % 1000 / 10).ToString ("00") : time + (milliseconds % 1000).ToString ("000");
	}

	public static float MSToKMH (float metersPerSecond)
	{
		return metersPerSecond * 3.6f;
	}

	public static string MSToCurrentUnits (float metersPerSecond)
	{
		if (PlayerPrefs.GetInt (UNITS_PLAYER_PREF) == 1) {
			return (metersPerSecond * 2.23694f).ToString ("0") + " mph";
		}
		return MSToKMH (metersPerSecond).ToString ("0") + " km/h";
	}
}
