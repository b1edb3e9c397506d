/*
 * Each test gets a fresh World through the field initializer and plays the crashable circuit. The
 * first drives through all twelve crashables, waits out the 10-second countdown and checks
 * success, the 500 reward, the saved best, the reported score and the analytics line, then checks
 * that Restart brings every crashable back. The second switches the reward to a car unlock, hits
 * only two crashables and pauses, checking that the countdown is frozen, and then expects a
 * failure with no car unlocked.
 */
using UnityEngine;
using Xunit;

public class CrashableTests
{
	World world = new World ();

	[Fact]
	public void EnoughCrashablesBeforeTheTimeIsOverSucceed ()
	{
		world.DriveTo (100, -5);
		Assert.Equal ("0", world.gui.lbActivationZoneBestTotalCrashables.text);
		world.Play (world.crashable);
		Assert.Equal ("0", world.gui.lbCrashablesCounter.text);
		world.DriveTo (100, 170);
		// The drive to z = 170 crosses every crashable from z = 110 to 165.
		Assert.Equal ("12", world.gui.lbCrashablesCounter.text);
		string log = Logs.Of (() => world.Until (() => world.gui.pnFinish.gameObject.activeSelf));
		Assert.Equal ("12 / 30", world.gui.lbFinishBestCrashables.text);
		Assert.Equal ("checkbox_marked", world.gui.spCrashableResult.spriteName);
		Assert.True (world.gui.wdChallangeSuccess.gameObject.activeSelf);
		Assert.True (world.gui.spReward.gameObject.activeSelf);
		Assert.Equal ("500", world.gui.lbReward.text);
		Assert.Equal (12, PlayerPrefs.GetInt ("Challange_Crashable_Circuit_1_bestCrashable"));
		Assert.Contains ("score 12 for board_Challange_Crashable_Circuit_1", log);
		Assert.Contains ("challenge=Crashable car=challange_car zone=LevelZone_A result=success", log);

		world.gui.Restart ();
		Assert.Equal (0, world.gui.crashableChallengeManager.crashableCounterLocal);
		// Subtracting 1 drops the manager's own Transform, and inactive crashables yield nothing,
		// so 12 means every one was reactivated.
		Assert.Equal (12, world.gui.crashableChallengeManager.GetComponentsInChildren<Transform> ().Length - 1);
	}

	[Fact]
	public void TooFewCrashablesFailAndPauseStopsTheCountdown ()
	{
		Challange challange = world.crashable.transform.parent.GetComponent<Challange> ();
		challange.rewardType = ChallangeRewardType.CarUnlocked;
		challange.infoCar = world.trialChallange.infoCar;
		world.Play (world.crashable);
		// Stopping near z = 117 passes only the crashables at 110 and 115, which is where the
		// later "2 / 30" comes from.
		world.DriveTo (100, 117);
		world.Click (world.guiGameLogic.backButton);
		world.Click (world.guiGameLogic.backButton);
		float remaining = world.gui.crashableChallengeManager.chronoEvents.remaining;
		// A hundred frames while paused must leave the remaining time exactly as it was.
		world.Frames (100);
		Assert.Equal (remaining, world.gui.crashableChallengeManager.chronoEvents.remaining);
		world.gui.ResumePause ();
		string log = Logs.Of (() => world.Until (() => world.gui.pnFinish.gameObject.activeSelf));
		Assert.Equal ("2 / 30", world.gui.lbFinishBestCrashables.text);
		Assert.Equal ("checkbox_crossed", world.gui.spCrashableResult.spriteName);
		Assert.True (world.gui.wdChallangeFailed.gameObject.activeSelf);
		Assert.False (world.gui.spReward.gameObject.activeSelf);
		Assert.Contains ("result=fail", log);
		Assert.DoesNotContain ("car_unlocked", log);
		// Even after the completion check runs, the failed challenge must not have bought its
		// reward car.
		world.manager.CheckChallengesCompleted ();
		Assert.False (challange.infoCar.isBought);
	}
}
