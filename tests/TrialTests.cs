/*
 * Drives the trial circuit end to end through the World harness: the activation zone panel near z
 * = -5, entering and the route, a timed run with its saved best, logs and unlock, respawn,
 * restart, retry, pause, leaving the challenge, leaderboards, unit labels and the
 * completed-challenge check. Logs.Of captures the text logged during an action, so tests can
 * assert on score, leaderboard and analytics lines. ShownCheckpoints reads which checkpoints are
 * still shown by their z positions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrialTests
{
	World world = new World ();

	/// <summary>
	/// Gives the z of each CheckpointScript under the checkpoint master, in child order, so results
	/// compare with the route's 150, 200 and 250.
	/// </summary>
	float[] ShownCheckpoints ()
	{
		return world.challangeModeManager.checkpointMaster.GetComponentsInChildren<CheckpointScript> ().Select (c => c.transform.position.z).ToArray ();
	}

	[Fact]
	public void ActivationZoneShowsTheCircuitWhileTheCarIsInside ()
	{
		world.DriveTo (0, -5);
		// Thirty frames let the panel reach full alpha; leaving to x = -30 fades it to 0.
		world.Frames (30);
		Assert.True (world.gui.pnActivationZone.gameObject.activeSelf);
		Assert.Equal (1f, world.gui.pnActivationZone.alpha);
		Assert.Equal ("Trial 1", world.gui.lbActivationZoneName.text);
		Assert.Equal ("-:--:---", world.gui.lbActivationZoneBestTime.text);
		world.DriveTo (-30, -5);
		world.Frames (30);
		Assert.Equal (0f, world.gui.pnActivationZone.alpha);
		// The best time is read from PlayerPrefs when the zone is entered, so 12.345 shows as
		// 0:12:345.
		PlayerPrefs.SetFloat ("Challange_Trial_Circuit_1_bestTime", 12.345f);
		world.DriveTo (0, -5);
		Assert.Equal ("0:12:345", world.gui.lbActivationZoneBestTime.text);
	}

	[Fact]
	public void EnterLoadsTheCircuitAndPlaysTheRoute ()
	{
		world.DriveTo (0, -5);
		// Entering swaps in the challenge car at z = 100 with its control off, hides the radar and
		// shows all three checkpoints while the camera moves ahead.
		world.Enter ();
		Transform car = world.gameLogic.currentCar;
		Assert.NotNull (GameObject.Find ("Challange_Trial_Circuit_1"));
		Assert.Equal ("challange_car", car.GetComponent<InfoCar> ().idName);
		Assert.Equal (100f, car.position.z);
		Assert.False (car.GetComponent<CarControl> ().enabled);
		Assert.Equal ("Trial: the best of every circuit counts", world.gui.lbResume.text);
		Assert.Equal ("-:--:---", world.gui.lbBestTime.text);
		Assert.False (world.radar.gameObject.activeSelf);
		Assert.Equal (new[] { 150f, 200f, 250f }, ShownCheckpoints ());
		float camera = car.GetComponent<CarCameras> ().Current ().transform.position.z;
		world.Frames (10);
		Assert.True (car.GetComponent<CarCameras> ().Current ().transform.position.z > camera);
	}

	[Fact]
	public void RouteIsSkippedByPlayOrEndsBrokenASecondAfterItsEnd ()
	{
		world.DriveTo (0, -5);
		world.Enter ();
		// Play skips the route; afterwards only the checkpoints at 150 and 250 are shown.
		world.Click (world.gui.btPlay);
		Assert.Equal (GUIGameButton.GameButtonFunction.Play, world.gui.btPlay.function);
		Assert.Equal (new[] { 150f, 250f }, ShownCheckpoints ());

		world.gui.BackToGame ();
		world.DriveTo (0, -5);
		world.Enter ();
		float entered = Time.time;
		// Left alone, the route ends between 5 and 5.1 s after entering, with the same buttons and
		// checkpoints as after a skip.
		world.Until (() => world.guiGameLogic.backButton.function == GUIGameButton.GameButtonFunction.None);
		Assert.InRange (Time.time - entered, 5f, 5.1f);
		Assert.Equal (GUIGameButton.GameButtonFunction.Play, world.gui.btPlay.function);
		Assert.Equal (new[] { 150f, 250f }, ShownCheckpoints ());
	}

	[Fact]
	public void TrialRunKeepsTheBestTimeAndFillsTheReward ()
	{
		// Driving from 100 to 180 takes about three seconds on the chronometer.
		string log = Logs.Of (() => {
			world.Play (world.trial);
			world.DriveTo (0, 180);
		});
		Assert.Contains ("challenge_start circuit=1 challenge=Trial car=challange_car zone=LevelZone_A", log);
		Assert.True (Chronometer.IsRunning ());
		Assert.StartsWith ("0:03:", world.gui.lbElapsedTime.text);
		log = Logs.Of (() => {
			world.DriveTo (0, 260);
			world.Frames (60);
		});
		float best = PlayerPrefs.GetFloat ("Challange_Trial_Circuit_1_bestTime");
		// Passing the last checkpoint at 250 saves a best of about 7.4 s.
		Assert.InRange (best, 7.3f, 7.5f);
		Assert.True (world.gui.pnFinish.gameObject.activeSelf);
		Assert.Equal (Converter.GetRaceTimeFromSeconds (best), world.gui.lbFinishElapsed.text);
		Assert.Equal (world.gui.lbFinishElapsed.text, world.gui.lbFinishBestTime.text);
		// The score is sent in whole milliseconds, so 7.4 s becomes 7400.
		Assert.Contains ("score " + (long)(best * 1000) + " for board_Challange_Trial_Circuit_1", log);
		Assert.Contains ("challenge_ends circuit=1 time=" + best + " challenge=Trial", log);
		Assert.Contains ("car_unlocked car=trial_car", log);
		// The first finish unlocks trial_car and fills half of the challenge progress.
		Assert.Equal (0.5f, world.gui.spChallangeProgress.fillAmount);

		world.gui.BackToGame ();
		world.Play (world.trial);
		// The run made with the extra argument finishes at 0:14:, so the earlier best stays and no
		// car is unlocked again.
		Assert.DoesNotContain ("car_unlocked", Logs.Of (() => world.DriveTo (0, 260, 10)));
		Assert.Equal (best, PlayerPrefs.GetFloat ("Challange_Trial_Circuit_1_bestTime"));
		Assert.StartsWith ("0:14:", world.gui.lbFinishElapsed.text);
		Assert.Equal (Converter.GetRaceTimeFromSeconds (best), world.gui.lbFinishBestTime.text);
	}

	[Fact]
	public void RespawnPutsTheCarAtTheLastCheckpointPassed ()
	{
		world.Play (world.trial);
		// At z = 120 no checkpoint is passed yet, so respawn returns to the start at 100.
		world.DriveTo (0, 120);
		world.gui.RespawnLastCheckpoint ();
		Assert.Equal (100f, world.gameLogic.currentCar.position.z);
		world.DriveTo (0, 160);
		// Leaving the route at x = 20 after passing 150 shows the spawner, then the car is put
		// back at z = 150.
		world.DriveTo (20, 175);
		Assert.True (world.gui.pnSpawner.gameObject.activeSelf);
		world.Until (() => world.gui.pnPlaying.gameObject.activeSelf);
		// Comparing text forms lets float differences below the printed precision pass.
		Assert.Equal (new Vector3 (0, 0, 150).ToString (), world.gameLogic.currentCar.position.ToString ());
	}

	[Fact]
	public void RestartLoadsTheZoneWhereTheRunBeganAndRetryStartsAgain ()
	{
		// Set first so the last assert shows BackToGame restores this function.
		world.guiGameLogic.backButton.function = GUIGameButton.GameButtonFunction.None;
		world.Play (world.trial);
		world.DriveTo (0, 220);
		// Driving to 220 has moved the level into zone B.
		Assert.Same (world.zoneB, world.manager.levelZone);
		world.Click (world.guiGameLogic.backButton);
		// Restart clears the chronometer, puts the car at 100 and reloads zone A, where the run
		// began, unloading Zone_B.
		world.gui.Restart ();
		Assert.Equal (0f, Chronometer.GetElapsed ());
		Assert.Equal (100f, world.gameLogic.currentCar.position.z);
		Assert.True (world.guiGameLogic.pnLevelLoading.gameObject.activeSelf);
		world.Until (() => !world.guiGameLogic.pnLevelLoading.gameObject.activeSelf);
		Assert.Same (world.zoneA, world.manager.levelZone);
		Assert.Null (GameObject.Find ("Zone_B"));

		world.Click (world.gui.btPlay);
		world.Click (world.gui.btPlay);
		world.DriveTo (0, 160);
		// Retry resets time, position and all 3 checkpoints without leaving the circuit.
		world.challangeModeManager.RetryCircuit ();
		Assert.Equal (0f, Chronometer.GetElapsed ());
		Assert.Equal (100f, world.gameLogic.currentCar.position.z);
		Assert.Equal (3, world.challangeModeManager.checkpointMaster.GetRemaining ());
		world.gui.BackToGame ();
		Assert.Equal (GUIGameButton.GameButtonFunction.None, world.guiGameLogic.backButton.function);
	}

	[Fact]
	public void BackToGameReturnsThePlayersCar ()
	{
		world.Play (world.trial);
		world.DriveTo (0, 120);
		// The player's car comes back where the challenge car stood, with the HUD, radar and
		// garage button shown.
		world.gui.BackToGame ();
		Transform car = world.gameLogic.currentCar;
		Assert.Equal ("player_car", car.GetComponent<InfoCar> ().idName);
		Assert.InRange (car.position.z, 119f, 120f);
		Assert.True (world.guiGameLogic.pnHUD.gameObject.activeSelf);
		Assert.True (world.radar.gameObject.activeSelf);
		Assert.True (world.guiGameLogic.btBackToGarage.gameObject.activeSelf);
		Assert.False (world.guiGameLogic.btBackToGame.gameObject.activeSelf);

		// For the DESERTO_NEVADA key the car returns near the activation zone at z = -5 instead.
		world.trialChallange.key = ChallangeKey.DESERTO_NEVADA;
		world.Play (world.trial);
		world.DriveTo (0, 120);
		world.gui.BackToGame ();
		Assert.InRange (world.gameLogic.currentCar.position.z, -5.5f, -4.5f);
	}

	[Fact]
	public void PauseHidesThePanelAndStopsTheChronometer ()
	{
		world.Play (world.trial);
		world.DriveTo (0, 120);
		// The back button pauses: time is frozen for 20 frames, the playing panel is hidden and
		// the restart button is shown.
		world.Click (world.guiGameLogic.backButton);
		float elapsed = Chronometer.GetElapsed ();
		world.Frames (20);
		Assert.Equal (elapsed, Chronometer.GetElapsed ());
		Assert.False (world.gui.pnPlaying.gameObject.activeSelf);
		Assert.True (world.guiGameLogic.btRestartChallangeCircuit.gameObject.activeSelf);
		Assert.False (world.guiGameLogic.btLanguage.gameObject.activeSelf);
		world.gui.ResumePause ();
		world.Frames (20);
		Assert.True (world.gui.pnPlaying.gameObject.activeSelf);
		Assert.True (Chronometer.GetElapsed () > elapsed);
	}

	[Fact]
	public void ShowLeaderboardShowsTheCurrentCircuitsOrTheOneInTheActivationZone ()
	{
		// At x = 50 the car stands in the radar circuit's zone, so that circuit's board is shown;
		// during play, the current circuit's.
		world.DriveTo (50, -5);
		Assert.Contains ("leaderboard board_Challange_Radar_Circuit_1", Logs.Of (world.gui.ShowLeaderboard));
		world.Play (world.trial);
		Assert.Contains ("leaderboard board_Challange_Trial_Circuit_1", Logs.Of (world.gui.ShowLeaderboard));
	}

	[Fact]
	public void FinishingACarUnlockedChallangeBuysTheCarAndItsButtonGoesToTheGarage ()
	{
		world.Play (world.trial);
		// Finishing buys the challenge car, sets car id 7, and the progress sprite then opens the
		// Garage scene.
		world.DriveTo (0, 260);
		Assert.True (world.trialChallange.infoCar.isBought);
		Assert.Equal (7, world.manager.carUnlockedId);
		Assert.True (world.gui.spNewCarUnlocked.gameObject.activeSelf);
		world.Click (world.gui.spChallangeProgress);
		Assert.Equal ("Garage", Application.loadedLevelName);
	}

	[Fact]
	public void UnitLabelsFollowTheUnitsSet ()
	{
		PlayerPrefs.SetFloat ("Challange_Radar_Circuit_1_bestSpeed", 25);
		world.DriveTo (50, -5);
		// 25 m/s times 3.6 is 90 km/h; after the unit switch and refresh it is about 55.9, shown
		// as 56 mph.
		Assert.Equal ("90 km/h", world.gui.lbActivationZoneBestTotalSpeed.text);
		PlayerPrefs.SetInt (Converter.UNITS_PLAYER_PREF, 1);
		world.gui.UpdateChallangeUnitLabels ();
		Assert.Equal ("56 mph", world.gui.lbActivationZoneBestTotalSpeed.text);
	}

	[Fact]
	public void ChallengesWithABestOnEveryCircuitHaveTheirCarBought ()
	{
		world.radar.bestSpeed = 30;
		world.trial.bestTime = 10;
		// The radar challenge, with its circuit best set, gets its car; the trial challenge does
		// not, as its other circuit has no best.
		world.manager.CheckChallengesCompleted ();
		Assert.True (world.radar.transform.parent.GetComponent<Challange> ().infoCar.isBought);
		Assert.False (world.trialChallange.infoCar.isBought);
	}
}
