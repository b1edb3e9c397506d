using System;
using UnityEngine;

//Counts down the time of a challenge while it is enabled
public class ChronoEvents : MonoBehaviour
{
	public float time = 60;
	[HideInInspector]
	public float remaining;

	public Action OnTimeOver;

	void Update ()
	{
		if (remaining <= 0) {
			return;
		}
		remaining -= Time.deltaTime;
		if (remaining <= 0 && OnTimeOver != null) {
			OnTimeOver ();
		}
	}
}
