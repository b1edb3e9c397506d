/*
 * Keeps the car being driven. InstantiateCar clones the given car, makes the clone currentCar and
 * points the vehicle camera at it. GetSpeed reads that car's rigidbody speed in metres per second.
 */
using UnityEngine;

public class GameLogic : MonoBehaviour
{
	public InfoCar gameInfoCar;
	public Camera currentCamera;
	public ChallangeModeManager challangeModeManager;
	public Transform mainArrowPointer;
	public LevelZone[] allZones;
	public InstanceTraffic instanceTraffic;
	public GameObject trafficModeInstantiater;
	public GameObject persistentCollectablesParent;
	public GameObject actualZoneCollectablesParent;

	[HideInInspector]
	public Transform currentCar;
	[HideInInspector]
	public GameObject instantiatedCar;
	[HideInInspector]
	public bool challangeInProgress;

	public void InstantiateCar (InfoCar infoCar, VehicleCamera vehicleCamera)
	{
		// Only one car clone exists at a time; the old one is destroyed first.
		if (instantiatedCar) {
			Destroy (instantiatedCar);
		}
		instantiatedCar = Instantiate (infoCar.gameObject);
		currentCar = instantiatedCar.transform;
		vehicleCamera.target = currentCar;
	}

	public void InstantiateGameCar (VehicleCamera vehicleCamera)
	{
		InstantiateCar (gameInfoCar, vehicleCamera);
	}

	public float GetSpeed ()
	{
		return currentCar.rigidbody.velocity.magnitude;
	}

	public void ResetCarInput ()
	{
		Input.ResetInputAxes ();
	}
}
