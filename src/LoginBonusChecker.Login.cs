using System.Collections;

public partial class LoginBonusChecker
{
	/// <summary>
	/// Shows the login bonus popup of each campaign whose day changed at this login (the refresh's
	/// daily bonus), one after another: the next opens once the one before has closed.
	/// </summary>
	public static IEnumerator ShowLoginBonuses(GamerRefreshResponse.DailyBonusDesc dailyBonus)
	{
		if (dailyBonus == null || dailyBonus.ClaimResults == null)
		{
			yield break;
		}
		foreach (var result in dailyBonus.ClaimResults)
		{
			if (!result.HasDayChanged)
			{
				continue;
			}
			bool closed = false;
			SceneRouter.ShowLoginBonusPopup(dailyBonus.ClaimGifts, result.CampaignId, rewards => closed = true);
			while (!closed)
			{
				yield return null;
			}
		}
	}
}
