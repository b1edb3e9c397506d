/*
 * Each frame, until isChecked is set, it looks for the car within radius of any child zone. The
 * first hit sets isChecked and raises OnSpawnerMasterEnter once with the car's position.
 */
using System;
using UnityEngine;

//Its children are the zones where the car must not go
public class SpawnerMaster : MonoBehaviour
{
	public float radius = 5;
	[HideInInspector]
	public bool isChecked;

	public Action<Vector3> OnSpawnerMasterEnter;

	void Update ()
	{
		if (isChecked) {
			return;
		}
		Vector3 position = MySingleton<Manager>.Instance.gameLogic.currentCar.position;
		foreach (Transform zone in transform) {
			if (Vector3.Distance (position, zone.position) < radius) {
				isChecked = true;
				if (OnSpawnerMasterEnter != null) {
					OnSpawnerMasterEnter (position);
				}
				return;
			}
		}
	}
}
