/*
 * Static stopwatch on Time.time shared by all callers. Start records the start, and Pause freezes
 * the reading only while running. Resume moves the start forward by the paused span so paused time
 * never counts, and Reset makes GetElapsed return 0 until the next Start.
 */
using UnityEngine;

//Counts game time
public static class Chronometer
{
	private static float _startTime;
	private static float _pauseTime;
	private static bool _started;
	private static bool _paused;

	public static void Start ()
	{
		_startTime = Time.time;
		_started = true;
		_paused = false;
	}

	public static void Pause ()
	{
		if (IsRunning ()) {
			_pauseTime = Time.time;
			_paused = true;
		}
	}

	public static void Resume ()
	{
		if (_paused) {
			_startTime += Time.time - _pauseTime;
			_paused = false;
		}
	}

	public static void Reset ()
	{
		_started = false;
		_paused = false;
	}

	public static bool IsRunning ()
	{
		return _started && !_paused;
	}

	public static bool IsPaused ()
	{
		return _paused;
	}

	public static float GetElapsed ()
	{
		if (!_started) {
			return 0;
		}
		return (_paused ? _pauseTime : Time.time) - _startTime;
	}
}
