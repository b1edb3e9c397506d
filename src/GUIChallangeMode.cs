/*
 * Drives the challenge-mode HUD for the Trial, Radar and Crashable challenge kinds. It switches
 * between five panels (activation zone, preview, playing, spawner, finish) as the player nears a
 * circuit, enters it, plays, respawns and finishes. Awake registers the component on the Manager
 * singleton, and UpdateChallangeMode is called repeatedly from outside to fade the activation-zone
 * panel and, inside a circuit, to update the trial clock and the reward fill bar.
 * EnterInCircuitInActivationZone subscribes to the circuit's enter and leave events, and
 * OnCircuitEntered then subscribes to the checkpoint, spawner, timer and route-finish events whose
 * handlers show results, save scores and fire analytics. The back button's function moves between
 * BreakRoute, None and Pause during a challenge and is restored from a saved value on leave or
 * restart.
 */
using System;
using System.Collections;
using UnityEngine;

public class GUIChallangeMode : MonoBehaviour
{
	/// <summary>
	/// Holds the current challenge and circuit and does the gameplay side; most methods here update
	/// the UI and then forward to it.
	/// </summary>
	public ChallangeModeManager challangeModeManager;
	/// <summary>
	/// Challenge-specific reset button, shown in place of guiGameLogic.btResetCar in Trial and
	/// Crashable circuits and hidden again in OnCircuitLeave.
	/// </summary>
	public UIButton btResetCar;

	public UIPanel pnChallangeMode;

	public UIPanel pnActivationZone;
	public UILabel lbActivationZoneBestTime;
	public UILabel lbActivationZoneName;

	public UIPanel pnPreview;
	public UILabel lbBestTime;
	public UILabel lbPreviewName;

	public UILabel lbResume;
	/// <summary>
	/// Its function is set to BreakRoute on circuit entry and back to Play by BreakRoute, so the
	/// same button first skips the route and then starts the run.
	/// </summary>
	public GUIGameButton btPlay;

	public UIPanel pnPlaying;
	public UILabel lbElapsedTime;

	public UIPanel pnFinish;
	public UISprite spChallangeProgress;
	public UISprite spChallangeProgressBackground;
	public UISprite spNewCarUnlocked;
	public UISprite spReward;
	public UILabel lbReward;
	public UILabel lbFinishName;
	public UILabel lbFinishBestTime;
	public UILabel lbFinishElapsed;
	/// <summary>
	/// Seconds added to the finish panel's fade duration to get the fill duration, e.g. a 1 s fade
	/// plus 0.5 gives a 1.5 s fill.
	/// </summary>
	public float fillingAnimationPlusTime = 0.5f;

	public UIPanel pnSpawner;
	public Camera cSpawnerCamera;
	public GUIGameLogic guiGameLogic;
	public GameObject arrow;

	public UILabel lbActivationZoneBestTotalSpeed;
	public UILabel lbBestSpeed;
	public UISprite spRadarSpeeds;
	public UILabel lbTotalSpeed;
	public UILabel lbLastSpeed;
	public UILabel lbRadar;
	public UISprite spFlash;
	public AudioSource audioFlash;
	public UISprite spFinalRadarSpeeds;
	public UILabel lbFinalTotalSpeed;
	public UILabel lbFinishBestSpeed;


	/// <summary>
	/// Per-radar speeds in metres per second, reallocated to radars.Length by ResetRadarValues and
	/// read by index when the finish grid is filled.
	/// </summary>
	public float[] radarScoresMPS;
	/// <summary>
	/// Sum of radar speeds in metres per second; converted to current units for labels and to km/h
	/// for the leaderboard.
	/// </summary>
	public float radarTotalSpeedMPS;
	public RadarManager radarManager;
	public UIGrid radarsGrid;
	/// <summary>
	/// Each instance added to radarsGrid must carry a radarLabelInfo component, since
	/// UpdatePnFinish reads one from every grid child.
	/// </summary>
	public GameObject radarSpeedThumbnail; //ChallengeGUISpeedThumbnail es el prefab

	//challange crashable
	public CrashableChallangeManager crashableChallengeManager;
	/// <summary>
	/// Crash count for the finished run, copied from crashableChallengeManager in OnTimeOver and
	/// compared with CRASHABLE_MINIMUM_SCORE for the reward, the labels and the analytics result.
	/// </summary>
	public int totalCrashables;
	public UILabel lbActivationZoneBestTotalCrashables;
	public UILabel lbBestCrashables;
	public UISprite SpCrashablesCounter;
	public UILabel lbCrashablesCounter;
	public UILabel lbFinishBestCrashables;
	public UILabel lbFinalCrashables;
	public UISprite spCrashableResult;
	public UIWidget wgCrashableResult;
	public UIWidget wgCrashableResultBar;
	public UIWidget wdChallangeSuccess;
	public UIWidget wdChallangeFailed;


	/// <summary>
	/// Edge flag so the activation panel fades in once on entering the zone and reverses once on
	/// leaving, instead of on every update.
	/// </summary>
	private bool _insideActivationZone;

	/// <summary>
	/// Fill-bar animation state, written by SetRewardGUI and read by AnimateRewardGUI; times use
	/// unscaled time so the fill still runs while time is slowed to 0.01.
	/// </summary>
	private float _fillingAnimationDuration;
	private bool _fillingAnimate;
	private float _fillingAnimateStart;
	private float _fillingAnimateEnd;
	/// <summary>
	/// Reciprocal of the duration, so the lerp parameter is a multiplication each update.
	/// </summary>
	private float _fillingAnimateInvDuration;
	private float _fillingFrom;
	private float _fillingTo;

	//to reset back to his value when exit challenge
	private GUIGameButton.GameButtonFunction _lastDefaultBackButtonFunction;

	/// <summary>
	/// The single panel visible when pause opened, restored by ShowToPause; null when none was
	/// visible.
	/// </summary>
	private UIPanel _activePanelWhenPaused;

	/// <summary>
	/// Optional; both hide and show paths check it before use.
	/// </summary>
	public GameObject signs;

	private void Awake()
	{
	    // Registering in Awake, which runs before any Start, lets other scripts find this
	    // component through the Manager from their own Start.
	    MySingleton<Manager>.Instance.guiChallangeModeLogic = this;
	}

	// Use this for initialization
	private void Start ()
	{
		InitializeChallangeMode();
		// Replaces whatever arrow was set in the inspector with the Manager's game-logic arrow
		// object.
		arrow = MySingleton<Manager>.Instance.guiGameLogic.arrowTransform.gameObject;
	}

	//for any kind of circuit
	public void EnterInCircuitInActivationZone()
	{
		// Clears every challenge panel and covers the screen with the loading background; car
		// control stays off until Play enables it.
		ChallangeModeInactivateAll();

		guiGameLogic.HideHUD();
		NGUITools.SetActive(guiGameLogic.pnLoadingBg.gameObject, true);
		NGUITools.SetActive(guiGameLogic.btLights.gameObject, false);
	    SetEnableCollectablesParent(false);

		HideSignsInTrials();

		challangeModeManager.DisableCarControl();
        challangeModeManager.PlayCircuitInActivationZone();

        // OnCircuitLeave removes both handlers, so each entry is expected to be paired with one
        // leave.
        challangeModeManager.currentChallange.GetCurrentCircuit().OnEnteredEvent += OnCircuitEntered;
        challangeModeManager.currentChallange.GetCurrentCircuit().OnLeaveEvent += OnCircuitLeave;

        // Ad events are cleared, shown once, then disabled for the challenge; OnCircuitLeave calls
        // EnableAds again.
        MySingleton<Manager>.Instance.ads.ResetOccurredEvents();
        MySingleton<Manager>.Instance.ads.ShowAdsFromChallange();
        MySingleton<Manager>.Instance.ads.DisableAdsFromChallange();
	}

	private void HideSignsInTrials()
	{
		if (signs)
			NGUITools.SetActive(signs, false);
	}

	private void ShowSignsInTrials()
	{
		if (signs)
			NGUITools.SetActive(signs, true);
	}

	//for any kind of circuit
	public void Play()
	{
		// The scene value's string is split on underscores and the fourth token is sent, e.g.
		// "a_b_c_d" gives "d"; fewer than four tokens throws IndexOutOfRangeException.
		string[] arraySceneDes = challangeModeManager.currentChallange.GetCurrentCircuit().sceneIndex.ToString().Split('_');
		ManagerAnalytics.instance.FireChallengeStart(arraySceneDes[3], challangeModeManager.currentChallange.key.ToString(), MySingleton<Manager>.Instance.gameLogic.instantiatedCar.GetComponent<InfoCar>().idName, MySingleton<Manager>.Instance.levelZone.gameObject.name);

		// Read by UpdateChallangeUnitLabels and cleared in OnCircuitLeave.
		MySingleton<Manager>.Instance.gameLogic.challangeInProgress = true;
        // Remembers the starting zone so RealoadScenesIfNeccesary can return to it on restart if
        // the car has driven into another zone.
        MySingleton<Manager>.Instance.startChallangeLevelZone = MySingleton<Manager>.Instance.levelZone;

		guiGameLogic.ShowHUD();
		ChallangeModeInactivateAll();

		// Only the playing panel stays visible during the run.
		NGUITools.SetActive(pnPlaying.gameObject, true);

		//Only challanges with time and radar use back button as pause
		guiGameLogic.backButton.function = GUIGameButton.GameButtonFunction.Pause;

		//Extra logic for challanges
		switch (challangeModeManager.GetChallangeInActivationZone().key)
		{
			// Trial needs no setup here; its clock is read from Chronometer in
			// UpdateChallangeMode.
			case ChallangeKey.Trial:
				break;
			// Values are reset before the grid is rebuilt so the new scores array and the
			// thumbnail count both match radars.Length.
			case ChallangeKey.Radar:
				MySingleton<Manager>.Instance.gameLogic.mainArrowPointer.gameObject.SetActive(true);
				ResetRadarValues();
				NGUITools.SetActive(arrow, true);
				SetRadarsGrid();
				break;
			// Crashable state is initialised by its own manager.
			case ChallangeKey.Crashable:
				crashableChallengeManager.Init();
				break;
		}

		// Car control comes back last, after all challenge state and UI are set.
		challangeModeManager.EnableCarControl();
	}

	//for any kind of circuit
	public void RespawnLastCheckpoint()
	{
		MySingleton<Manager>.Instance.ads.ShowAdmobOrHeyzapAboutOccurredEvents();
	    challangeModeManager.RespawnLastCheckpoint();
	}

    //for any kind of circuit
    public void ShowLeaderboard()
    {
        // Forwarded unchanged to the manager.
        challangeModeManager.ShowLeaderboard();
    }

    //for any kind of circuit
    public void BackToGame()
	{
		// Restores the lights button and signs, leaves the circuit, then refreshes which
		// pause-menu buttons are visible for the new state.
		NGUITools.SetActive(guiGameLogic.btLights.gameObject, true);
		ShowSignsInTrials();
		challangeModeManager.currentChallange.LeaveCircuit();
		SetPauseMode();
	}

	public void GoToGarajeFromChallange()
	{
		// Delegates to the Manager's GUI logic; set as the function of the unlocked-car button in
		// SetRewardGUI.
		MySingleton<Manager>.Instance.guiGameLogic.BackToMenu();
	}

    //for any kind of circuit
    public void Restart()
	{
        // Repairs the car, resets per-kind values and arrows, restores time scale 1 (the trial
        // finish sets 0.01), then replays entry to the circuit.
        guiGameLogic.Repair();
		RestartChallengesValues();
		NGUITools.SetActive(arrow, false);
		MySingleton<Manager>.Instance.gameLogic.mainArrowPointer.gameObject.SetActive(false);
		Time.timeScale = 1.0f;

        guiGameLogic.HideHUD();
		SetLbBestTime();

        RealoadScenesIfNeccesary();
		// The back button must be restored before OnCircuitEntered runs, because that method saves
		// the current function as the default; otherwise Pause or None would be saved and later
		// restored.
		guiGameLogic.backButton.function = _lastDefaultBackButtonFunction;
		OnCircuitEntered(challangeModeManager.currentChallange.GetCurrentCircuit ());
	}

    public void RealoadScenesIfNeccesary()
    {
        // Runs only when Play recorded a start zone and the current zone differs from it; it shows
        // the loading panel, unloads every zone and force-loads the start zone.
        if(MySingleton<Manager>.Instance.startChallangeLevelZone && MySingleton<Manager>.Instance.levelZone != MySingleton<Manager>.Instance.startChallangeLevelZone)
        {
            NGUITools.SetActive(MySingleton<Manager>.Instance.guiGameLogic.pnLevelLoading.gameObject, true);
            LevelZone.UnloadAllZones(MySingleton<Manager>.Instance.gameLogic.allZones);
            MySingleton<Manager>.Instance.startChallangeLevelZone.ForceLoadLevel();
        }
    }

	//====================================== RADAR CHALLANGE METHODS ==================================================
	public void ResetRadarValues()
	{
		// Radar 0 becomes the next target with its aura and collider enabled; this assumes radars
		// has at least one entry.
		radarManager.nextRadar = radarManager.radars[0].target;
		radarManager.radars[0].aura.SetActive(true);
		radarManager.radars[0].GetComponent<Collider>().enabled = true;
		radarManager.lastCheckpoint.gameObject.SetActive(false);
		radarTotalSpeedMPS = 0.0f;
		// A new array starts with every score at 0.
		radarScoresMPS = new float[radarManager.radars.Length];
		radarManager.lastSpeedCheckedMPS = 0.0f;
		lbTotalSpeed.text = Converter.MSToCurrentUnits(0.0f);
		lbLastSpeed.text = Converter.MSToCurrentUnits(0.0f);
		lbRadar.text = "RADAR:";
	}

	//===================================== CRASHABLE CHALLANGE METHODS ================================================
	public void ResetCrashablesValues()
	{
		// Only this class's counter is cleared; the crashable manager's own values are reset
		// through its ResetValues.
		totalCrashables = 0;
	}

	private void SetRadarsGrid()
	{
		//Destroys all the childs
		int childs = radarsGrid.transform.childCount - 1;
		// Children are removed from the last index down; Unity's Destroy is deferred to the end of
		// the frame, so old and new children share the grid for this frame.
		for (int i = childs; i >= 0; i--)
		{
			Destroy(radarsGrid.transform.GetChild(i).gameObject);
		}

		// One thumbnail per radar, so grid child order matches the radar index used in
		// UpdatePnFinish.
		foreach (ChallangeRadarLogic radar in radarManager.radars)
		{
			NGUITools.AddChild(radarsGrid.gameObject, radarSpeedThumbnail);
		}

		//The grid seems to work in two frames, the second the UI is updated
		radarsGrid.Reposition();
	}

	/// <summary>
	/// Re-formats the stored metre-per-second values with Converter's current units, so the labels
	/// follow a unit change.
	/// </summary>
	public void UpdateChallangeUnitLabels()
	{
		// The Unity object check first skips the block when there is no challenge in the
		// activation zone.
		if (challangeModeManager.GetChallangeInActivationZone() && 
			challangeModeManager.GetChallangeInActivationZone().key == ChallangeKey.Radar &&
			MySingleton<Manager>.Instance.gameLogic.challangeInProgress)
		{
			lbTotalSpeed.text = Converter.MSToCurrentUnits(radarTotalSpeedMPS);
			lbLastSpeed.text = Converter.MSToCurrentUnits(radarManager.lastSpeedCheckedMPS);
		}

		// The activation-zone best speed is refreshed whenever a circuit is in the zone, whatever
		// its challenge kind.
		if (lbActivationZoneBestTotalSpeed != null &&
			challangeModeManager.GetCircuitInActivationZone() != null)
		{
			lbActivationZoneBestTotalSpeed.text = Converter.MSToCurrentUnits(challangeModeManager.GetCircuitInActivationZone().bestSpeed);
		}
	}

	public void RestartChallengesValues()
	{
		// Assumes a challenge is in the activation zone; Trial needs no reset here.
		if (challangeModeManager.GetChallangeInActivationZone().key == ChallangeKey.Radar)
		{
			ResetRadarValues();
		}

		if(challangeModeManager.GetChallangeInActivationZone().key == ChallangeKey.Crashable)
		{
			crashableChallengeManager.ResetValues();
		}
	}
	//=================================================================================================================

	public void BreakRoute(bool delay = false)
	{
		//change the back button to use with go back to world
		btPlay.function = GUIGameButton.GameButtonFunction.Play;
		// Stops the route played on circuit entry and gives the car its fixed cameras back.
		challangeModeManager.circuitSplineMaster.Stop();
		MySingleton<Manager>.Instance.gameLogic.currentCar.GetComponent<CarCameras>().showFixedCams = true;
		if(!delay)
			DoBreakRoute();
		else
			StartCoroutine(DelayBreakRoute());
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so the one-second wait stretches if timeScale is lowered.
	/// </summary>
	private IEnumerator DelayBreakRoute()
	{
		yield return new WaitForSeconds(1f);
		DoBreakRoute();
	}

	public void DoBreakRoute()
	{
		// Only the current and last checkpoints stay visible, route splines are disabled, and the
		// back button does nothing until Play sets it to Pause.
		challangeModeManager.checkpointMaster.HideAllButCurrent();
		challangeModeManager.checkpointMaster.ShowLast();
		challangeModeManager.circuitSplineMaster.SetEnableAll(false);
		guiGameLogic.backButton.function = GUIGameButton.GameButtonFunction.None;
	}

	private void OnCircuitEntered(ChallangeCircuit circuit)
	{
        // Shows the preview panel and hides the loading background raised by
        // EnterInCircuitInActivationZone.
        ChallangeModeInactivateAll();
		ForwardTransition(pnPreview.GetComponent<TweenAlpha>(), null);
		NGUITools.SetActive(guiGameLogic.pnLoadingBg.gameObject, false);
		// In Trial and Crashable circuits the challenge reset button replaces the game's reset
		// button.
		if (challangeModeManager.GetChallangeInActivationZone().key == ChallangeKey.Trial ||
			challangeModeManager.GetChallangeInActivationZone().key == ChallangeKey.Crashable)
		{
			NGUITools.SetActive(guiGameLogic.btResetCar.gameObject, false);
			NGUITools.SetActive(btResetCar.gameObject, true);
		}
		btPlay.function = GUIGameButton.GameButtonFunction.BreakRoute;
		_insideActivationZone = false;

		lbResume.text = challangeModeManager.currentChallange.GetResume();

		SetLbBestTime();

		// With no car reward the progress sprites keep their previous atlas and sprite.
		if (challangeModeManager.currentChallange.infoCar)
		{
			spChallangeProgress.atlas = MySingleton<Manager>.Instance.atlasCar;
			spChallangeProgressBackground.atlas = MySingleton<Manager>.Instance.atlasCar;
			spChallangeProgress.spriteName = challangeModeManager.currentChallange.infoCar.iconName;
			spChallangeProgressBackground.spriteName = challangeModeManager.currentChallange.infoCar.iconName;
		}
		//Save the default function 
		_lastDefaultBackButtonFunction = guiGameLogic.backButton.function;
		// Until the route ends or is skipped, both the back button and btPlay call BreakRoute.
		guiGameLogic.backButton.function = GUIGameButton.GameButtonFunction.BreakRoute;

		challangeModeManager.OnCircuitEntered(circuit);

		challangeModeManager.checkpointMaster.Restart();
		challangeModeManager.checkpointMaster.ShowAll();
		if (crashableChallengeManager != null)
		{
			// Each handler is removed before being added so repeated entries, as from Restart,
			// leave exactly one subscription.
			crashableChallengeManager.chronoEvents.OnTimeOver -= OnTimeOver;
			crashableChallengeManager.chronoEvents.OnTimeOver += OnTimeOver;
		}
		challangeModeManager.checkpointMaster.OnPassThroughAllCheckpointEvent -= OnPassThroughAllCheckpoint;
		challangeModeManager.checkpointMaster.OnPassThroughAllCheckpointEvent += OnPassThroughAllCheckpoint;
		challangeModeManager.spawnerMaster.OnSpawnerMasterEnter -= OnSpawnerMasterEnter;
		challangeModeManager.spawnerMaster.OnSpawnerMasterEnter += OnSpawnerMasterEnter;

		challangeModeManager.circuitSplineMaster.SetEnableAll(true);
		// OnRouteFinish removes itself when it fires.
		challangeModeManager.circuitSplineMaster.finishCallbackEvent += OnRouteFinish;
		MySingleton<Manager>.Instance.gameLogic.currentCar.GetComponent<CarCameras>().showFixedCams = false;
		// Fixed cameras are turned off before the route plays through the car's current camera.
		challangeModeManager.circuitSplineMaster.Play(MySingleton<Manager>.Instance.gameLogic.currentCar.GetComponent<CarCameras>().Current());
	}

	public void OnPassThroughAllCheckpoint(CheckpointScript checkpoint)
	{
		print("============ CIRCUITO FINALIZADO! =============");
		// Reached when the last checkpoint is passed; clears the playing UI and arrows before
		// showing results.
		ChallangeModeInactivateAll();

		guiGameLogic.HideHUD();

		NGUITools.SetActive(arrow, false);
		MySingleton<Manager>.Instance.gameLogic.mainArrowPointer.gameObject.SetActive(false);
		// Trial fades the finish panel in and then slows time to 0.01; the other kinds show it at
		// once.
		if (challangeModeManager.GetChallangeInActivationZone().key == ChallangeKey.Trial)
		{
			ForwardTransition(pnFinish.GetComponent<TweenAlpha>(), OnPassThroughAllCheckpointTransitionEnd);
		}
		else
		{
			NGUITools.SetActive(pnFinish.gameObject, true);
		}
        
		if (crashableChallengeManager != null)
		{
			crashableChallengeManager.chronoEvents.OnTimeOver -= OnTimeOver;
			crashableChallengeManager.chronoEvents.OnTimeOver += OnTimeOver;
		}
		// Stops further checkpoint and respawn events after finishing; OnCircuitEntered adds them
		// again on restart.
		challangeModeManager.checkpointMaster.OnPassThroughAllCheckpointEvent -= OnPassThroughAllCheckpoint;
		challangeModeManager.spawnerMaster.OnSpawnerMasterEnter -= OnSpawnerMasterEnter;
		challangeModeManager.OnPassThroughAllCheckpoint(checkpoint);

		challangeModeManager.DisableCarControl();

		// Crashable runs below CRASHABLE_MINIMUM_SCORE get no reward graphics; both reward sprites
		// are hidden.
		if (challangeModeManager.GetChallangeInActivationZone().key == ChallangeKey.Crashable)
		{
			if (totalCrashables >= CrashableChallangeManager.CRASHABLE_MINIMUM_SCORE)
			{
				SetRewardGUI();
			}
			else
			{
				NGUITools.SetActive(spReward.gameObject, false);
				NGUITools.SetActive(spChallangeProgress.gameObject, false);
			}
		}
		else
		{
			SetRewardGUI();
		}

		// SetLbBestTime runs after SubmitReward, so the best values it reads are those left after
		// the save calls.
		SubmitReward();

		SetLbBestTime();

		UpdatePnFinish(challangeModeManager.GetChallangeInActivationZone().key);

		// Lets the Manager re-evaluate challenge completion after the rewards are applied.
		MySingleton<Manager>.Instance.CheckChallengesCompleted();
		
		ShowAdsAfterChallange();
	}

	private void ShowAdsAfterChallange()
	{
		MySingleton<Manager>.Instance.ads.ShowAdsFromChallange();
	}

	private void OnCircuitLeave(ChallangeCircuit circuit)
	{
		// Time scale is reset in case the trial finish slowed it to 0.01.
		MySingleton<Manager>.Instance.gameLogic.challangeInProgress = false;
		Time.timeScale = 1;

		ChallangeModeInactivateAll();
		guiGameLogic.ShowHUD();
		// Swaps the reset buttons back to the game's own.
		NGUITools.SetActive(guiGameLogic.btResetCar.gameObject, true);
		NGUITools.SetActive(btResetCar.gameObject, false);
		NGUITools.SetActive(arrow, false);
		MySingleton<Manager>.Instance.gameLogic.mainArrowPointer.gameObject.SetActive(false);
        SetEnableCollectablesParent(true);

        MySingleton<Manager>.Instance.ads.EnableAds();
        
		// Restores the function saved in OnCircuitEntered.
		guiGameLogic.backButton.function = _lastDefaultBackButtonFunction;

		// Removes the handlers added in EnterInCircuitInActivationZone.
		challangeModeManager.currentChallange.GetCurrentCircuit().OnEnteredEvent -= OnCircuitEntered;
		challangeModeManager.currentChallange.GetCurrentCircuit().OnLeaveEvent -= OnCircuitLeave;

		challangeModeManager.spawnerMaster.OnSpawnerMasterEnter -= OnSpawnerMasterEnter;

		challangeModeManager.OnCircuitLeave(circuit);
	}

	private void OnSpawnerMasterEnter(Vector3 position)
	{
		ChallangeModeInactivateAll();

		guiGameLogic.HideHUD();

		// The spawner camera starts at the player's camera pose so the respawn fade begins from
		// the same view.
		Transform playerTransform = MySingleton<Manager>.Instance.gameLogic.currentCamera.transform;
		cSpawnerCamera.transform.position = playerTransform.position;
		cSpawnerCamera.transform.rotation = playerTransform.rotation;

		// TrialForwardTransition rewinds the tween, so the fade replays from alpha 0 on every
		// respawn.
		TrialForwardTransition(pnSpawner.GetComponent<TweenAlpha>(), OnSpawnerMasterEnterTransitionEnd);
		MySingleton<Manager>.Instance.ads.ShowAdmobOrHeyzapAboutOccurredEvents();
	}

	public void OnTimeOver()
	{
		print("CIRCUITO QUE HA FINALIZADO: " + challangeModeManager.currentChallange.key + " " + challangeModeManager.currentChallange.GetCurrentCircuit());
		bool isSuccess = false;
		ChallangeModeInactivateAll();
		guiGameLogic.HideHUD();

		NGUITools.SetActive(arrow, false);
		MySingleton<Manager>.Instance.gameLogic.mainArrowPointer.gameObject.SetActive(false);
		// The checkbox uses the manager's local minimum, while the reward and finish panel use
		// CRASHABLE_MINIMUM_SCORE; without a crashable manager totalCrashables keeps its last
		// value and the result is a fail.
		if (crashableChallengeManager != null )
		{
			totalCrashables = crashableChallengeManager.crashableCounterLocal;
			if(totalCrashables >= crashableChallengeManager.minimumCrashesLocal)
			{
				isSuccess = true;
			}
		}

		if (crashableChallengeManager != null)
		{
			crashableChallengeManager.chronoEvents.OnTimeOver -= OnTimeOver;
		}
		challangeModeManager.checkpointMaster.OnPassThroughAllCheckpointEvent -= OnPassThroughAllCheckpoint;
		challangeModeManager.spawnerMaster.OnSpawnerMasterEnter -= OnSpawnerMasterEnter;
		// Car control stays off until Play or a spawner transition enables it again.
		challangeModeManager.DisableCarControl();

		NGUITools.SetActive(pnFinish.gameObject, true);
		if (isSuccess)
		{
			spCrashableResult.spriteName = "checkbox_marked";
		}
		else
		{
			spCrashableResult.spriteName = "checkbox_crossed";
		}

		// Same reward rule as OnPassThroughAllCheckpoint: Crashable needs CRASHABLE_MINIMUM_SCORE,
		// other kinds always show the reward.
		if(challangeModeManager.GetChallangeInActivationZone().key == ChallangeKey.Crashable)
		{
			if (totalCrashables >= CrashableChallangeManager.CRASHABLE_MINIMUM_SCORE)
			{
				SetRewardGUI();
			}
			else
			{
				NGUITools.SetActive(spReward.gameObject, false);
				NGUITools.SetActive(spChallangeProgress.gameObject, false);

			}
		}
		else
		{
			SetRewardGUI();
		}

		SubmitReward();

		SetLbBestTime();

		UpdatePnFinish(challangeModeManager.GetChallangeInActivationZone().key);
		ShowAdsAfterChallange();
	}

	private void OnSpawnerMasterEnterTransitionEnd()
	{
		// Swaps the spawner panel for the playing panel, then re-enables control and moves the car
		// to its last checkpoint.
		NGUITools.SetActive(pnSpawner.gameObject, false);
		NGUITools.SetActive(pnPlaying.gameObject, true);
		guiGameLogic.ShowHUD();

		challangeModeManager.EnableCarControl();
		challangeModeManager.RespawnLastCheckpoint();
	}

	private void OnPassThroughAllCheckpointTransitionEnd()
	{
		// At 0.01 scale one second of game time takes 100 real seconds; the reward fill uses
		// unscaled time so it still completes. Restart and OnCircuitLeave restore 1.
		Time.timeScale = 0.01f;
	}

	private void OnRouteFinish()
	{
		// The handler removes itself so one route end triggers one delayed break.
		challangeModeManager.circuitSplineMaster.finishCallbackEvent -= OnRouteFinish;
		BreakRoute(true);
	}

	private void DirectTransition(TweenAlpha transition, EventDelegate.Callback del)
	{
		transition.from = 1;
		NGUITools.SetActive(transition.gameObject, true);
	}

	/// <summary>
	/// Sets the finish callback and a 0 to 1 alpha, then plays forward from the tween's current
	/// position without rewinding it.
	/// </summary>
	private void ForwardTransition(TweenAlpha transition, EventDelegate.Callback del)
	{
		NGUITools.SetActive(transition.gameObject, true);
		transition.SetOnFinished(del);
		transition.from = 0;
		transition.to = 1;
		transition.PlayForward();
	}

	private void TrialForwardTransition(TweenAlpha transition, EventDelegate.Callback del)
	{
		NGUITools.SetActive(transition.gameObject, true);
		transition.SetOnFinished(del);
		transition.from = 0;
		transition.ResetToBeginning();
		transition.PlayForward();
	}

	/// <summary>
	/// Plays the tween back toward its from value and calls del when it ends.
	/// </summary>
	private void ReverseTransition(TweenAlpha transition, EventDelegate.Callback del)
	{
		transition.SetOnFinished(del);
		transition.PlayReverse();
	}

	//For any logic to inactivate all the panels
	private void ChallangeModeInactivateAll()
	{
		// Most transitions call this first so at most one challenge panel is visible at a time.
		NGUITools.SetActive(pnActivationZone.gameObject, false);

		NGUITools.SetActive(pnPreview.gameObject, false);

		NGUITools.SetActive(pnPlaying.gameObject, false);

		NGUITools.SetActive(pnFinish.gameObject, false);

		NGUITools.SetActive(pnSpawner.gameObject, false);
	}

	private void SetActivePanelWhenPaused()
	{
		// Panels are checked in a fixed order and the first active one wins; null when none is
		// active.
		if (pnActivationZone.gameObject.activeSelf)
		{
			_activePanelWhenPaused = pnActivationZone;
		}
		else if (pnPreview.gameObject.activeSelf)
		{
			_activePanelWhenPaused = pnPreview;
		}
		else if (pnPlaying.gameObject.activeSelf)
		{
			_activePanelWhenPaused = pnPlaying;
		}
		else if (pnFinish.gameObject.activeSelf)
		{
			_activePanelWhenPaused = pnFinish;
		}
		else if (pnSpawner.gameObject.activeSelf)
		{
			_activePanelWhenPaused = pnSpawner;
		}
		else
		{
			_activePanelWhenPaused = null;
		}
	}

	private void InitializeChallangeMode()
	{
		ChallangeModeInactivateAll();
	}

	public void UpdateChallangeMode()
	{
        // Returns early when no manager is assigned, which covers scenes without challenges.
        if(challangeModeManager == null)
        {
            return;
        }

		// Three states: inside a circuit, in a zone where a circuit can start, or elsewhere.
		if (challangeModeManager.IsInCircuit())
		{
			if (challangeModeManager.GetChallangeInActivationZone().key == ChallangeKey.Trial)
			{
				lbElapsedTime.text = Converter.GetRaceTimeFromSeconds(Chronometer.GetElapsed());
			}
			else if (challangeModeManager.GetChallangeInActivationZone().key == ChallangeKey.Crashable)
			{
			}

			// Runs on every call inside a circuit; it does nothing until SetRewardGUI starts a
			// fill.
			AnimateRewardGUI();
		}
		else if (challangeModeManager.CanPlayCircuit())
		{
			if (_insideActivationZone == false)
			{
				// Labels for this challenge kind are switched before the fade so only they appear.
				ActivateChallangeGUI(challangeModeManager.GetChallangeInActivationZone().key);
				ForwardTransition(pnActivationZone.GetComponent<TweenAlpha>(), null);
				_insideActivationZone = true;
				// The same circuit name is copied to the preview and finish labels.
				lbActivationZoneName.text = challangeModeManager.GetChallangeInActivationZone().GetCircuitName(challangeModeManager.GetCircuitInActivationZone());
				lbPreviewName.text = lbActivationZoneName.text;
				lbFinishName.text = lbActivationZoneName.text;
				//different for every challange
				switch (challangeModeManager.GetChallangeInActivationZone().key)
				{
					case ChallangeKey.Trial:
						// A best time of 0 or less counts as no record and shows the placeholder.
						if (challangeModeManager.GetCircuitInActivationZone().bestTime > 0.0f)
						{
							lbActivationZoneBestTime.text = Converter.GetRaceTimeFromSeconds(challangeModeManager.GetCircuitInActivationZone().bestTime);
						}
						else
						{
							lbActivationZoneBestTime.text = "-:--:---";
						}
						break;
					case ChallangeKey.Radar:
						lbActivationZoneBestTotalSpeed.text = Converter.MSToCurrentUnits(challangeModeManager.GetCircuitInActivationZone().bestSpeed);
						break;
					case ChallangeKey.Crashable:
						lbActivationZoneBestTotalCrashables.text = challangeModeManager.GetCircuitInActivationZone().bestCrashable.ToString();
						break;
					default:
						break;
				}
			}
		}
		else
		{
			// Reverses the fade once when the zone is left without entering the circuit.
			if (_insideActivationZone)
			{
				ReverseTransition(pnActivationZone.GetComponent<TweenAlpha>(), null);
				_insideActivationZone = false;
			}
		}
	}

	private void SetLbBestTime()
	{
		// Assumes a challenge is in the activation zone; Trial treats a best time of exactly 0 as
		// no record.
		switch (challangeModeManager.GetChallangeInActivationZone().key)
		{
			case ChallangeKey.Trial:
				if (challangeModeManager.currentChallange.GetCurrentCircuit().bestTime == 0)
				{
					lbBestTime.text = "-:--:---";
				}
				else
				{
					lbBestTime.text = Converter.GetRaceTimeFromSeconds(challangeModeManager.currentChallange.GetCurrentCircuit().bestTime);
				}
				lbFinishBestTime.text = lbBestTime.text;
				// The elapsed time comes from the global Chronometer at the moment this is called.
				lbFinishElapsed.text = Converter.GetRaceTimeFromSeconds(Chronometer.GetElapsed());
				break;
			case ChallangeKey.Radar:
				lbBestSpeed.text = Converter.MSToCurrentUnits(challangeModeManager.currentChallange.GetCurrentCircuit().bestSpeed);
				lbFinishBestSpeed.text = lbBestSpeed.text;
				break;
			case ChallangeKey.Crashable:
				lbBestCrashables.text = challangeModeManager.currentChallange.GetCurrentCircuit().bestCrashable.ToString();
				// The finish label shows this run's count, not the best, over a fixed 30.
				lbFinishBestCrashables.text = totalCrashables.ToString() + " / 30";
				break;
		}
	}

	private void UpdatePnFinish(ChallangeKey key)
	{
		switch (key)
		{
			case ChallangeKey.Radar:
				// i follows grid child order; more grid children than entries in radarScoresMPS
				// would throw IndexOutOfRangeException.
				int i = 0;
				foreach (Transform child in radarsGrid.transform)
				{
					radarLabelInfo r = child.GetComponent<radarLabelInfo>();
					r.lbSpeed.text = Converter.MSToCurrentUnits(radarScoresMPS[i]);
					// Names are 1-based: child 0 gets "RADAR 1:".
					r.lbName.text = string.Format("RADAR {0}:", i + 1);
					i++;
				}
				lbFinalTotalSpeed.text = Converter.MSToCurrentUnits(radarTotalSpeedMPS);
				//The grid seems to work in two frames, the second the UI is updated
				radarsGrid.Reposition();
				break;
			case ChallangeKey.Crashable:
				// The final count label is written only in the new GUI; the success and failed
				// widgets are set in both.
				if (MySingleton<Manager>.Instance.isNewGUI)
				{
					lbFinalCrashables.text = totalCrashables.ToString() + " / 30";
				}
				
				if (totalCrashables < CrashableChallangeManager.CRASHABLE_MINIMUM_SCORE)
				{
					NGUITools.SetActive(wdChallangeSuccess.gameObject, false);
					NGUITools.SetActive(wdChallangeFailed.gameObject, true);
				}
				else
				{
					NGUITools.SetActive(wdChallangeSuccess.gameObject, true);
					NGUITools.SetActive(wdChallangeFailed.gameObject, false);
				}
				break;
		}		
	}

	/// <summary>
	/// Shows only the widgets for the given challenge kind and hides those of the other kinds.
	/// </summary>
	private void ActivateChallangeGUI(ChallangeKey key)
	{
		//ActivationZone label
		NGUITools.SetActiveSelf(lbActivationZoneBestTime.gameObject, key == ChallangeKey.Trial);
		NGUITools.SetActiveSelf(lbBestTime.gameObject, key == ChallangeKey.Trial);
		NGUITools.SetActiveSelf(lbFinishElapsed.gameObject, key == ChallangeKey.Trial);
		NGUITools.SetActiveSelf(lbFinishBestTime.gameObject, key == ChallangeKey.Trial);

		//Radar
		NGUITools.SetActiveSelf(lbActivationZoneBestTotalSpeed.gameObject, key == ChallangeKey.Radar);
		NGUITools.SetActiveSelf(lbBestSpeed.gameObject, key == ChallangeKey.Radar);
		NGUITools.SetActiveSelf(spRadarSpeeds.gameObject, key == ChallangeKey.Radar);
		NGUITools.SetActiveSelf(spFinalRadarSpeeds.gameObject, key == ChallangeKey.Radar);
		NGUITools.SetActiveSelf(lbFinishBestSpeed.gameObject, key == ChallangeKey.Radar);

		//Crashable
		NGUITools.SetActiveSelf(lbActivationZoneBestTotalCrashables.gameObject, key == ChallangeKey.Crashable);
		NGUITools.SetActiveSelf(lbBestCrashables.gameObject, key == ChallangeKey.Crashable);
		NGUITools.SetActiveSelf(SpCrashablesCounter.gameObject, key == ChallangeKey.Crashable);
		NGUITools.SetActiveSelf(lbFinishBestCrashables.gameObject, key == ChallangeKey.Crashable);
		NGUITools.SetActive(wgCrashableResultBar.gameObject, key == ChallangeKey.Crashable);


		// The elapsed-time label is shared by Trial and Crashable.
		NGUITools.SetActiveSelf(lbElapsedTime.gameObject, key == ChallangeKey.Trial || key == ChallangeKey.Crashable);

		// In the old GUI the success widget is shown at activation; in the new GUI UpdatePnFinish
		// decides.
		if (!MySingleton<Manager>.Instance.isNewGUI)
		{
			NGUITools.SetActive(wdChallangeSuccess.gameObject, true);
			NGUITools.SetActive(wdChallangeFailed.gameObject, false);
		}
		
	}

	/// <summary>
	/// Chooses which reward sprite to show and sets the fill bar's start and end values, then
	/// starts the fill animation.
	/// </summary>
	private void SetRewardGUI()
	{
		//Disable car button
		spChallangeProgress.GetComponent<GUIGameButton>().function = GUIGameButton.GameButtonFunction.None;

		NGUITools.SetActive(spChallangeProgress.gameObject, false);
		NGUITools.SetActive(spNewCarUnlocked.gameObject, false);
		NGUITools.SetActive(spReward.gameObject, false);

		if (challangeModeManager.currentChallange.infoCar != null)
		{
			spChallangeProgress.spriteName = challangeModeManager.currentChallange.infoCar.iconName;
			spChallangeProgressBackground.spriteName = challangeModeManager.currentChallange.infoCar.iconName;
		}

		// Progress is shown when the reward is not yet completed or is a car unlock; a completed
		// money reward only gets a full bar.
		if (!challangeModeManager.currentChallange.GetReward().completed || 
			challangeModeManager.currentChallange.GetReward().rewardType == ChallangeRewardType.CarUnlocked)
		{
			if (challangeModeManager.currentChallange.GetReward().rewardType == ChallangeRewardType.CarUnlocked)
			{
				// The unlock graphic and garage button appear only for a car not yet bought;
				// SubmitReward then marks it bought.
				if (!challangeModeManager.currentChallange.infoCar.isBought)
				{
					MySingleton<Manager>.Instance.carUnlockedId = challangeModeManager.currentChallange.infoCar.id;
					spChallangeProgress.GetComponent<GUIGameButton>().function = GUIGameButton.GameButtonFunction.GoToGarajeFromChallange;
					
					NGUITools.SetActive(spNewCarUnlocked.gameObject, true);
					NGUITools.SetActive(spChallangeProgress.gameObject, true);
					spChallangeProgress.spriteName = challangeModeManager.currentChallange.infoCar.iconName;
				}
			}
			else if (challangeModeManager.currentChallange.GetReward ().rewardType == ChallangeRewardType.Percentage)
			{
				//if the car is bought and you fail and you have had repeat the challange then show it as completed
				if (challangeModeManager.currentChallange.infoCar.isBought)
				{
					NGUITools.SetActive(spReward.gameObject, true);
					NGUITools.SetActive(spChallangeProgress.gameObject, false);
					lbReward.text = challangeModeManager.currentChallange.GetReward().money.ToString("0");
					_fillingFrom = 1f;
				}
				else
				{
					NGUITools.SetActive(spChallangeProgress.gameObject, true);
					NGUITools.SetActive(spReward.gameObject, false);
					spChallangeProgress.spriteName = challangeModeManager.currentChallange.infoCar.iconName;
					// progress and proportion are percentages; with progress 60 and proportion 20
					// the bar fills from 0.40 to 0.60.
					_fillingFrom = (challangeModeManager.currentChallange.GetReward().progress - challangeModeManager.currentChallange.GetReward().proportion) * 0.01f;
				}
			}
			else if (challangeModeManager.currentChallange.GetReward().rewardType != ChallangeRewardType.Money)
			{
				NGUITools.SetActive(spChallangeProgress.gameObject, false);
				NGUITools.SetActive(spReward.gameObject, true);
				_fillingFrom = (challangeModeManager.currentChallange.GetReward().progress - challangeModeManager.currentChallange.GetReward().proportion) * 0.01f;
			}
			else
			{
				// An incomplete money reward starts at its final value, so the bar does not move.
				_fillingFrom = challangeModeManager.currentChallange.GetReward().progress * 0.01f;
			}
		}
		else
		{
			if (challangeModeManager.currentChallange.GetReward().rewardType == ChallangeRewardType.Money)
			{
				_fillingFrom = 1f;
			}
		}
		

		// Money rewards always show the amount label, whatever branch ran above.
		if (challangeModeManager.currentChallange.GetReward().rewardType == ChallangeRewardType.Money)
		{
			NGUITools.SetActive(spReward.gameObject, true);
			lbReward.text = challangeModeManager.currentChallange.GetReward().money.ToString("0");
		}

		spChallangeProgress.fillAmount = _fillingFrom;
		_fillingTo = challangeModeManager.currentChallange.GetReward().progress * 0.01f;

		// The fill lasts as long as the finish fade plus fillingAnimationPlusTime.
		_fillingAnimationDuration = pnFinish.GetComponent<TweenAlpha>().duration + fillingAnimationPlusTime;
		_fillingAnimateInvDuration = 1 / _fillingAnimationDuration;
		_fillingAnimateStart = Time.unscaledTime;
		_fillingAnimateEnd = _fillingAnimateStart + _fillingAnimationDuration;
		_fillingAnimate = true;
	}

	/// <summary>
	/// Lerps the bar from _fillingFrom up to _fillingTo; e.g. start 10.0 s, duration 1.5 s, 0.4 to
	/// 0.6 gives 0.5 at 10.75 s. A bar that starts at or above its target stays put until the end
	/// time, then is set to _fillingTo.
	/// </summary>
	private void AnimateRewardGUI()
	{
		if (_fillingAnimate)
		{
			if (Time.unscaledTime < _fillingAnimateEnd)
			{
				if (!challangeModeManager.currentChallange.GetReward().completed || challangeModeManager.currentChallange.GetReward().rewardType == ChallangeRewardType.CarUnlocked)
				{
					if (_fillingFrom < _fillingTo)
					{
						spChallangeProgress.fillAmount = Mathf.Lerp(_fillingFrom, _fillingTo, (Time.unscaledTime - _fillingAnimateStart) * _fillingAnimateInvDuration);
						if (spChallangeProgress.fillAmount >= _fillingTo)
						{
							spChallangeProgress.fillAmount = _fillingTo;
							_fillingAnimate = false;
						}
					}
				}
			}
			else
			{
				spChallangeProgress.fillAmount = _fillingTo;
			}
		}
	}

	private void SubmitReward()
	{
		// The result is "fail" only for a Crashable run below CRASHABLE_MINIMUM_SCORE.
		string result = "success";
		// The car is marked bought only for an unlock reward on an unbought car and, for
		// Crashable, only once the minimum score is reached.
		if (challangeModeManager.currentChallange.GetReward().rewardType == ChallangeRewardType.CarUnlocked && !challangeModeManager.currentChallange.infoCar.isBought &&
			(challangeModeManager.GetChallangeInActivationZone().key != ChallangeKey.Crashable || totalCrashables >= CrashableChallangeManager.CRASHABLE_MINIMUM_SCORE))
		{
			challangeModeManager.currentChallange.infoCar.isBought = true;
			ManagerAnalytics.instance.FireCarUnlocked(challangeModeManager.currentChallange.infoCar.idName, "challenges_" + challangeModeManager.GetChallangeInActivationZone().key.ToString());
		}

		if (challangeModeManager.GetChallangeInActivationZone().key == ChallangeKey.Trial)
		{
			// Trial saves and shares the global Chronometer time.
			challangeModeManager.currentChallange.SaveCurrentCircuitPlayerPrefs(Chronometer.GetElapsed());
			challangeModeManager.currentChallange.ShareCurrentCircuitScoreLeaderboardTime(Chronometer.GetElapsed());
		}

		if (challangeModeManager.GetChallangeInActivationZone().key == ChallangeKey.Radar)
		{
			challangeModeManager.currentChallange.SaveRadarsScorePlayerPrefs(radarTotalSpeedMPS);
			// The local save keeps metres per second while the leaderboard gets km/h.
			challangeModeManager.currentChallange.ShareCurrentCircuitScoreLeaderboardSpeed(Converter.MSToKMH(radarTotalSpeedMPS));
			Debug.Log("Enviado a leaderboards: " + Converter.MSToKMH(radarTotalSpeedMPS) + " kilometros por hora");
		}

		if (challangeModeManager.GetChallangeInActivationZone().key == ChallangeKey.Crashable)
		{
			challangeModeManager.currentChallange.SaveCrashableScorePlayerPrefs(totalCrashables);
			challangeModeManager.currentChallange.ShareCurrentCircuitScoreLeaderboardCrashables(totalCrashables);
			Debug.Log("Enviado a leaderboards: " + totalCrashables + "crashables");
			if (totalCrashables < CrashableChallangeManager.CRASHABLE_MINIMUM_SCORE)
			{
				result = "fail";
			}
		}

		// Uses the same fourth-underscore-token scene convention as Play.
		string[] arraySceneDes = MySingleton<Manager>.Instance.challangeModeManager.currentChallange.GetCurrentCircuit().sceneIndex.ToString().Split('_');
		ManagerAnalytics.instance.FireChallengeEnds(arraySceneDes[3], Chronometer.GetElapsed().ToString(), MySingleton<Manager>.Instance.challangeModeManager.currentChallange.key.ToString(), MySingleton<Manager>.Instance.gameLogic.instantiatedCar.GetComponent<InfoCar>().idName, MySingleton<Manager>.Instance.levelZone.gameObject.name, result);
	}

	private void HideToPause()
	{
		// The visible panel must be recorded before all panels are hidden, or none would be found.
		SetActivePanelWhenPaused();
		ChallangeModeInactivateAll();
	}

	private void ShowToPause()
	{
		if (_activePanelWhenPaused != null)
		{
			NGUITools.SetActive(_activePanelWhenPaused.gameObject, true);
			// These three panels are normally shown with the HUD hidden, so restoring them hides
			// it again.
			if (_activePanelWhenPaused == pnPreview || _activePanelWhenPaused == pnFinish || _activePanelWhenPaused == pnSpawner)
				guiGameLogic.HideHUD();
		}
	}

	private void SetPauseMode()
	{
		// Unity's object check skips the update when no manager is assigned.
		if (challangeModeManager)
		{
			// Inside a circuit the menu offers restart and back-to-game; elsewhere it offers
			// language and garage.
			if (challangeModeManager.IsInCircuit())
			{
				NGUITools.SetActive(guiGameLogic.btRestartChallangeCircuit.gameObject, true);
				NGUITools.SetActive(guiGameLogic.btBackToGame.gameObject, true);
				NGUITools.SetActive(guiGameLogic.btLanguage.gameObject, false);
				NGUITools.SetActive(guiGameLogic.btBackToGarage.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(guiGameLogic.btRestartChallangeCircuit.gameObject, false);
				NGUITools.SetActive(guiGameLogic.btBackToGame.gameObject, false);
				NGUITools.SetActive(guiGameLogic.btLanguage.gameObject, true);
				NGUITools.SetActive(guiGameLogic.btBackToGarage.gameObject, true);
			}
		}
	}

	public void ShowPause()
	{
		HideToPause();
		SetPauseMode();

		// Both the global chronometer and the crashable countdown stop, so paused time counts
		// toward neither.
		Chronometer.Pause();
		if (crashableChallengeManager)
		{
			crashableChallengeManager.PauseChronometer();
		}
	}

	public void ResumePause()
	{
		ShowToPause();
		// Resumes both clocks that ShowPause stopped.
		Chronometer.Resume();
		if (crashableChallengeManager)
		{
			crashableChallengeManager.ResumeChronometer();
		}
	}

	//for any kind of circuit
	private void SetEnableCollectablesParent(bool enable)
	{
		// Each collectables parent is optional and toggled only when present.
		if (MySingleton<Manager>.Instance.gameLogic.persistentCollectablesParent)
			MySingleton<Manager>.Instance.gameLogic.persistentCollectablesParent.SetActive(enable);
		if (MySingleton<Manager>.Instance.gameLogic.actualZoneCollectablesParent)
			MySingleton<Manager>.Instance.gameLogic.actualZoneCollectablesParent.SetActive(enable);
	}
}
