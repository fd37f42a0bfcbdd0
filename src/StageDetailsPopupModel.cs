/*
 * Holds the stage details popup data: the stage, its info, difficulty, race boosts and the
 * player's current stars. Per-star helpers give each star's reward id, whether it is claimed, and
 * its localized clear description.
 */
using BridaFen.MVP;
using System.Collections.Generic;
using ThriftMasterData;

public class StageDetailsPopupModel : PopupModel
{
    public StageDetailsPopupModel(Stage stage, StageInfo info, int difficulty, int currentStars, List<RaceMatchBonus> raceboosts)
    {
        Stage = stage;
        scene = SceneName.StageDetailsPopupScene;
        Difficulty = difficulty;
        RaceBoosts = raceboosts;
        CurrentStars = currentStars;
        StageInfo = info;
        AllClearRewards = StageInfo.GetAllStarRewardsArray();
    }

    public Stage Stage { get; private set; }
    public int Difficulty { get; private set; }
    public List<RaceMatchBonus> RaceBoosts { get; private set; }
    public StageInfo StageInfo { get; private set; }
    public int CurrentStars { get; private set; }
    public int[] AllClearRewards { get; private set; }

    public string Title
    {
        get { return BBLocalization.Get("popup_stage_detail_title"); }
    }

    public int GetRewardForStar(int star)
    {
        int index = star - 1;
        // Stars are 1-based: star 1 reads index 0, and star 0 or a star past the array gives 0,
        // meaning no reward.
        if (index >= 0 && index < AllClearRewards.Length)
        {
            return AllClearRewards[index]; 
        }
        return 0;
    }

    public bool IsStarRewardClaimed(int star)
    {
        // Every star up to the current count is claimed; with 3 stars, stars 1 to 3 are claimed.
        return star <= CurrentStars;
    }

    public string GetStarClearDescription(int star)
    {
        string formatString = BBLocalization.Get(GetDescriptionLocalizationKey(star));

        switch (star)
        {
            // Only the 4- and 5-star texts take a requirement value as {0}; other stars return the
            // localized text unchanged.
            case 5:
                return string.Format(formatString, StageInfo.Star5Req);
            case 4:
                return string.Format(formatString, StageInfo.Star4Req);
            default:
                return formatString;
        }
    }

    private string GetDescriptionLocalizationKey(int star)
    {
        return string.Format("popup_stage_detail_{0}_star", star);
    }
}
