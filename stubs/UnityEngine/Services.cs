// Stand-in for UnityEngine's static services: log, time, settings, input, scenes and the sign-in service.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		public static void LogError (object message)
		{
			Console.WriteLine ("ERROR: " + message);
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float unscaledTime;
		public static float unscaledDeltaTime;
		public static float timeScale = 1f;
	}

	// Kept in memory: nothing is written to disk.
	public static class PlayerPrefs
	{
		static Dictionary<string, float> _values = new Dictionary<string, float> ();

		public static float GetFloat (string key)
		{
			return _values.GetValueOrDefault (key);
		}

		public static void SetFloat (string key, float value)
		{
			_values [key] = value;
		}

		public static int GetInt (string key)
		{
			return (int)GetFloat (key);
		}

		public static void SetInt (string key, int value)
		{
			SetFloat (key, value);
		}

		public static void DeleteAll ()
		{
			_values.Clear ();
		}
	}

	// No device here: there are no axes to reset.
	public static class Input
	{
		public static void ResetInputAxes ()
		{
		}
	}

	public class HideInInspector : Attribute
	{
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation
	{
		public bool isDone = true;
	}

	// A scene is the root object named as it, which the host built inactive.
	public static class Application
	{
		public static string loadedLevelName;

		public static void LoadLevel (string name)
		{
			loadedLevelName = name;
			Debug.Log ("Application: loaded level " + name);
		}

		public static AsyncOperation LoadLevelAdditiveAsync (string name)
		{
			Root (name).SetActive (true);
			return new AsyncOperation ();
		}

		public static bool UnloadLevel (string name)
		{
			Root (name).SetActive (false);
			return true;
		}

		static GameObject Root (string name)
		{
			return GameObject.all.First (g => g.transform.parent == null && g.name == name);
		}
	}

	// The sign-in service of the stores can't be had here: no user is signed in.
	public static class Social
	{
		public static void ReportScore (long score, string board, Action<bool> callback)
		{
			Debug.Log ("Social: score " + score + " for " + board + " not reported, no signed-in user");
			callback (false);
		}

		public static void ShowLeaderboardUI (string board)
		{
			Debug.Log ("Social: leaderboard " + board + " not shown, no signed-in user");
		}
	}
}
