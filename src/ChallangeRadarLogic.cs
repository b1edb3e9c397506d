/*
 * Acts when this radar's collider is enabled, RadarManager expects its target next and the car is
 * within radius of that target. It then stores the car's speed for this radar, adds it to the
 * running total, restarts the flash tween and sound, and updates the labels. Finally it disables
 * its own aura and collider so it does not act again. The next radar in radarManager.radars is
 * switched on and made next, or after the last one nextRadar is cleared and the last checkpoint
 * shown.
 */
using System;
using UnityEngine;

public class ChallangeRadarLogic : MonoBehaviour
{
	public GameObject aura;
	public Transform target;
	public float radius = 4;

	void Update ()
	{
		GUIChallangeMode guiChallangeMode = MySingleton<Manager>.Instance.guiChallangeModeLogic;
		RadarManager radarManager = guiChallangeMode.radarManager;
		Transform car = MySingleton<Manager>.Instance.gameLogic.currentCar;
		if (!GetComponent<Collider> ().enabled || radarManager.nextRadar != target || Vector3.Distance (car.position, target.position) > radius) {
			return;
		}

		// The radar at array slot 2 writes radarScoresMPS[2] and shows "RADAR 3:".
		int index = Array.IndexOf (radarManager.radars, this);
		radarManager.lastSpeedCheckedMPS = MySingleton<Manager>.Instance.gameLogic.GetSpeed ();
		guiChallangeMode.radarScoresMPS [index] = radarManager.lastSpeedCheckedMPS;
		guiChallangeMode.radarTotalSpeedMPS += radarManager.lastSpeedCheckedMPS;

		TweenAlpha flash = guiChallangeMode.spFlash.GetComponent<TweenAlpha> ();
		flash.ResetToBeginning ();
		flash.PlayForward ();
		guiChallangeMode.audioFlash.Play ();
		guiChallangeMode.lbRadar.text = string.Format ("RADAR {0}:", index + 1);
		guiChallangeMode.lbLastSpeed.text = Converter.MSToCurrentUnits (radarManager.lastSpeedCheckedMPS);
		guiChallangeMode.lbTotalSpeed.text = Converter.MSToCurrentUnits (guiChallangeMode.radarTotalSpeedMPS);

		aura.SetActive (false);
		GetComponent<Collider> ().enabled = false;
		if (index + 1 < radarManager.radars.Length) {
			ChallangeRadarLogic next = radarManager.radars [index + 1];
			next.aura.SetActive (true);
			next.GetComponent<Collider> ().enabled = true;
			radarManager.nextRadar = next.target;
		} else {
			radarManager.nextRadar = null;
			radarManager.lastCheckpoint.gameObject.SetActive (true);
		}
	}
}
