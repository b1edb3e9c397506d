using UnityEngine;

//The labels of a radar in the grid of the finish
public class radarLabelInfo : MonoBehaviour
{
	public UILabel lbSpeed;
	public UILabel lbName;
}
