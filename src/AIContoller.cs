using UnityEngine;

//Drives the traffic cars of the city while its object is active
public class AIContoller : MonoBehaviour
{
}
