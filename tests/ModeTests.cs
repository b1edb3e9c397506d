/*
 * Each test builds its own World with a chosen game mode and traffic system and drives to Trial
 * 1's activation point at the origin. The tests check how each traffic system is stopped on
 * entering a circuit and restored on going back, and that without challenge mode, or with it
 * turned off, no challenge screen appears.
 */
using UnityEngine;
using Xunit;

public class ModeTests
{
	[Fact]
	public void CityTrafficStopsWhileInACircuit ()
	{
		World world = new World (Manager.GameMode.Traffic, Manager.TrafficSystem.City);
		GameObject cityCars = world.gameLogic.instanceTraffic.trafficPrefab;
		world.DriveTo (0, -5);
		world.Enter ();
		Assert.False (cityCars.activeSelf);
		Assert.False (world.carsParent.activeSelf);
		world.gui.BackToGame ();
		Assert.True (cityCars.activeSelf);
		Assert.True (world.carsParent.activeSelf);
		Assert.True (world.gameLogic.trafficModeInstantiater.activeSelf);

		world = new World (Manager.GameMode.Traffic, Manager.TrafficSystem.City);
		// Without city traffic, entering must still reach the preview instead of failing on the
		// missing object.
		world.gameLogic.instanceTraffic = null;
		world.DriveTo (0, -5);
		world.Enter ();
		Assert.True (world.gui.pnPreview.gameObject.activeSelf);
	}

	[Fact]
	public void ItsTrafficIsDeletedWhileInACircuit ()
	{
		World world = new World (Manager.GameMode.Traffic, Manager.TrafficSystem.ITStraffic);
		world.DriveTo (0, -5);
		// Find matches only active objects, so Null after Enter means no active "TrafficITS"
		// object remains.
		Assert.NotNull (GameObject.Find ("TrafficITS"));
		world.Enter ();
		Assert.Null (GameObject.Find ("TrafficITS"));
		world.gui.BackToGame ();
		Assert.NotNull (GameObject.Find ("TrafficITS"));
	}

	[Fact]
	public void CheckpointModeHasNoChallenges ()
	{
		// Checkpoint mode is asked for with the default City traffic and challenges available, so
		// only the mode itself keeps the challenges away.
		World world = new World (Manager.GameMode.Checkpoint);
		world.DriveTo (0, -5);
		Assert.True (world.manager.challangeModeManager == null);
		Assert.True (world.gui.pnChallangeMode == null);
		Assert.False (world.gui.pnActivationZone.gameObject.activeSelf);
	}

	[Fact]
	public void NoChallengesWhenTheyAreNotAvailable ()
	{
		World world = new World (isChallangeAvailable: false);
		world.DriveTo (0, -5);
		Assert.True (world.manager.challangeModeManager == null);
		Assert.False (world.gui.pnActivationZone.gameObject.activeSelf);
	}
}
