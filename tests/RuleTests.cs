/*
 * Checks the race rules through a World harness: checkpoints count only when reached in order, the
 * chronometer adds scaled game time but not paused time, the converter formats times and speeds, a
 * challenge reward follows how many circuits hold a best time, and saved scores are replaced only
 * by better ones.
 */
using UnityEngine;
using Xunit;

public class RuleTests
{
	/// <summary>
	/// xUnit creates a new RuleTests for each test, so every test starts from its own World.
	/// </summary>
	World world = new World ();

	[Fact]
	public void CheckpointsPassInOrderOnly ()
	{
		world.Play (world.trial);
		CheckpointMaster checkpoints = world.challangeModeManager.checkpointMaster;
		// Neither the passes at x = 10 nor the jump straight to z = 250 are counted, so all 3
		// checkpoints remain and none is last.
		world.DriveTo (10, 100);
		world.DriveTo (10, 250);
		world.DriveTo (0, 250);
		Assert.Equal (3, checkpoints.GetRemaining ());
		Assert.Null (checkpoints.GetLast ());
		// Reaching z = 150, the first in order, drops the count to 2 and makes it the last passed.
		world.DriveTo (0, 150);
		Assert.Equal (2, checkpoints.GetRemaining ());
		Assert.Equal (150f, checkpoints.GetLast ().transform.position.z);
	}

	[Fact]
	public void ChronometerCountsGameTimeButNotItsPauses ()
	{
		// Pausing before Start leaves the chronometer unpaused.
		Chronometer.Pause ();
		Assert.False (Chronometer.IsPaused ());
		Chronometer.Start ();
		// At time scale 1, 50 frames give about one second, so each frame adds about 0.02 s.
		world.Frames (50);
		Chronometer.Pause ();
		float elapsed = Chronometer.GetElapsed ();
		Assert.InRange (elapsed, 0.99f, 1.01f);
		world.Frames (50);
		Assert.False (Chronometer.IsRunning ());
		Assert.Equal (elapsed, Chronometer.GetElapsed ());
		Chronometer.Resume ();
		// Half time scale makes the next 50 frames add about 0.5 s, giving about 1.5 s in all.
		Time.timeScale = 0.5f;
		world.Frames (50);
		Assert.InRange (Chronometer.GetElapsed (), 1.49f, 1.51f);
		Chronometer.Reset ();
		Assert.False (Chronometer.IsRunning ());
		Assert.Equal (0f, Chronometer.GetElapsed ());
	}

	[Fact]
	public void TimesAndSpeedsAreFormatted ()
	{
		// 75.4321 s is 1 min 15 s and 432 ms; with true only two digits remain, and 5.0071 s shows
		// padded seconds and milliseconds.
		Assert.Equal ("1:15:432", Converter.GetRaceTimeFromSeconds (75.4321f));
		Assert.Equal ("1:15:43", Converter.GetRaceTimeFromSeconds (75.4321f, true));
		Assert.Equal ("0:05:007", Converter.GetRaceTimeFromSeconds (5.0071f));
		// 10 m/s times 3.6 is 36 km/h; with units set to 1 it shows as 22 mph, from about 22.37.
		Assert.Equal (36f, Converter.MSToKMH (10f));
		Assert.Equal ("36 km/h", Converter.MSToCurrentUnits (10f));
		PlayerPrefs.SetInt (Converter.UNITS_PLAYER_PREF, 1);
		Assert.Equal ("22 mph", Converter.MSToCurrentUnits (10f));
	}

	[Fact]
	public void RewardCountsTheCircuitsDoneWithThisOne ()
	{
		Challange challange = world.trialChallange;
		challange.PlayCircuit (world.trial);
		// With no best times, playing this circuit gives progress 50 and proportion 50, each a
		// step of half.
		Assert.Equal (new[] { 50f, 50f }, new[] { challange.GetReward ().proportion, challange.GetReward ().progress });
		Assert.False (challange.GetReward ().completed);
		world.trialChallange.GetComponentsInChildren<ChallangeCircuit> () [1].bestTime = 20;
		challange.PlayCircuit (world.trial);
		// A best on the other circuit raises progress to 100, but the challenge is not completed
		// while this one has none.
		Assert.Equal (new[] { 50f, 100f }, new[] { challange.GetReward ().proportion, challange.GetReward ().progress });
		Assert.False (challange.GetReward ().completed);
		world.trial.bestTime = 20;
		challange.PlayCircuit (world.trial);
		// Once this circuit has its own best, it adds no proportion and the challenge is
		// completed.
		Assert.Equal (new[] { 0f, 100f }, new[] { challange.GetReward ().proportion, challange.GetReward ().progress });
		Assert.True (challange.GetReward ().completed);
	}

	[Fact]
	public void OnlyABetterScoreIsKept ()
	{
		Challange challange = world.trialChallange;
		challange.PlayCircuit (world.trial);
		challange.SaveCurrentCircuitPlayerPrefs (10);
		challange.SaveCurrentCircuitPlayerPrefs (12);
		challange.SaveRadarsScorePlayerPrefs (30);
		challange.SaveRadarsScorePlayerPrefs (20);
		challange.SaveCrashableScorePlayerPrefs (5);
		challange.SaveCrashableScorePlayerPrefs (3);
		// The lower time is kept, and the higher speed and crashable score.
		Assert.Equal (10f, PlayerPrefs.GetFloat ("Challange_Trial_Circuit_1_bestTime"));
		Assert.Equal (30f, PlayerPrefs.GetFloat ("Challange_Trial_Circuit_1_bestSpeed"));
		Assert.Equal (5, PlayerPrefs.GetInt ("Challange_Trial_Circuit_1_bestCrashable"));
		// A better time also updates the circuit's bestTime field.
		challange.SaveCurrentCircuitPlayerPrefs (9);
		Assert.Equal (9f, world.trial.bestTime);
	}
}
