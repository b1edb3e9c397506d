/*
 * Holds a circuit's scene, leaderboard id, activation radius and best results.
 * CheckEnterAsyncOperation is called repeatedly: the first call starts the additive load, and a
 * later call that sees it done clears it, marks the circuit loaded and raises OnEnteredEvent.
 */
using System;
using UnityEngine;

public class ChallangeCircuit : MonoBehaviour
{
	public SceneIndex sceneIndex;
	public string leaderboardId;
	public float activationRadius = 10;

	[HideInInspector]
	public float bestTime;
	[HideInInspector]
	public float bestSpeed;
	[HideInInspector]
	public int bestCrashable;
	[HideInInspector]
	public bool isLoaded;

	public Action<ChallangeCircuit> OnEnteredEvent;
	public Action<ChallangeCircuit> OnLeaveEvent;

	private AsyncOperation _asyncOperation;

	public string GetSceneName ()
	{
		return sceneIndex.ToString ();
	}

	public bool HasBest ()
	{
		// Crashes count only from CRASHABLE_MINIMUM_SCORE up: 9 crashes with no time or speed give
		// false.
		return bestTime > 0 || bestSpeed > 0 || bestCrashable >= CrashableChallangeManager.CRASHABLE_MINIMUM_SCORE;
	}

	//The scene starts loading on the first check
	public void CheckEnterAsyncOperation ()
	{
		if (_asyncOperation == null) {
			_asyncOperation = Application.LoadLevelAdditiveAsync (GetSceneName ());
		} else if (_asyncOperation.isDone) {
			_asyncOperation = null;
			isLoaded = true;
			if (OnEnteredEvent != null) {
				OnEnteredEvent (this);
			}
		}
	}
}
