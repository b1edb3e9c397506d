/*
 * Central component the other scripts reach through MySingleton<Manager>, holding the mode, the
 * GUI and logic references and the current level zone. CheckChallengesCompleted marks a
 * challenge's car as bought when every circuit under it, inactive ones included, has a best.
 */
using UnityEngine;

public class Manager : MonoBehaviour
{
	public enum GameMode
	{
		FreeRide,
		Checkpoint,
		Traffic
	}

	public enum TrafficSystem
	{
		City,
		ITStraffic
	}

	public bool isChallangeAvailable = true;
	public GameMode gameMode;
	public TrafficSystem trafficSystem;
	public bool isNewGUI;

	public ChallangeModeManager challangeModeManager;
	public GUIChallangeMode guiChallangeModeLogic;
	public GUIGameLogic guiGameLogic;
	public GameLogic gameLogic;
	public ManagerAds ads;
	public UIAtlas atlasCar;

	public LevelZone levelZone;
	public LevelZone startChallangeLevelZone;
	public int carUnlockedId;

	public void CheckChallengesCompleted ()
	{
		foreach (Challange challange in challangeModeManager.GetComponentsInChildren<Challange> ()) {
			bool completed = true;
			foreach (ChallangeCircuit circuit in challange.GetComponentsInChildren<ChallangeCircuit> (true)) {
				// A challenge with no circuits counts as completed, since completed starts true; a
				// car is marked only if infoCar is set.
				completed = completed && circuit.HasBest ();
			}
			if (completed && challange.infoCar) {
				challange.infoCar.isBought = true;
			}
		}
	}
}
