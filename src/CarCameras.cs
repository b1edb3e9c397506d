/*
 * Hands out the first Camera found on this object or its children.
 */
using UnityEngine;

public class CarCameras : MonoBehaviour
{
	public bool showFixedCams = true;

	public Camera Current ()
	{
		return GetComponentInChildren<Camera> ();
	}
}
