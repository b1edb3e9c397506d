//Scene names: the 4th part is the number of the circuit
public enum SceneIndex
{
	/// <summary>
	/// A value's name is its scene name and starts its PlayerPrefs keys.
	/// </summary>
	Challange_Trial_Circuit_1,
	Challange_Trial_Circuit_2,
	Challange_Radar_Circuit_1,
	Challange_Crashable_Circuit_1
}
