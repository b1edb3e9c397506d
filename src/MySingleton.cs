/*
 * Caches the first active T found and searches again once that one is destroyed.
 */
using UnityEngine;

public static class MySingleton<T> where T : Object
{
	private static T _instance;

	public static T Instance {
		get {
			if (_instance == null) {
				_instance = Object.FindObjectOfType<T> ();
			}
			return _instance;
		}
	}
}
