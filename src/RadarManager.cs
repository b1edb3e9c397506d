/*
 * Holds a radar circuit's radars, its last checkpoint, the next radar and the last speed checked.
 */
using UnityEngine;

public class RadarManager : MonoBehaviour
{
	public ChallangeRadarLogic[] radars;
	public CheckpointScript lastCheckpoint;

	[HideInInspector]
	public Transform nextRadar;
	[HideInInspector]
	public float lastSpeedCheckedMPS;
}
