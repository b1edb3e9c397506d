// Stand-in for the game's ad networks (AdMob, Heyzap), which can't be had here: it shows nothing.
public class ManagerAds
{
	public void ResetOccurredEvents ()
	{
	}

	public void ShowAdsFromChallange ()
	{
	}

	public void DisableAdsFromChallange ()
	{
	}

	public void ShowAdmobOrHeyzapAboutOccurredEvents ()
	{
	}

	public void EnableAds ()
	{
	}
}
