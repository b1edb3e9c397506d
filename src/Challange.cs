/*
 * Groups the circuits found among its children into one challenge. It loads and saves each
 * circuit's best time, speed and crashable count in PlayerPrefs under the circuit's scene name,
 * and reports scores to the platform leaderboards. PlayCircuit sets the current circuit and works
 * out its reward. The Save, Share and ShowCurrent methods and LeaveCircuit all act on that current
 * circuit, so they must follow PlayCircuit; LeaveCircuit clears it after unloading its scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class Challange : MonoBehaviour
{
	private const string BEST_TIME = "_bestTime";
	private const string BEST_SPEED = "_bestSpeed";
	private const string BEST_CRASHABLE = "_bestCrashable";

	public ChallangeKey key;
	public InfoCar infoCar;
	public string resume;
	public ChallangeRewardType rewardType;
	public float money;

	private ChallangeCircuit[] _circuits;
	private ChallangeCircuit _currentCircuit;
	private ChallangeReward _reward = new ChallangeReward ();

	void Awake ()
	{
		// GetComponentsInChildren without true skips inactive objects, so only circuits active at
		// Awake are kept, while Manager.CheckChallengesCompleted passes true and also counts
		// inactive ones.
		_circuits = GetComponentsInChildren<ChallangeCircuit> ();
		foreach (ChallangeCircuit circuit in _circuits) {
			LoadCircuitPlayerPref (circuit);
		}
	}

	public List<ChallangeCircuit> GetCircuitsInActivationZone ()
	{
		List<ChallangeCircuit> circuits = new List<ChallangeCircuit> ();
		Vector3 position = MySingleton<Manager>.Instance.gameLogic.currentCar.position;
		foreach (ChallangeCircuit circuit in _circuits) {
			if (circuit.gameObject.activeInHierarchy && Vector3.Distance (position, circuit.transform.position) < circuit.activationRadius) {
				circuits.Add (circuit);
			}
		}
		return circuits;
	}

	public void LoadCircuitPlayerPref (ChallangeCircuit circuit)
	{
		// Keys are the circuit's scene name plus a suffix; a key never saved reads 0, and
		// SaveCurrentCircuitPlayerPrefs treats a zero time as no best yet.
		circuit.bestTime = PlayerPrefs.GetFloat (circuit.GetSceneName () + BEST_TIME);
		circuit.bestSpeed = PlayerPrefs.GetFloat (circuit.GetSceneName () + BEST_SPEED);
		circuit.bestCrashable = PlayerPrefs.GetInt (circuit.GetSceneName () + BEST_CRASHABLE);
	}

	public void PlayCircuit (ChallangeCircuit circuit)
	{
		int circuitsDone = 0;
		foreach (ChallangeCircuit c in _circuits) {
			if (c.HasBest ()) {
				circuitsDone++;
			}
		}
		_reward.rewardType = rewardType;
		_reward.money = money;
		_reward.completed = circuitsDone == _circuits.Length;
		// With 4 circuits of which 1 has a best, playing a new one gives proportion 25 and
		// progress 25 + 25 = 50, while replaying the done one gives proportion 0 and progress 25;
		// completed is true only if every circuit already had a best when play began.
		_reward.proportion = circuit.HasBest () ? 0 : 100f / _circuits.Length;
		_reward.progress = circuitsDone * 100f / _circuits.Length + _reward.proportion;
		_currentCircuit = circuit;
	}

	public void LeaveCircuit ()
	{
		_currentCircuit.OnLeaveEvent (_currentCircuit);
		Application.UnloadLevel (_currentCircuit.GetSceneName ());
		_currentCircuit.isLoaded = false;
		_currentCircuit = null;
	}

	public bool IsInCircuit ()
	{
		return _currentCircuit != null;
	}

	public ChallangeCircuit GetCurrentCircuit ()
	{
		return _currentCircuit;
	}

	public string GetCircuitName (ChallangeCircuit circuit)
	{
		return circuit.name;
	}

	public string GetResume ()
	{
		return resume;
	}

	//The reward of finishing the current circuit
	public ChallangeReward GetReward ()
	{
		return _reward;
	}

	public void SaveCurrentCircuitPlayerPrefs (float time)
	{
		// A bestTime of 0 means none saved, so the first finish is always stored; after that only
		// a strictly shorter time replaces it.
		if (_currentCircuit.bestTime == 0 || time < _currentCircuit.bestTime) {
			_currentCircuit.bestTime = time;
			PlayerPrefs.SetFloat (_currentCircuit.GetSceneName () + BEST_TIME, time);
		}
	}

	public void SaveRadarsScorePlayerPrefs (float speed)
	{
		if (speed > _currentCircuit.bestSpeed) {
			_currentCircuit.bestSpeed = speed;
			PlayerPrefs.SetFloat (_currentCircuit.GetSceneName () + BEST_SPEED, speed);
		}
	}

	public void SaveCrashableScorePlayerPrefs (int crashables)
	{
		if (crashables > _currentCircuit.bestCrashable) {
			_currentCircuit.bestCrashable = crashables;
			PlayerPrefs.SetInt (_currentCircuit.GetSceneName () + BEST_CRASHABLE, crashables);
		}
	}

	//Times go in milliseconds
	public void ShareCurrentCircuitScoreLeaderboardTime (float time)
	{
		// Seconds become whole milliseconds, cut rather than rounded: 61.5 s reports 61500.
		ReportScore ((long)(time * 1000));
	}

	public void ShareCurrentCircuitScoreLeaderboardSpeed (float speed)
	{
		ReportScore ((long)speed);
	}

	public void ShareCurrentCircuitScoreLeaderboardCrashables (int crashables)
	{
		ReportScore (crashables);
	}

	private void ReportScore (long score)
	{
		Social.ReportScore (score, _currentCircuit.leaderboardId, success => print ("Leaderboard " + _currentCircuit.leaderboardId + " reported: " + success));
	}

	public void ShowCurrentCircuitLeaderboard ()
	{
		ShowCircuitLeaderboard (_currentCircuit);
	}

	public void ShowCircuitLeaderboard (ChallangeCircuit circuit)
	{
		Social.ShowLeaderboardUI (circuit.leaderboardId);
	}
}
