/*
 * Builds a World in the mode and traffic system taken from the arguments and plays a scripted
 * session against it. Each step drives the car, waits frames or a condition, or clicks GUI
 * controls, then reports state through world.Show. With any argument the run stops after entering
 * Trial 1's zone (and, in Traffic mode, after entering and leaving). Without arguments it plays a
 * trial, a radar and a crashable challenge in that order.
 */
using UnityEngine;

// Starts the game's world and plays the challenges as a user would: dotnet run --project example [-- checkpoint | traffic city | traffic its]
Manager.GameMode gameMode = args.Length == 0 ? Manager.GameMode.FreeRide : args [0] == "checkpoint" ? Manager.GameMode.Checkpoint : Manager.GameMode.Traffic;
Manager.TrafficSystem trafficSystem = args.Length > 1 && args [1] == "its" ? Manager.TrafficSystem.ITStraffic : Manager.TrafficSystem.City;
World world = new World (gameMode, trafficSystem);
GUIChallangeMode gui = world.gui;
world.Show (gameMode + " at " + world.gameLogic.currentCar.position);

if (args.Length > 0) {
	world.DriveTo (0, -5);
	world.Show ("the car in the activation zone of Trial 1, a challenge manager: " + (world.manager.challangeModeManager != null));
	if (gameMode == Manager.GameMode.Traffic) {
		world.Show ("traffic: " + Traffic ());
		world.Enter ();
		world.Show ("entered, traffic: " + Traffic ());
		gui.BackToGame ();
		world.Show ("left, traffic: " + Traffic ());
	}
	return;
}

world.DriveTo (0, -5);
world.Frames (30);
world.Show ("the car in the activation zone of Trial 1");
world.DriveTo (-30, -5);
world.Frames (30);
world.Show ("driven away");
world.DriveTo (0, -5);
world.Frames (30);

world.Enter ();
world.Frames (30);
world.Show ("entered: the route plays, the challenge car at " + world.gameLogic.currentCar.position + ", circuits shown: " + world.trial.gameObject.activeSelf);
world.Click (gui.btPlay);
world.Show ("route skipped");

world.Click (gui.btPlay);
world.DriveTo (0, 180);
world.Show ("playing");
world.DriveTo (20, 175);
world.Show ("into a spawner zone");
// Until keeps running frames while the spawner panel stays active, so the position read next is
// where the car was put back.
world.Until (() => !gui.pnSpawner.gameObject.activeSelf);
world.Show ("respawned at the last checkpoint: " + world.gameLogic.currentCar.position);
world.DriveTo (0, 260);
world.Frames (60);
world.Show ("finished");
world.Click (gui.spChallangeProgress);
world.Show ("the new car's button: loaded level " + Application.loadedLevelName);

gui.BackToGame ();
world.Frames (5);
world.Show ("back to the game with the player's car at " + world.gameLogic.currentCar.position);

world.DriveTo (0, -5);
world.Show ("in the activation zone again");
world.Enter ();
world.Until (() => world.guiGameLogic.backButton.function == GUIGameButton.GameButtonFunction.None);
world.Show ("the route ended by itself, and a second later it was broken");
world.Click (gui.btPlay);
world.DriveTo (0, 220, 15);
world.Click (world.guiGameLogic.backButton);
// If the pause went through Chronometer.Pause, GetElapsed stays at the paused value and Resume
// moves the start forward by the paused span, so the 50 paused frames add nothing to the reading
// after resuming.
world.Show ("paused at " + Converter.GetRaceTimeFromSeconds (Chronometer.GetElapsed ()) + " in " + world.manager.levelZone.name + ", the pause menu can restart: " + world.guiGameLogic.btRestartChallangeCircuit.gameObject.activeSelf);
world.Frames (50);
gui.ResumePause ();
world.Show ("resumed at " + Converter.GetRaceTimeFromSeconds (Chronometer.GetElapsed ()));
world.Click (world.guiGameLogic.backButton);
gui.Restart ();
world.Show ("restarted from the pause menu, loading " + world.guiGameLogic.pnLevelLoading.gameObject.activeSelf);
// LevelZone.Update hides pnLevelLoading once its async load reports done, and at that moment also
// sets manager.levelZone, which the next Show prints.
world.Until (() => !world.guiGameLogic.pnLevelLoading.gameObject.activeSelf);
world.Show ("the zone where the run began is loaded again: " + world.manager.levelZone.name);
world.Click (gui.btPlay);
world.Click (gui.btPlay);
// Challange.SaveCurrentCircuitPlayerPrefs replaces a nonzero best only with a smaller time, so a
// slower finish leaves the saved best as it was.
world.DriveTo (0, 260, 10);
world.Frames (60);
world.Show ("finished slower: the best time stays");
gui.ShowLeaderboard ();
gui.BackToGame ();

world.DriveTo (50, -5);
world.Show ("in the activation zone of Radar 1");
world.Play (world.radar);
world.Show ("radar: playing, arrows shown: " + gui.arrow.activeSelf + " " + world.gameLogic.mainArrowPointer.gameObject.activeSelf + ", thumbnails: " + gui.radarsGrid.transform.childCount);
world.DriveTo (50, 130, 25);
world.DriveTo (50, 160, 30);
world.Show ("two radars passed, flash " + gui.spFlash.alpha.ToString ("0.0"));
PlayerPrefs.SetInt (Converter.UNITS_PLAYER_PREF, 1);
gui.UpdateChallangeUnitLabels ();
world.Show ("units changed to mph");
PlayerPrefs.SetInt (Converter.UNITS_PLAYER_PREF, 0);
gui.UpdateChallangeUnitLabels ();
world.DriveTo (50, 190, 35);
world.DriveTo (50, 230);
world.Frames (60);
world.Show ("radar finished");
gui.BackToGame ();

world.Play (world.crashable);
world.Show ("crashable: playing");
world.DriveTo (100, 170);
world.Show ("crashables knocked down");
world.Until (() => gui.pnFinish.gameObject.activeSelf);
world.Show ("time over");
gui.BackToGame ();
world.Play (world.crashable);
world.DriveTo (100, 117);
world.Click (world.guiGameLogic.backButton);
// remaining is read at the pause and again 100 frames later; equal values mean the ChronoEvents
// countdown did not run while paused.
float remaining = gui.crashableChallengeManager.chronoEvents.remaining;
world.Frames (100);
world.Show ("paused 2 s with " + remaining.ToString ("0.0") + " s left, still " + gui.crashableChallengeManager.chronoEvents.remaining.ToString ("0.0"));
gui.ResumePause ();
world.Until (() => gui.pnFinish.gameObject.activeSelf);
world.Show ("time over");
gui.BackToGame ();

// For ITS it only reports whether an active object named TrafficITS exists; for City it reports
// the active states of the traffic prefab, the cars' parent and the traffic-mode instantiater.
string Traffic ()
{
	if (trafficSystem == Manager.TrafficSystem.ITStraffic)
		return "ITS cars " + (GameObject.Find ("TrafficITS") != null);
	return "city cars " + world.gameLogic.instanceTraffic.trafficPrefab.activeSelf + ", " + world.carsParent.name + " " + world.carsParent.activeSelf + ", instantiater " + world.gameLogic.trafficModeInstantiater.activeSelf;
}
