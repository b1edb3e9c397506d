using UnityEngine;

//Holds the traffic of the city
public class InstanceTraffic : MonoBehaviour
{
	public GameObject trafficPrefab;
}
