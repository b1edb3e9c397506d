/*
 * Holds only a target transform, which other code sets.
 */
using UnityEngine;

public class VehicleCamera : MonoBehaviour
{
	public Transform target;
}
