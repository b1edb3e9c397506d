using UnityEngine;

//The player's input drives the car while it is enabled
public class CarControl : MonoBehaviour
{
}
