/*
 * Freezes a car body's X and Z position, or clears every constraint when unlocking.
 */
using UnityEngine;

public class CarLogic : MonoBehaviour
{
	public void LockXZMovements (bool lockMovements)
	{
		rigidbody.constraints = lockMovements ? RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ : RigidbodyConstraints.None;
	}
}
