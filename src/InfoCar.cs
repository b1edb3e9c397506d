/*
 * One car's data; Manager marks it bought when its challenge is complete.
 */
using UnityEngine;

public class InfoCar : MonoBehaviour
{
	public int id;
	public string idName;
	public string iconName;
	public bool isBought;
}
