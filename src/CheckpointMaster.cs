/*
 * Tracks progress through the CheckpointScript children in their hierarchy order. Only the current
 * one is meant to be shown; Check advances past it when the car's box reaches it, and the event
 * fires when the last one is passed. _current counts the checkpoints passed, so GetRemaining and
 * GetLast follow from it, and Restart sets it back to 0.
 */
using System;
using UnityEngine;

public class CheckpointMaster : MonoBehaviour
{
	public Action<CheckpointScript> OnPassThroughAllCheckpointEvent;

	private CheckpointScript[] _checkpoints;
	private int _current;

	void Awake ()
	{
		_checkpoints = GetComponentsInChildren<CheckpointScript> ();
	}

	//Passes the current checkpoint when it is active and inside the box of the car
	public void Check (Vector3 position, Vector3 size)
	{
		// Once all are passed, further calls do nothing, so the event fires once per run.
		if (GetRemaining () == 0) {
			return;
		}
		CheckpointScript checkpoint = _checkpoints [_current];
		Vector3 distance = checkpoint.transform.position - position;
		// size is a per-axis reach from the given position: with size (2, 1, 2), a checkpoint 1.5
		// m away on x counts, one 2.5 m away does not; an inactive current checkpoint never
		// counts.
		if (!checkpoint.gameObject.activeSelf || Math.Abs (distance.x) > size.x || Math.Abs (distance.y) > size.y || Math.Abs (distance.z) > size.z) {
			return;
		}
		checkpoint.gameObject.SetActive (false);
		_current++;
		if (GetRemaining () > 0) {
			_checkpoints [_current].gameObject.SetActive (true);
		} else if (OnPassThroughAllCheckpointEvent != null) {
			OnPassThroughAllCheckpointEvent (checkpoint);
		}
	}

	public int GetRemaining ()
	{
		return _checkpoints.Length - _current;
	}

	public CheckpointScript GetLast ()
	{
		return _current > 0 ? _checkpoints [_current - 1] : null;
	}

	public void Restart ()
	{
		_current = 0;
		HideAllButCurrent ();
	}

	public void ShowAll ()
	{
		foreach (CheckpointScript checkpoint in _checkpoints) {
			checkpoint.gameObject.SetActive (true);
		}
	}

	public void HideAllButCurrent ()
	{
		for (int i = 0; i < _checkpoints.Length; i++) {
			_checkpoints [i].gameObject.SetActive (i == _current);
		}
	}

	public void ShowLast ()
	{
		_checkpoints [_checkpoints.Length - 1].gameObject.SetActive (true);
	}
}
