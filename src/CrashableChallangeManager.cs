/*
 * Each frame it deactivates and counts every active child within crashRadius of the player's car,
 * writing the count to the counter label. Init resets everything and starts the ChronoEvents
 * countdown from its time; the pause and resume methods only toggle that component.
 */
using UnityEngine;

//Its children are the crashables: each counts once when the car hits it
public class CrashableChallangeManager : MonoBehaviour
{
	public const int CRASHABLE_MINIMUM_SCORE = 10;

	public int minimumCrashesLocal = 10;
	public float crashRadius = 2;
	public ChronoEvents chronoEvents;
	[HideInInspector]
	public int crashableCounterLocal;

	void Update ()
	{
		Vector3 position = MySingleton<Manager>.Instance.gameLogic.currentCar.position;
		foreach (Transform crashable in transform) {
			if (crashable.gameObject.activeSelf && Vector3.Distance (position, crashable.position) < crashRadius) {
				crashable.gameObject.SetActive (false);
				crashableCounterLocal++;
				MySingleton<Manager>.Instance.guiChallangeModeLogic.lbCrashablesCounter.text = crashableCounterLocal.ToString ();
			}
		}
	}

	public void Init ()
	{
		ResetValues ();
		chronoEvents.remaining = chronoEvents.time;
		chronoEvents.enabled = true;
	}

	public void ResetValues ()
	{
		// With remaining at 0, ChronoEvents.Update returns early, so the countdown stops without
		// firing OnTimeOver.
		chronoEvents.remaining = 0;
		crashableCounterLocal = 0;
		MySingleton<Manager>.Instance.guiChallangeModeLogic.lbCrashablesCounter.text = "0";
		foreach (Transform crashable in transform) {
			crashable.gameObject.SetActive (true);
		}
	}

	public void PauseChronometer ()
	{
		chronoEvents.enabled = false;
	}

	public void ResumeChronometer ()
	{
		chronoEvents.enabled = true;
	}
}
