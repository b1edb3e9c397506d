/*
 * Holds the game HUD and pause menu widgets, and each frame drives
 * GUIChallangeMode.UpdateChallangeMode, so the challenge GUI updates only while this component
 * runs.
 */
using UnityEngine;

public class GUIGameLogic : MonoBehaviour
{
	public UIPanel pnHUD;
	public UIPanel pnLoadingBg;
	public UIPanel pnLevelLoading;
	public UIButton btLights;
	public UIButton btResetCar;
	public GUIGameButton backButton;
	public Transform arrowTransform;

	//pause menu
	public UIButton btRestartChallangeCircuit;
	public UIButton btBackToGame;
	public UIButton btLanguage;
	public UIButton btBackToGarage;

	void Update ()
	{
		MySingleton<Manager>.Instance.guiChallangeModeLogic.UpdateChallangeMode ();
	}

	public void HideHUD ()
	{
		NGUITools.SetActive (pnHUD.gameObject, false);
	}

	public void ShowHUD ()
	{
		NGUITools.SetActive (pnHUD.gameObject, true);
	}

	public void Repair ()
	{
		// Clears input, then zeroes both linear and angular velocity of the current car's
		// rigidbody, stopping it where it stands.
		MySingleton<Manager>.Instance.gameLogic.ResetCarInput ();
		MySingleton<Manager>.Instance.gameLogic.currentCar.rigidbody.velocity = Vector3.zero;
		MySingleton<Manager>.Instance.gameLogic.currentCar.rigidbody.angularVelocity = Vector3.zero;
	}

	public void BackToMenu ()
	{
		Application.LoadLevel ("Garage");
	}
}
