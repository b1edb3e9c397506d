/*
 * Each frame it makes itself the Manager's current levelZone when the car is within radius, or
 * when a load started by ForceLoadLevel has finished. In the second case it also hides the
 * level-loading panel.
 */
using UnityEngine;

//A zone of the world whose content is a scene
public class LevelZone : MonoBehaviour
{
	public string sceneName;
	public float radius = 200;

	private AsyncOperation _asyncOperation;

	void Update ()
	{
		// A finished load is handled ahead of the distance check in the same frame.
		if (_asyncOperation != null && _asyncOperation.isDone) {
			_asyncOperation = null;
			MySingleton<Manager>.Instance.levelZone = this;
			NGUITools.SetActive (MySingleton<Manager>.Instance.guiGameLogic.pnLevelLoading.gameObject, false);
		} else if (Vector3.Distance (MySingleton<Manager>.Instance.gameLogic.currentCar.position, transform.position) < radius) {
			MySingleton<Manager>.Instance.levelZone = this;
		}
	}

	public static void UnloadAllZones (LevelZone[] zones)
	{
		foreach (LevelZone zone in zones) {
			Application.UnloadLevel (zone.sceneName);
		}
	}

	public void ForceLoadLevel ()
	{
		_asyncOperation = Application.LoadLevelAdditiveAsync (sceneName);
	}
}
