// Stand-in for NGUI's TweenAlpha and EventDelegate: the alpha of its widget or panel, on unscaled time.
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback ();
}

public class TweenAlpha : MonoBehaviour
{
	public float from = 1f;
	public float to = 1f;
	public float duration = 1f;
	private float _factor;
	private int _direction;
	private EventDelegate.Callback _onFinished;

	public void PlayForward ()
	{
		_direction = 1;
	}

	public void PlayReverse ()
	{
		_direction = -1;
	}

	public void ResetToBeginning ()
	{
		_factor = 0f;
	}

	public void SetOnFinished (EventDelegate.Callback del)
	{
		_onFinished = del;
	}

	void Update ()
	{
		if (_direction == 0)
			return;
		_factor = System.Math.Clamp (_factor + _direction * Time.unscaledDeltaTime / duration, 0f, 1f);
		GetComponent<UIRect> ().alpha = Mathf.Lerp (from, to, _factor);
		// At either end this stub just stops, while NGUI's tweener also disables its own component
		// there.
		if (_factor == 0f || _factor == 1f) {
			_direction = 0;
			if (_onFinished != null)
				_onFinished ();
		}
	}
}
