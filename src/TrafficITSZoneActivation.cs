using UnityEngine;

//The traffic of its zone, made from its prefab
public class TrafficITSZoneActivation : MonoBehaviour
{
	public GameObject trafficPrefab;

	private GameObject _traffic;

	void Start ()
	{
		CreateTraffic ();
	}

	public void CreateTraffic ()
	{
		if (_traffic == null) {
			_traffic = Instantiate (trafficPrefab);
		}
	}

	public void DeleteTraffic ()
	{
		Destroy (_traffic);
	}
}
