/// <summary>
/// Kind of reward a Challange copies into its ChallangeReward.
/// </summary>
public enum ChallangeRewardType
{
	CarUnlocked,
	Percentage,
	Money
}
