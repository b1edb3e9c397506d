/*
 * Each test gets a fresh World and plays the radar circuit, whose radars stand at z = 130, 160 and
 * 190 with the last checkpoint at 220. The first passes every radar at 25, 30 and 35 units per
 * second and checks each speed, the running total, the flash, the mph display, the finish grid,
 * the leaderboard score and the reset after Restart. The second skirts past the first radar and
 * checks that a radar out of turn counts nothing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RadarTests
{
	World world = new World ();

	[Fact]
	public void RadarsMeasureTheSpeedAndTheFinishShowsEachAndTheTotal ()
	{
		world.DriveTo (50, -5);
		Assert.Equal ("0 km/h", world.gui.lbActivationZoneBestTotalSpeed.text);
		world.Play (world.radar);
		Assert.True (world.gui.arrow.activeSelf);
		Assert.True (world.gameLogic.mainArrowPointer.gameObject.activeSelf);
		Assert.Equal (3, world.gui.radarsGrid.transform.childCount);
		// The car crosses the radars at 25, 30 and 35, shown as 90, 108 and 126 km/h (× 3.6).
		// After two radars the total is 90 + 108 = 198.
		world.DriveTo (50, 130, 25);
		world.DriveTo (50, 160, 30);
		Assert.Equal ("108 km/h", world.gui.lbLastSpeed.text);
		Assert.Equal ("198 km/h", world.gui.lbTotalSpeed.text);
		Assert.True (world.gui.spFlash.alpha > 0.5f);
		Assert.True (world.gui.audioFlash.isPlaying);
		PlayerPrefs.SetInt (Converter.UNITS_PLAYER_PREF, 1);
		world.gui.UpdateChallangeUnitLabels ();
		// 198 km/h is about 123.04 mph, which the label rounds to 123.
		Assert.Equal ("123 mph", world.gui.lbTotalSpeed.text);
		PlayerPrefs.SetInt (Converter.UNITS_PLAYER_PREF, 0);
		world.DriveTo (50, 190, 35);
		Assert.True (world.gui.radarManager.lastCheckpoint.gameObject.activeSelf);

		// Driving on to z = 230 crosses the checkpoint at 220, which opens the finish; the total
		// is 90 + 108 + 126 = 324.
		string log = Logs.Of (() => world.DriveTo (50, 230));
		Assert.True (world.gui.pnFinish.gameObject.activeSelf);
		string[] grid = world.gui.radarsGrid.GetComponentsInChildren<UILabel> ().Select (label => label.text).ToArray ();
		Assert.Equal (new[] { "RADAR 1:", "90 km/h", "RADAR 2:", "108 km/h", "RADAR 3:", "126 km/h" }, grid);
		Assert.Equal ("324 km/h", world.gui.lbFinalTotalSpeed.text);
		Assert.Equal ("324 km/h", world.gui.lbFinishBestSpeed.text);
		Assert.Contains ("score 324 for board_Challange_Radar_Circuit_1", log);

		world.gui.Restart ();
		Assert.Equal (0f, world.gui.radarTotalSpeedMPS);
		Assert.Same (world.gui.radarManager.radars [0].target, world.gui.radarManager.nextRadar);
	}

	[Fact]
	public void ARadarThatIsNotTheNextCountsNothing ()
	{
		world.Play (world.radar);
		// Running along x = 60 and turning in at z = 160 reaches the second radar without crossing
		// the first.
		world.DriveTo (60, 100);
		world.DriveTo (60, 160);
		world.DriveTo (50, 160);
		Assert.Equal (0f, world.gui.radarTotalSpeedMPS);
		Assert.Equal ("RADAR:", world.gui.lbRadar.text);
		world.DriveTo (50, 130);
		Assert.Equal ("RADAR 1:", world.gui.lbRadar.text);
	}
}
