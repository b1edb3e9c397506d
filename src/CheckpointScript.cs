using UnityEngine;

//A checkpoint of a circuit: its CheckpointMaster passes it
public class CheckpointScript : MonoBehaviour
{
}
