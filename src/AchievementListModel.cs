/*
 * Reports completed achievements to the platform social service. For each grouped gamer
 * achievement that has a social mapping, it compares the gamer's stat counter with the
 * achievement's Amount. When the threshold is reached and the local user is authenticated, it
 * reports 100 percent. The platform id comes from the mapping's Google field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using BridaFen.Common;

public class AchievementListModel {
  public AchievementListModel() {}

  public void SyncAllSocialAchievement() {
    var gamer = SuperNovaModelManager.Instance.Get<Gamer>();

    var socialAchievement = SuperNovaModelManager.Instance.Get<ThriftMasterData.MasterData>().SocialAchievement;
    List<ThriftMasterData.Achievement> list = ThriftMasterData.Achievement.GetGroupedGamerAchievements(false);

    foreach (var achi in list) {
      if(!socialAchievement.ContainsKey(achi.Id)) {
        continue;
      }
        
      // Completion is judged from gamer.AchievementStats for the achievement's Stat, not from the
      // achievement's own Progress.
      SyncSocialAchievement(achi, gamer.AchievementStats[achi.Stat], socialAchievement[achi.Id]);
    }
  }


  private string GetPlatformAchievementId(ThriftMasterData.SocialAchievement socialAchievement) {
    string achievementId = string.Empty;

    achievementId = socialAchievement.Google;

    return achievementId;
  }


  private void SyncSocialAchievement(
    ThriftMasterData.Achievement bb2Achievement,
    int amount,
    ThriftMasterData.SocialAchievement socialAchievement) {

    if(null == socialAchievement) {
      return;
    }
      
    // Below the threshold nothing is sent. At or above it the report is always full completion,
    // never partial progress.
    if(amount < bb2Achievement.Amount) {
      return;
    }

    if(Social.localUser.authenticated) {
      var sAch = Social.CreateAchievement();
      sAch.id = GetPlatformAchievementId(socialAchievement);
      if(!sAch.completed) {
        sAch.percentCompleted = 100.0f;
        // The outcome is only logged; a failed report is not retried here.
        sAch.ReportProgress((bool result) => {
          if(result) {
            Log.Info("Successfully reported progress");
          } else {
            Log.Warning("Failed to report progress");
          }
        });
      }
    }
  }
}
