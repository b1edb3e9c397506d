/// <summary>
/// What Challange.PlayCircuit works out for the circuit played, in percent.
/// </summary>
public class ChallangeReward
{
	public bool completed;
	public ChallangeRewardType rewardType;
	public float money;
	public float progress;
	public float proportion;
}
