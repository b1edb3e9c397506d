/*
 * Moves a camera in straight lines through its child points over duration seconds from Play, then
 * stops and calls finishCallbackEvent.
 */
using System;
using UnityEngine;

//The route of the camera over the circuit: its children are the points
public class CircuitSplineMaster : MonoBehaviour
{
	public float duration = 4;
	public Action finishCallbackEvent;

	private Camera _camera;
	private float _startTime;

	public void Play (Camera camera)
	{
		_camera = camera;
		_startTime = Time.time;
	}

	public void Stop ()
	{
		_camera = null;
	}

	public void SetEnableAll (bool enable)
	{
		foreach (Transform point in transform) {
			point.gameObject.SetActive (enable);
		}
	}

	void Update ()
	{
		if (_camera == null) {
			return;
		}
		// t spans 0 to childCount − 1: with 5 points and duration 4, at 1 s the camera is on point
		// 1; at the end i is held at 3 and t − i = 1 puts it on point 4.
		float t = Math.Min ((Time.time - _startTime) / duration, 1f) * (transform.childCount - 1);
		int i = Math.Min ((int)t, transform.childCount - 2);
		Vector3 from = transform.GetChild (i).position;
		_camera.transform.position = from + (transform.GetChild (i + 1).position - from) * (t - i);
		if (Time.time - _startTime >= duration) {
			Stop ();
			if (finishCallbackEvent != null) {
				finishCallbackEvent ();
			}
		}
	}
}
