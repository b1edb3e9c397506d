/*
 * Runs timed challenge circuits in the open-world driving mode. It finds the circuit whose
 * activation zone the player is in, and on entering that circuit it creates the challenge car and
 * places it at the circuit's starting point. On leaving, it creates the game car again at a saved
 * return point. While a circuit runs, Update first polls the circuit's asynchronous load. Once the
 * circuit is loaded, Update starts the chronometer when the car passes a speed threshold and feeds
 * the car's position to the checkpoint master. CanPlayCircuit must return true before
 * PlayCircuitInActivationZone is called, because it fills the activation-zone fields that play
 * reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChallangeModeManager : MonoBehaviour
{

	public const string TRAFFIC_MODE_CARS_PARENT_GAMEOBJECT_NAME = "CarsParent";

	public UIPanel pnChallangeMode;
	public InfoCar challangeInfoCar;
	public VehicleCamera vehicleCamera;

	[HideInInspector]
	public Challange currentChallange; //Se setea al entrara un circuit
	[HideInInspector]
	public CheckpointMaster checkpointMaster;
	[HideInInspector]
	public SpawnerMaster spawnerMaster;

	[HideInInspector]
	public GameObject sceneGameObject;
	[HideInInspector]
	public Transform startingPoint;
	[HideInInspector]
	public CircuitSplineMaster circuitSplineMaster;

	[HideInInspector]
	public InfoCar _gameInfoCar;

	/// <summary>
	/// Filled once in Awake from child components. IsInCircuit scans all of these, while
	/// activation-zone checks only use _enabledChallanges.
	/// </summary>
	private Challange[] _challanges;
	private List<Challange> _enabledChallanges;
	/// <summary>
	/// Compared with gameLogic.GetSpeed(). With the default of 5, a car at speed 6 starts the
	/// chronometer and a car at speed 4 does not.
	/// </summary>
	public float startChronoSpeedThreshold = 5;
	private Challange _challangeInActivationZone;
	public AIContoller _aiContollerCity;
	public GameObject _carsParent;

	private ChallangeCircuit _circuitInActivationZone;

	/// <summary>
	/// Return point in the open world, saved by SetLastTransform and read by
	/// SetCarTransform_LastPoint when a circuit is left.
	/// </summary>
	private Vector3 _lastPosition;
	private Quaternion _lastRotation;
	private List<Challange> _auxChallanges;
	private List<ChallangeCircuit> _auxCircuits;

    /// <summary>
    /// Every ChallangeCircuit found when this component is enabled. They are hidden while a circuit
    /// is played and shown again afterwards.
    /// </summary>
    public ChallangeCircuit[] allChallanges;

	void Awake ()
	{
		// Removes only this component, not its GameObject, when the manager reports that
		// challenges are unavailable.
		if (!MySingleton<Manager>.Instance.isChallangeAvailable) {
			DestroyImmediate (this);
		}
		_challanges = GetComponentsInChildren<Challange> ();
		_auxChallanges = new List<Challange> ();
		_auxCircuits = new List<ChallangeCircuit> ();
		// Registers this instance so other code can reach it through the manager singleton.
		MySingleton<Manager>.Instance.challangeModeManager = this;
	}

	void Start ()
	{



		GameModeConfiguration ();
		_enabledChallanges = new List<Challange> ();
		// Takes a snapshot of which challenges are active at Start. Challenges activated later are
		// not considered for activation zones.
		SetEnabledChallanges ();
		MySingleton<Manager>.Instance.gameLogic.challangeModeManager = this;

		// In Checkpoint mode the object and its UI panel are torn down. OnDestroy then clears the
		// reference just given to gameLogic.
		if (MySingleton<Manager>.Instance.gameMode == Manager.GameMode.Checkpoint) {
			gameObject.SetActive (false);
			NGUITools.SetActive (pnChallangeMode.gameObject, false);
			Destroy (gameObject);
			Destroy (pnChallangeMode.gameObject);
		}
	}

    void OnEnable()
    {
        // OnEnable runs before Start, so the list holds only the circuits that exist at that
        // moment.
        GetAllChallanges();
    }
    void OnDestroy ()
	{
		// The manager singleton may already be gone during scene teardown, so nothing is
		// unregistered then.
		if (MySingleton<Manager>.Instance == null) {
			return;
		}
		if (MySingleton<Manager>.Instance.gameLogic != null) {
			MySingleton<Manager>.Instance.gameLogic.challangeModeManager = null;
		}
	}
	
	void Update ()
	{
		// Outside a circuit nothing happens. Inside one, Update only polls the load until
		// isLoaded, then moves on to timing.
		if (IsInCircuit ()) {
			if (currentChallange.GetCurrentCircuit ().isLoaded) {
				if (Chronometer.IsRunning ()) {
					checkpointMaster.Check (MySingleton<Manager>.Instance.gameLogic.currentCar.position, new Vector3 (1.5f, 2f, 3f));
					MySingleton<Manager>.Instance.guiChallangeModeLogic.lbElapsedTime.text = Converter.GetRaceTimeFromSeconds (Chronometer.GetElapsed (), true);
				} else {
					// The timer starts only when the car is above the threshold, at least one
					// checkpoint remains and the timer is not paused. Because
					// OnPassThroughAllCheckpoint pauses it, a finished run does not restart until
					// a Reset.
					if (MySingleton<Manager>.Instance.gameLogic.GetSpeed () > startChronoSpeedThreshold && checkpointMaster.GetRemaining () > 0 && !Chronometer.IsPaused ()) {
						Chronometer.Start ();
					}
				}
			} else {
                currentChallange.GetCurrentCircuit().CheckEnterAsyncOperation();
			}
		}
	}

	void SetEnabledChallanges ()
	{
		_enabledChallanges.Clear ();
		for (int i = 0; i < _challanges.Length; i++) {
			if (_challanges [i].gameObject.activeSelf) {
				_enabledChallanges.Add (_challanges [i]);
			}
		}
	}

	/// <summary>
	/// Picks the first enabled challenge that reports any circuit in its zone, and the first such
	/// circuit. Before returning true it loads that circuit's saved preferences.
	/// </summary>
	bool CheckAndSetInActivationZone ()
	{
		for (int i = 0; i < _enabledChallanges.Count; i++) {
			_auxCircuits.Clear ();
			_auxCircuits = _enabledChallanges [i].GetCircuitsInActivationZone ();
			if (_auxCircuits.Count > 0) {
				_challangeInActivationZone = _enabledChallanges [i];
				_circuitInActivationZone = _auxCircuits [0];
				_challangeInActivationZone.LoadCircuitPlayerPref (_circuitInActivationZone);
				return true;
			}
		}
		return false;
	}

	void SetCurrentGameObjects (ChallangeCircuit circuit)
	{
		// Looks up the circuit's scene root by name, then its ChallangeConfig child. Each missing
		// sub-object is logged as an error, and the method carries on.
		sceneGameObject = GameObject.Find (circuit.GetSceneName ());
		GameObject challangeConfig = sceneGameObject.transform.FindChild ("ChallangeConfig").gameObject;
		if (challangeConfig == null) {
			Debug.LogError ("Falta el objeto ChallangeConfig");
		}

		startingPoint = challangeConfig.transform.FindChild ("StartingPoint");
		if (startingPoint == null) {
			Debug.LogError ("Falta el objeto Starting Point");
		}

		checkpointMaster = challangeConfig.GetComponentInChildren<CheckpointMaster> ();
		if (checkpointMaster == null) {
			Debug.LogError ("Falta el objeto Checkpoint Master");
		}

		spawnerMaster = challangeConfig.GetComponentInChildren<SpawnerMaster> ();
		if (spawnerMaster == null) {
			Debug.LogError ("Falta el objeto Spawner Master");
		}

		circuitSplineMaster = challangeConfig.GetComponentInChildren<CircuitSplineMaster> ();
		if (circuitSplineMaster == null) {
			Debug.LogError ("Falta el objeto CircuitSplineMaster Master");
		} else {
			// The spline master is switched on only when it is found.
			circuitSplineMaster.enabled = true;
		}
	}

	/// <summary>
	/// Resets the timer, freezes the car, moves it to the start and restarts the checkpoints. The
	/// chronometer then restarts from Update once the car exceeds the speed threshold.
	/// </summary>
	public void RetryCircuit ()
	{
		Chronometer.Reset ();
		DisableCarControl ();
		SetCarTransform_StartingPoint ();
		checkpointMaster.Restart ();
	}

	public void RespawnLastCheckpoint ()
	{
		// Respawns at the last checkpoint reached, or at the starting point when none has been
		// reached yet. The timer keeps running.
		if (checkpointMaster.GetLast ()) {
			SetCarTransform (checkpointMaster.GetLast ().transform.position, checkpointMaster.GetLast ().transform.rotation);
		} else {
			SetCarTransform_StartingPoint ();
		}
		spawnerMaster.isChecked = false;
	}

	public void OnCircuitEntered (ChallangeCircuit circuit)
	{
		// Order matters here. SetCurrentGameObjects supplies startingPoint, and the challenge car
		// must be instantiated before SetCarTransform moves gameLogic.currentCar.
		GameModeConfiguration ();
		SetCurrentGameObjects (circuit);
		Chronometer.Reset ();
		MySingleton<Manager>.Instance.gameLogic.InstantiateCar (challangeInfoCar, vehicleCamera);
		SetCarTransform_StartingPoint ();
		DisableCarControl ();

        DisableTraffic ();
        ShowOrHideChallenges(false);
	}

	public void OnCircuitLeave (ChallangeCircuit circuit)
	{
		print ("============= HE TERMINADO EL CIRCUITO ================");
		// For every challenge except DESERTO_NEVADA, the car's position at the end of the circuit
		// becomes the return point. For that one, the transform saved in
		// PlayCircuitInActivationZone is kept.
		if (GetChallangeInActivationZone ().key != ChallangeKey.DESERTO_NEVADA) {
			MySingleton<Manager>.Instance.challangeModeManager.SetLastTransform ();
		} 
		Chronometer.Reset ();
		MySingleton<Manager>.Instance.gameLogic.InstantiateGameCar (vehicleCamera);
		SetCarTransform_LastPoint ();
		EnableCarControl ();

		ShowOrHideChallenges(true);
		EnableTraffic ();
	}

	/// <summary>
	/// Pausing keeps the elapsed time visible and stops Update from restarting the timer.
	/// </summary>
	public void OnPassThroughAllCheckpoint (CheckpointScript checkpoint)
	{
		Chronometer.Pause ();
	}

	public bool CanPlayCircuit ()
	{
		// Thanks to short-circuit evaluation, the zone check and its preference loading run only
		// while no circuit is being played.
		return !IsInCircuit () && CheckAndSetInActivationZone ();
	}

	public bool IsInCircuit ()
	{
		for (int i = 0; i < _challanges.Length; i++) {
			if (_challanges [i].IsInCircuit ()) {
				return true;
			}
		}
		return false;
	}

	public void PlayCircuitInActivationZone ()
	{
		// Relies on a prior true result from CanPlayCircuit, otherwise the zone fields may be null
		// or stale. Afterwards it saves the open-world car's transform as the return point.
		currentChallange = _challangeInActivationZone;
		currentChallange.PlayCircuit (_circuitInActivationZone);
		SetLastTransform ();
	}

	public Challange GetChallangeInActivationZone ()
	{
		return _challangeInActivationZone;
	}

	public ChallangeCircuit GetCircuitInActivationZone ()
	{
		return _circuitInActivationZone;
	}

	public void SetLastTransform ()
	{
		// Lifts the car 0.1 and keeps only its yaw, so a car tilted at (10, 90, 5) is stored as
		// (0, 90, 0) and comes back upright.
		_lastPosition = MySingleton<Manager>.Instance.gameLogic.currentCar.position + new Vector3 (0f, 0.1f, 0f);
		_lastRotation = Quaternion.Euler (0, MySingleton<Manager>.Instance.gameLogic.currentCar.rotation.eulerAngles.y, 0f);
   	}


	private void SetCarTransform (Vector3 position, Quaternion rotation)
	{
		// Clears input and both velocities so the moved car does not keep its previous momentum.
		MySingleton<Manager>.Instance.gameLogic.ResetCarInput ();
		MySingleton<Manager>.Instance.gameLogic.currentCar.position = position;
		MySingleton<Manager>.Instance.gameLogic.currentCar.rotation = rotation;
		MySingleton<Manager>.Instance.gameLogic.currentCar.rigidbody.velocity = Vector3.zero;
		MySingleton<Manager>.Instance.gameLogic.currentCar.rigidbody.angularVelocity = Vector3.zero;
	}

	private void SetCarTransform_StartingPoint ()
	{
		SetCarTransform (startingPoint.position, startingPoint.rotation);
	}

	private void SetCarTransform_LastPoint ()
	{
		// Adds 0.5 more, so a car saved through SetLastTransform reappears 0.6 above its recorded
		// position.
		SetCarTransform (_lastPosition + new Vector3 (0, 0.5f, 0), _lastRotation);

	}

	public void EnableCarControl ()
	{
		MySingleton<Manager>.Instance.gameLogic.currentCar.GetComponent<CarLogic> ().LockXZMovements (false);
		MySingleton<Manager>.Instance.gameLogic.currentCar.GetComponent<CarControl> ().enabled = true;
	}

	public void DisableCarControl ()
	{
		MySingleton<Manager>.Instance.gameLogic.ResetCarInput ();
		MySingleton<Manager>.Instance.gameLogic.currentCar.GetComponent<CarLogic> ().LockXZMovements (true);
		MySingleton<Manager>.Instance.gameLogic.currentCar.GetComponent<CarControl> ().enabled = false;
	}

	private void GameModeConfiguration ()
	{
		if (MySingleton<Manager>.Instance.gameMode == Manager.GameMode.Traffic) {
			// Caches the city AI controller and the cars parent only once. This happens only in
			// Traffic mode with the City system and an existing traffic prefab.
			if ((Manager.TrafficSystem.City == MySingleton<Manager>.Instance.trafficSystem) && _aiContollerCity == null && MySingleton<Manager>.Instance.gameLogic.instanceTraffic != null && MySingleton<Manager>.Instance.gameLogic.instanceTraffic.trafficPrefab != null) {
				_aiContollerCity = MySingleton<Manager>.Instance.gameLogic.instanceTraffic.trafficPrefab.GetComponent<AIContoller> ();
				_carsParent = GameObject.Find (TRAFFIC_MODE_CARS_PARENT_GAMEOBJECT_NAME);
			}
		}
	}

	private void EnableTraffic ()
	{
		if (MySingleton<Manager>.Instance.gameMode != Manager.GameMode.Traffic) {
			return;
		}
		// For non-ITS traffic, the cache is filled lazily and cleared when the traffic instance is
		// gone. Only a cached controller triggers reactivation of the controller, the instantiater
		// and the cars parent.
		if (MySingleton<Manager>.Instance.trafficSystem != Manager.TrafficSystem.ITStraffic) {
			if (MySingleton<Manager>.Instance.gameLogic.instanceTraffic != null && _aiContollerCity == null) {
				_aiContollerCity = MySingleton<Manager>.Instance.gameLogic.instanceTraffic.trafficPrefab.GetComponent<AIContoller> ();
				_carsParent = GameObject.Find (TRAFFIC_MODE_CARS_PARENT_GAMEOBJECT_NAME);

			} else if (MySingleton<Manager>.Instance.gameLogic.instanceTraffic == null) {
				_aiContollerCity = null;
				_carsParent = null;
			}
			if (_aiContollerCity != null) {
				_aiContollerCity.gameObject.SetActive (true);
				MySingleton<Manager>.Instance.gameLogic.trafficModeInstantiater.SetActive (true);
				_carsParent.SetActive (true);
			}
		} else {
			// For ITS traffic, the zone activation object is found by name and rebuilds the
			// traffic.
			GameObject trafficITSZoneActivation = GameObject.Find ("TrafficITSZoneActivation");
			if (trafficITSZoneActivation != null) {
				trafficITSZoneActivation.GetComponent<TrafficITSZoneActivation> ().CreateTraffic ();
				Debug.Log ("Creado el traficou en enabletraffic");
			}
		}
	}

	private void DisableTraffic ()
	{
		if (MySingleton<Manager>.Instance.gameMode != Manager.GameMode.Traffic) {
			return;
		}
		if (MySingleton<Manager>.Instance.trafficSystem != Manager.TrafficSystem.ITStraffic) {
			// Refreshes the cache only when the traffic instance is absent or its prefab exists.
			// Unlike EnableTraffic, it leaves trafficModeInstantiater active.
			if (MySingleton<Manager>.Instance.gameLogic.instanceTraffic == null || MySingleton<Manager>.Instance.gameLogic.instanceTraffic.trafficPrefab != null) {
				if (MySingleton<Manager>.Instance.gameLogic.instanceTraffic != null && _aiContollerCity == null) {
					_aiContollerCity = MySingleton<Manager>.Instance.gameLogic.instanceTraffic.trafficPrefab.GetComponent<AIContoller> ();
					_carsParent = GameObject.Find (TRAFFIC_MODE_CARS_PARENT_GAMEOBJECT_NAME);
				} else if (MySingleton<Manager>.Instance.gameLogic.instanceTraffic == null) {
					_aiContollerCity = null;
					_carsParent = null;
				}
			}
			if (_aiContollerCity != null) {
				_aiContollerCity.gameObject.SetActive (false);
				_carsParent.SetActive (false);

			}
		} else {
			// For ITS traffic, the same named zone object deletes the traffic instead.
			GameObject trafficITSZoneActivation = GameObject.Find ("TrafficITSZoneActivation");
			if (trafficITSZoneActivation != null) {
				trafficITSZoneActivation.GetComponent<TrafficITSZoneActivation> ().DeleteTraffic ();
			}
		}

	}


    private void GetAllChallanges()
    {
        allChallanges = FindObjectsOfType<ChallangeCircuit>();

    }

    private void ShowOrHideChallenges(bool show)
    {
        foreach (var circuit in allChallanges)
        {
            circuit.gameObject.SetActive(show);
        }
    }

	public void ShowLeaderboard ()
	{
		// Inside a circuit, shows the current circuit's leaderboard. Otherwise it shows the zone
		// circuit's leaderboard, or nothing when no zone circuit is set.
		if (IsInCircuit ()) {
			currentChallange.ShowCurrentCircuitLeaderboard ();
		} else {
			if (_circuitInActivationZone != null) {
				_challangeInActivationZone.ShowCircuitLeaderboard (_circuitInActivationZone);
			} 
		}
	}

}
