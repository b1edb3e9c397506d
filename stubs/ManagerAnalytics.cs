// Stand-in for the game's analytics service, which can't be had here: it logs each event with its values.
using UnityEngine;

public class ManagerAnalytics
{
	public static ManagerAnalytics instance = new ManagerAnalytics ();

	public void FireChallengeStart (string circuit, string challenge, string car, string zone)
	{
		Debug.Log (string.Format ("Analytics: challenge_start circuit={0} challenge={1} car={2} zone={3}", circuit, challenge, car, zone));
	}

	public void FireChallengeEnds (string circuit, string time, string challenge, string car, string zone, string result)
	{
		Debug.Log (string.Format ("Analytics: challenge_ends circuit={0} time={1} challenge={2} car={3} zone={4} result={5}", circuit, time, challenge, car, zone, result));
	}

	public void FireCarUnlocked (string car, string from)
	{
		Debug.Log (string.Format ("Analytics: car_unlocked car={0} from={1}", car, from));
	}
}
