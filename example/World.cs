/*
 * Builds a whole challenge-mode world in memory and lets tests play it as a player would. The
 * constructor creates the manager, the game logic, cars as inactive prefabs, two level zones and
 * the traffic for the chosen system. It then builds the UI, filling every empty Component field of
 * the two screens with a widget by reflection and rearranging the widgets by Layout. Last it adds
 * three challenges with their circuits and scenes, spawns the player car and runs one frame. The
 * public helpers then step frames, wait on conditions, steer the car, send clicks and print the
 * visible panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The host's part: builds the world as the game's scenes would, and drives and clicks as a player would.
public class World
{
	// Where each widget of the challenge screens stands: the first of a line is the parent of the others.
	static readonly string[] Layout = {
		"pnActivationZone lbActivationZoneName lbActivationZoneBestTime lbActivationZoneBestTotalSpeed lbActivationZoneBestTotalCrashables",
		"pnPreview lbPreviewName lbResume lbBestTime lbBestSpeed lbBestCrashables btPlay",
		"pnPlaying lbElapsedTime btResetCar spRadarSpeeds SpCrashablesCounter spFlash",
		"spRadarSpeeds lbRadar lbLastSpeed lbTotalSpeed",
		"SpCrashablesCounter lbCrashablesCounter",
		"pnFinish lbFinishName lbFinishElapsed lbFinishBestTime spFinalRadarSpeeds lbFinishBestSpeed lbFinishBestCrashables wgCrashableResultBar spChallangeProgressBackground spNewCarUnlocked spReward",
		"spFinalRadarSpeeds radarsGrid lbFinalTotalSpeed",
		"wgCrashableResultBar lbFinalCrashables wgCrashableResult spCrashableResult wdChallangeSuccess wdChallangeFailed",
		"spChallangeProgressBackground spChallangeProgress",
		"spReward lbReward",
		"pnSpawner cSpawnerCamera"
	};

	/// <summary>
	/// Filled in by the constructor so that tests can reach the objects it built; the fields are
	/// not read again inside this class.
	/// </summary>
	public Manager manager;
	public GameLogic gameLogic;
	public GUIGameLogic guiGameLogic;
	public GUIChallangeMode gui;
	public ChallangeModeManager challangeModeManager;
	/// <summary>
	/// Each is the first circuit of its challenge; the second trial circuit is built but not kept
	/// in a field.
	/// </summary>
	public ChallangeCircuit trial, radar, crashable;
	public Challange trialChallange;
	public LevelZone zoneA, zoneB;
	public VehicleCamera vehicleCamera;
	public GameObject carsParent;
	/// <summary>
	/// Keyed by widget name, so a second widget of the same name replaces the first, and Layout's
	/// lookups then see the later one; both screens' Fill calls share this map.
	/// </summary>
	private Dictionary<string, GameObject> _widgets = new Dictionary<string, GameObject> ();
	/// <summary>
	/// Only circuits given checkpoints get an entry, so indexing it with Challange_Trial_Circuit_2
	/// throws KeyNotFoundException.
	/// </summary>
	private Dictionary<SceneIndex, Transform> _scenes = new Dictionary<SceneIndex, Transform> ();

	public World (Manager.GameMode gameMode = Manager.GameMode.FreeRide, Manager.TrafficSystem trafficSystem = Manager.TrafficSystem.City, bool isChallangeAvailable = true)
	{
		// Both resets come before any object is created, since engine state is static and would
		// otherwise carry over from a previous World.
		Engine.Reset ();
		Chronometer.Reset ();
		manager = Add<Manager> ("Manager");
		manager.gameMode = gameMode;
		manager.trafficSystem = trafficSystem;
		manager.isChallangeAvailable = isChallangeAvailable;
		manager.ads = new ManagerAds ();
		manager.atlasCar = Add<UIAtlas> ("AtlasCar");
		gameLogic = manager.gameLogic = Add<GameLogic> ("GameLogic");
		gameLogic.mainArrowPointer = Add<Transform> ("MainArrowPointer");
		gameLogic.persistentCollectablesParent = new GameObject ("Collectables");
		gameLogic.currentCamera = Add<Camera> ("MainCamera");
		vehicleCamera = gameLogic.currentCamera.gameObject.AddComponent<VehicleCamera> ();
		// Ids 1, 2, 7 and 8 go to the player, challenge, trial and radar cars; each icon name is
		// its idName plus "_icon".
		gameLogic.gameInfoCar = Car ("PlayerCar", 1, "player_car");
		zoneA = Zone ("Zone_A", 0);
		// Zone B lies 400 units north of zone A, well beyond every circuit, which all sit between
		// z = 0 and z = 400.
		zoneB = Zone ("Zone_B", 400);
		gameLogic.allZones = new[] { zoneA, zoneB };
		// In City mode the traffic prefab is an active object and carsParent is created; ModeTests
		// expects both to be deactivated while in a circuit. Any other system instead gets a zone
		// activation whose prefab is an inactive "TrafficITS" object, instantiated by its Start.
		if (trafficSystem == Manager.TrafficSystem.City) {
			gameLogic.instanceTraffic = Add<InstanceTraffic> ("InstanceTraffic");
			gameLogic.instanceTraffic.trafficPrefab = Add<AIContoller> ("TrafficCity").gameObject;
			gameLogic.trafficModeInstantiater = new GameObject ("TrafficModeInstantiater");
			carsParent = new GameObject (ChallangeModeManager.TRAFFIC_MODE_CARS_PARENT_GAMEOBJECT_NAME);
		} else {
			Add<TrafficITSZoneActivation> ("TrafficITSZoneActivation").trafficPrefab = Prefab ("TrafficITS");
		}

		Transform uiRoot = Add<Transform> ("UI Root");
		guiGameLogic = manager.guiGameLogic = Add<GUIGameLogic> ("GUIGameLogic", uiRoot);
		// Run before backButton is set, because Fill is what creates backButton.
		Fill (guiGameLogic, uiRoot);
		guiGameLogic.backButton.function = GUIGameButton.GameButtonFunction.Pause;
		gui = Add<GUIChallangeMode> ("GUIChallangeMode", uiRoot);
		gui.guiGameLogic = guiGameLogic;
		// Created before Fill (gui) runs, so Fill finds this field non-null and keeps it, and
		// every other widget of that screen is then placed under it.
		gui.pnChallangeMode = Widget ("pnChallangeMode", typeof (UIPanel), uiRoot) as UIPanel;
		gui.signs = new GameObject ("Signs");
		gui.radarSpeedThumbnail = Prefab ("RadarSpeedThumbnail");
		// The thumbnail is an inactive prefab. lbName is added before lbSpeed, so
		// GetComponentsInChildren<UILabel> returns each cell's name before its speed, which is the
		// order RadarTests expects.
		radarLabelInfo thumbnail = gui.radarSpeedThumbnail.AddComponent<radarLabelInfo> ();
		thumbnail.lbName = Add<UILabel> ("lbName", thumbnail.transform);
		thumbnail.lbSpeed = Add<UILabel> ("lbSpeed", thumbnail.transform);

		challangeModeManager = gui.challangeModeManager = Add<ChallangeModeManager> ("ChallangeModeManager");
		challangeModeManager.pnChallangeMode = gui.pnChallangeMode;
		challangeModeManager.vehicleCamera = vehicleCamera;
		challangeModeManager.challangeInfoCar = Car ("ChallangeCar", 2, "challange_car");
		trialChallange = AddChallange (ChallangeKey.Trial, ChallangeRewardType.CarUnlocked, Car ("TrialCar", 7, "trial_car"));
		// Trial 1 has its activation point at the origin and checkpoints at z = 150, 200 and 250;
		// Trial 2 at x = -100 gets none, so no scene is built for it.
		trial = AddCircuit (trialChallange, SceneIndex.Challange_Trial_Circuit_1, "Trial 1", 0, new[] { 150f, 200f, 250f });
		AddCircuit (trialChallange, SceneIndex.Challange_Trial_Circuit_2, "Trial 2", -100, null);
		// The scene root is an inactive prefab, so includeInactive must be true: with false,
		// GetComponentsInChildren returns an empty array and [0] throws.
		Add<Transform> ("Spawner", _scenes [trial.sceneIndex].GetComponentsInChildren<SpawnerMaster> (true) [0].transform, new Vector3 (20, 0, 175));

		Challange radarChallange = AddChallange (ChallangeKey.Radar, ChallangeRewardType.Percentage, Car ("RadarCar", 8, "radar_car"));
		// The radar circuit at x = 50 has a single checkpoint at z = 220, beyond the three radars
		// placed at z = 130, 160 and 190.
		radar = AddCircuit (radarChallange, SceneIndex.Challange_Radar_Circuit_1, "Radar 1", 50, new[] { 220f });
		gui.radarManager = Add<RadarManager> ("RadarManager", _scenes [radar.sceneIndex]);
		gui.radarManager.lastCheckpoint = _scenes [radar.sceneIndex].GetComponentsInChildren<CheckpointScript> (true) [0];
		// Only the radar at z = 130 starts with an enabled collider and an active aura; the array
		// keeps the order 130, 160, 190.
		gui.radarManager.radars = new[] { 130, 160, 190 }.Select (z => AddRadar (z == 130, new Vector3 (50, 0, z))).ToArray ();

		// No car is given because the reward is money; the 500 set next is the value
		// CrashableTests reads back from lbReward.
		Challange crashableChallange = AddChallange (ChallangeKey.Crashable, ChallangeRewardType.Money, null);
		crashableChallange.money = 500;
		crashable = AddCircuit (crashableChallange, SceneIndex.Challange_Crashable_Circuit_1, "Crashable 1", 100, new[] { 400f });
		// Parented to the crashable scene root, so the manager and its crashables become active
		// only when that scene is loaded.
		gui.crashableChallengeManager = Add<CrashableChallangeManager> ("CrashableChallangeManager", _scenes [crashable.sceneIndex]);
		gui.crashableChallengeManager.chronoEvents = gui.crashableChallengeManager.gameObject.AddComponent<ChronoEvents> ();
		// The countdown lasts 10 seconds once Init copies this time into remaining.
		gui.crashableChallengeManager.chronoEvents.time = 10;
		// Twelve crashables stand on the circuit's line x = 100 at z = 110, 115, … 165, so a drive
		// north to z = 170 passes through all of them.
		for (int i = 0; i < 12; i++)
			Add<Transform> ("Crashable", gui.crashableChallengeManager.transform, new Vector3 (100, 0, 110 + i * 5));

		// Must follow every assignment to gui's fields and precede the Layout loop, which looks up
		// each widget by name and throws if one is missing.
		Fill (gui, gui.pnChallangeMode.transform);
		// The first name of each line becomes the parent of the rest. Because spRadarSpeeds is
		// both a child in one line and a parent in another, the order of the lines does not change
		// the result.
		foreach (string[] line in Layout.Select (line => line.Split (' ')))
			foreach (string child in line.Skip (1))
				_widgets [child].transform.parent = _widgets [line [0]].transform;
		gui.spChallangeProgress.gameObject.AddComponent<GUIGameButton> ();
		// The flash starts invisible and its tween aims at 0.
		gui.spFlash.alpha = 0;
		gui.spFlash.gameObject.AddComponent<TweenAlpha> ().to = 0;

		gameLogic.InstantiateGameCar (vehicleCamera);
		// The car starts 30 units south of the origin, outside every activation zone, so no
		// challenge triggers before a test drives.
		gameLogic.currentCar.position = new Vector3 (0, 0, -30);
		Engine.Frame ();
	}

	/// <summary>
	/// A GameObject already has its own Transform as its first component, so a Transform request
	/// returns that one instead of adding a second, which the transform property would ignore.
	/// </summary>
	static T Add<T> (string name, Transform parent = null, Vector3 position = default) where T : Component
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		go.transform.position = position;
		return typeof (T) == typeof (Transform) ? go.transform as T : go.AddComponent<T> ();
	}

	// A prefab: an inactive object outside the scenes
	static GameObject Prefab (string name)
	{
		GameObject prefab = new GameObject (name);
		prefab.SetActive (false);
		return prefab;
	}

	/// <summary>
	/// The car is an inactive prefab; idName "player_car", for example, gives the icon name
	/// "player_car_icon".
	/// </summary>
	static InfoCar Car (string name, int id, string idName)
	{
		GameObject car = Prefab (name);
		car.AddComponent<Rigidbody> ();
		car.AddComponent<CarLogic> ();
		car.AddComponent<CarControl> ();
		car.AddComponent<CarCameras> ();
		Add<Camera> ("Camera", car.transform);
		InfoCar info = car.AddComponent<InfoCar> ();
		info.id = id;
		info.idName = idName;
		info.iconName = idName + "_icon";
		return info;
	}

	static LevelZone Zone (string sceneName, float z)
	{
		// "Zone_A".Substring (4) is "_A", so the zone is named "LevelZone_A", the name the
		// analytics line in CrashableTests shows. The root object created next carries the scene
		// name, so the Application stub can find it by name.
		LevelZone zone = Add<LevelZone> ("LevelZone" + sceneName.Substring (4), null, new Vector3 (0, 0, z));
		zone.sceneName = sceneName;
		new GameObject (sceneName);
		return zone;
	}

	Challange AddChallange (ChallangeKey key, ChallangeRewardType rewardType, InfoCar infoCar)
	{
		// Each challenge is a child of the manager named after its key, and its circuits become
		// its children; CrashableTests reaches the challenge through the circuit's parent.
		Challange challange = Add<Challange> (key.ToString (), challangeModeManager.transform);
		challange.key = key;
		challange.rewardType = rewardType;
		challange.infoCar = infoCar;
		challange.resume = key + ": the best of every circuit counts";
		return challange;
	}

	// The circuit's activation zone, and its scene where it has checkpoints: it starts at z = 100 and runs north
	ChallangeCircuit AddCircuit (Challange challange, SceneIndex sceneIndex, string name, float x, float[] checkpoints)
	{
		// The circuit object stands at (x, 0, 0), its activation point. Its leaderboard id, for
		// example "board_Challange_Radar_Circuit_1", is the board named in the reported scores.
		ChallangeCircuit circuit = Add<ChallangeCircuit> (name, challange.transform, new Vector3 (x, 0, 0));
		circuit.sceneIndex = sceneIndex;
		circuit.leaderboardId = "board_" + sceneIndex;
		if (checkpoints == null)
			return circuit;
		// The scene root is an inactive prefab named as the enum value, the same name GetSceneName
		// returns and the Application stub activates on load.
		_scenes [sceneIndex] = Prefab (sceneIndex.ToString ()).transform;
		Transform config = Add<Transform> ("ChallangeConfig", _scenes [sceneIndex]);
		Add<Transform> ("StartingPoint", config, new Vector3 (x, 0, 100));
		Add<SpawnerMaster> ("SpawnerMaster", config);
		Transform checkpointMaster = Add<CheckpointMaster> ("CheckpointMaster", config).transform;
		Transform route = Add<CircuitSplineMaster> ("CircuitSplineMaster", config).transform;
		// Route points sit 30 units up, one at the start and one above each checkpoint, in the
		// same order as the checkpoints.
		Add<Transform> ("RoutePoint", route, new Vector3 (x, 30, 100));
		foreach (float z in checkpoints) {
			Add<CheckpointScript> ("Checkpoint", checkpointMaster, new Vector3 (x, 0, z));
			Add<Transform> ("RoutePoint", route, new Vector3 (x, 30, z));
		}
		return circuit;
	}

	ChallangeRadarLogic AddRadar (bool first, Vector3 position)
	{
		// Radars always go into the radar circuit's scene, and each radar's target is its own
		// transform.
		ChallangeRadarLogic radar = Add<ChallangeRadarLogic> ("Radar", _scenes [SceneIndex.Challange_Radar_Circuit_1], position);
		radar.target = radar.transform;
		radar.gameObject.AddComponent<Collider> ().enabled = first;
		radar.aura = new GameObject ("Aura");
		radar.aura.transform.parent = radar.transform;
		radar.aura.SetActive (first);
		return radar;
	}

	// Each field of the screen that the inspector would fill gets a widget of its own
	void Fill (MonoBehaviour screen, Transform parent)
	{
		// Only Component-typed public fields that are still null get a widget named after the
		// field, so values assigned beforehand survive.
		foreach (FieldInfo field in screen.GetType ().GetFields ())
			if (typeof (Component).IsAssignableFrom (field.FieldType) && field.GetValue (screen) == null)
				field.SetValue (screen, Widget (field.Name, field.FieldType, parent));
	}

	Component Widget (string name, Type type, Transform parent)
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		_widgets [name] = go;
		// Every panel gets a half-second alpha tween; the other widget types get none.
		if (type == typeof (UIPanel))
			go.AddComponent<TweenAlpha> ().duration = 0.5f;
		return type == typeof (Transform) ? go.transform : go.AddComponent (type);
	}

	public void Frames (int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame ();
	}

	public void Until (Func<bool> done)
	{
		// The condition is checked before each frame, so one that is already true costs no frame.
		// The TimeoutException comes after 5000 frames without success.
		for (int i = 0; !done (); i++) {
			if (i == 5000)
				throw new TimeoutException ("it never happened");
			Engine.Frame ();
		}
	}

	// The player drives while the car's control is on
	public void DriveTo (float x, float z, float speed = 20)
	{
		// Each check sets the car's velocity straight at the target with magnitude speed. It stops
		// and zeroes the velocity within speed × 0.02 of the target (0.4 units at 20), or at once
		// if CarControl is disabled, so a drive during a pause or after a finish ends where the
		// car already stands.
		Until (() => {
			Transform car = gameLogic.currentCar;
			Vector3 way = new Vector3 (x, 0, z) - car.position;
			bool stop = way.magnitude < speed * 0.02f || !car.GetComponent<CarControl> ().enabled;
			car.rigidbody.velocity = stop ? Vector3.zero : way * (speed / way.magnitude);
			return stop;
		});
	}

	public void Click (MonoBehaviour button)
	{
		// SendMessage calls OnClick on every MonoBehaviour of the button's object, not only on the
		// button component.
		button.gameObject.SendMessage ("OnClick");
	}

	// Drives into the circuit's activation zone, enters it, skips the route and plays
	public void Play (ChallangeCircuit circuit)
	{
		// Stopping 5 units south of the circuit's origin keeps the car within the default
		// activationRadius of 10.
		DriveTo (circuit.transform.position.x, circuit.transform.position.z - 5);
		Enter ();
		Click (gui.btPlay);
		Click (gui.btPlay);
	}

	public void Enter ()
	{
		// Returns only after the preview panel is active, or throws from Until after 5000 frames.
		gui.EnterInCircuitInActivationZone ();
		Until (() => gui.pnPreview.gameObject.activeSelf);
	}

	// What the challenge screens show
	public void Show (string step)
	{
		Console.WriteLine ("== " + step + (guiGameLogic.pnHUD.gameObject.activeSelf ? " [HUD]" : ""));
		// A panel is printed only if it is active in the hierarchy and not fully transparent, so
		// hidden or faded screens stay out of the output.
		foreach (UIPanel panel in new[] { gui.pnActivationZone, gui.pnPreview, gui.pnPlaying, gui.pnFinish, gui.pnSpawner })
			if (panel.gameObject.activeInHierarchy && panel.alpha > 0)
				Console.WriteLine ("  " + panel.name + ": " + string.Join (", ", panel.GetComponentsInChildren<MonoBehaviour> ().Select (Describe).Where (d => d != null)));
	}

	static string Describe (MonoBehaviour widget)
	{
		// Labels print as name="text". Sprites add their sprite name in brackets and, below full
		// fill, a percentage: fillAmount 0.5 gives " 50%". Buttons add their function, other
		// widgets give only their name, and anything else gives null, which Show filters out.
		if (widget is UILabel label)
			return widget.name + "=\"" + label.text + "\"";
		if (widget is UISprite sprite)
			return widget.name + (sprite.spriteName == null ? "" : "(" + sprite.spriteName + ")") + (sprite.fillAmount < 1 ? " " + sprite.fillAmount.ToString ("0%") : "");
		if (widget is GUIGameButton button)
			return widget.name + "[" + button.function + "]";
		return widget is UIWidget ? widget.name : null;
	}
}
