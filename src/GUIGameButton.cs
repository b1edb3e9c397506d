/*
 * On click, forwards to the GUIChallangeMode method matching its function; None does nothing.
 */
using UnityEngine;

public class GUIGameButton : MonoBehaviour
{
	public enum GameButtonFunction
	{
		None,
		Play,
		Pause,
		BreakRoute,
		GoToGarajeFromChallange
	}

	public GameButtonFunction function;

	void OnClick ()
	{
		GUIChallangeMode guiChallangeMode = MySingleton<Manager>.Instance.guiChallangeModeLogic;
		// function is read at click time, so changing it reroutes the same button.
		switch (function) {
		case GameButtonFunction.Play:
			guiChallangeMode.Play ();
			break;
		case GameButtonFunction.Pause:
			guiChallangeMode.ShowPause ();
			break;
		case GameButtonFunction.BreakRoute:
			guiChallangeMode.BreakRoute ();
			break;
		case GameButtonFunction.GoToGarajeFromChallange:
			guiChallangeMode.GoToGarajeFromChallange ();
			break;
		}
	}
}
