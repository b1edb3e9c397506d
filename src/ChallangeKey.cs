/// <summary>
/// Identifies a Challange through its key field.
/// </summary>
public enum ChallangeKey
{
	Trial,
	Radar,
	Crashable,
	DESERTO_NEVADA
}
