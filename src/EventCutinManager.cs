/*
 * Builds and shows cutin popups as coroutines. Each public Show method loads a prefab, either from
 * Resources or, for raid boss cutins, from an asset bundle. It wraps the prefab and a parameter
 * object in an EventCutinPopupDataModel, sometimes preloads character art through LoadCharacters,
 * and then passes the model to ShowPopup. ShowPopup pushes a Popup onto the MVPStack and yields
 * until the model reports IsFinished, so a caller that yields on a Show method resumes only after
 * that cutin has ended. The static methods run their nested coroutines on the singleton Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BridaFen.MVP;
using System;

public class EventCutinManager : Singleton<EventCutinManager>
{
    /// <summary>
    /// The numeric values are explicit and not contiguous. Every member needs an entry in
    /// CutinPaths, because ShowStageEventCutin looks members up with the indexer, which throws
    /// KeyNotFoundException for a missing key.
    /// </summary>
    public enum EventCutin
    {
        StageStart = 4,
        StageWin   = 5,
        StageLose  = 6,
        EnemyReinforcement = 10,
        Retreat    = 11,
        StageWinPurify = 14,
        AllyReinforcement = 15,
        StageTacticsDisabled = 16,
    }

    /// <summary>
    /// Paths are relative to the Resources "cutin/" folder, which the string overload of
    /// ShowStageEventCutin prepends. Some prefab names differ from the member names: Retreat maps
    /// to EnemyRetreat and StageWinPurify maps to StagePurify.
    /// </summary>
    public static Dictionary<EventCutin, string> CutinPaths = new Dictionary<EventCutin, string>
    {
        {EventCutin.StageStart,                 "StageEvent/StageStart"},
        {EventCutin.StageWin,                   "StageEvent/StageWin"},
        {EventCutin.StageLose,                  "StageEvent/StageLose"},
        {EventCutin.EnemyReinforcement,         "StageEvent/EnemyReinforcement"},
        {EventCutin.AllyReinforcement,          "StageEvent/AllyReinforcement"},
        {EventCutin.Retreat,                    "StageEvent/EnemyRetreat"},
        {EventCutin.StageWinPurify,             "StageEvent/StagePurify"},
        {EventCutin.StageTacticsDisabled,       "StageEvent/TacticsDisabled"},
    };

    /// <summary>
    /// The prefab loads synchronously before the two characters' full art is preloaded. The popup
    /// is pushed only after the preload coroutine completes, so both characters' assets have
    /// already been requested when the cutin appears.
    /// </summary>
    public static IEnumerator ShowPvpOpponentFoundCutin(int playerCharId, int opponentCharId, int playerLeague, int opponentLeague, string playerName, string opponentName, int playerWinStreak, int opponentWinStreak, bool isLivePlayer)
    {

        var prefab = Resources.Load("cutin/PvpOpponentFoundCutin") as GameObject;
        var model = EventCutinPopupDataModel.CreateModel(prefab, new PvpOpponentFoundParam(playerCharId, opponentCharId, playerLeague, opponentLeague, playerName, opponentName, playerWinStreak, opponentWinStreak,isLivePlayer));

        yield return Instance.StartCoroutine(Instance.LoadCharacters(new [] { playerCharId, opponentCharId }));

        yield return Instance.StartCoroutine(ShowPopup(model));
    }

    /// <summary>
    /// The background at bgPath is preloaded through the asset bundle manager as well as the
    /// character art, and only then is the popup shown.
    /// </summary>
    public static IEnumerator ShowChapterCutin(string title, string name, int charId, string bgPath)
    {
        var prefab = Resources.Load("cutin/ChapterCutin") as GameObject;
        var model = EventCutinPopupDataModel.CreateModel(prefab, new ChapterCutinParam(title,name,charId, bgPath));

        yield return Instance.StartCoroutine(Instance.LoadCharacters(new [] { charId }));
        yield return Instance.StartCoroutine(AssetBundleManager.Instance.PreloadAssets(new string[] { bgPath }));

        yield return Instance.StartCoroutine(ShowPopup(model));
    }

    /// <summary>
    /// bossId is passed to LoadCharacters as if it were a character id, so its art path comes from
    /// the same character asset path scheme.
    /// </summary>
    public static IEnumerator ShowBossBattleCutin(int playerCharId, int bossId)
    {
        var prefab = Resources.Load("cutin/BossBattleCutin") as GameObject;
        var model = EventCutinPopupDataModel.CreateModel(prefab, new BossBattleParam(playerCharId, bossId));

        yield return Instance.StartCoroutine(Instance.LoadCharacters(new [] { playerCharId, bossId }));

        yield return Instance.StartCoroutine(ShowPopup(model));
    }

    /// <summary>
    /// The whole drop array goes into one model, so a single popup covers every drop, and no art is
    /// preloaded.
    /// </summary>
    public static IEnumerator ShowRandomDropCutins(GachaResponse.GachaResult[] randomDrops)
    {
        var prefab = Resources.Load("cutin/RandomDropCutin") as GameObject;
        var model = EventCutinPopupDataModel.CreateModel(prefab, randomDrops);
        yield return Instance.StartCoroutine(ShowPopup(model));
    }

    /// <summary>
    /// Converts the enum to its Resources path and delegates to the string overload. charId 0 and
    /// the empty label are passed on unchanged into StageEventParam.
    /// </summary>
    public static IEnumerator ShowStageEventCutin(EventCutin stageEvent, int charId = 0, string label = "", System.Action cb = null)
    {
        string path  = CutinPaths[stageEvent];
        yield return Instance.StartCoroutine(ShowStageEventCutin(path, charId, label, cb));
    }

    public static IEnumerator ShowStageEventCutin(string path, int charId = 0, string label = "", System.Action cb = null)
    {
        // A null or empty path skips the popup entirely, so cb is never handed to any cutin.
        if (!string.IsNullOrEmpty(path))
        {
            var prefab = Resources.Load("cutin/" + path) as GameObject;
            var model  = EventCutinPopupDataModel.CreateModel(prefab, new StageEventParam(charId, label, cb));
            yield return Instance.StartCoroutine(ShowPopup(model));
        }
        // Yielding 0 waits one frame in both branches, so the caller never resumes in the same
        // frame it started this coroutine.
        yield return 0;
    }

    public static IEnumerator ShowResearchCompleteCutin(string researchName, string iconPath, string description)
    {
        var prefab = Resources.Load("cutin/MasteryCompleteCutin") as GameObject;
        var model  = EventCutinPopupDataModel.CreateModel(prefab, new ResearchCompleteParam(researchName, iconPath, description));
        yield return Instance.StartCoroutine(ShowPopup(model));
    }

    /// <summary>
    /// showBoosts and hideBoosts are stored in BattleBoostParam as they are. This method neither
    /// iterates the enumerator nor invokes the action.
    /// </summary>
    public static IEnumerator ShowBattleBoostCutin(string title, float duration, IEnumerator showBoosts, Action hideBoosts)
    {
        var prefab = Resources.Load("cutin/BattleBoostCutin") as GameObject;
        var param = new BattleBoostParam(title, duration, showBoosts, hideBoosts);
        var model = EventCutinPopupDataModel.CreateModel(prefab, param);
        yield return Instance.StartCoroutine(ShowPopup(model));
    }

    public static IEnumerator ShowBattleSkillCutin(int charId, string skillName, Const.Team team, ObjectPool pool)
    {
        var prefab = Resources.Load("cutin/BattleSkillCutin") as GameObject;
        // The ObjectPool reaches the cutin only through BattleSkillParam. The caller keeps
        // ownership of it.
        var model  = EventCutinPopupDataModel.CreateModel(prefab, new BattleSkillParam(charId, skillName, team, pool));
        yield return Instance.StartCoroutine(Instance.LoadCharacters(new [] { charId }));

        yield return Instance.StartCoroutine(ShowPopup(model));
    }

    /// <summary>
    /// The prefab loads asynchronously. The skill name is used as literal text, because
    /// SimpleMessageParam's isLocalizedKey defaults to false.
    /// </summary>
    public static IEnumerator ShowRaidBossBattleSkillCutin(string skillName)
    {
        var asyncLoad = Resources.LoadAsync("cutin/RaidBossBattleSkillCutin");
        yield return asyncLoad;
        var prefab = asyncLoad.asset as GameObject;
        var model  = EventCutinPopupDataModel.CreateModel(prefab, new SimpleMessageParam(skillName));
        yield return Instance.StartCoroutine(ShowPopup(model));
    }

    public static IEnumerator ShowRaidBossAttackedByOthersCutin(BattleEvent.BattleEventRaidBossAttackByOthers hpChange, RaidBossBattleUnit rbBattleUnit)
    {
        GameObject prefab = null;
        var downloadComplete = false;
        // With no failure callback given, a failed load calls the success callback with null, so
        // the wait loop below ends whether or not the asset arrives.
        AssetBundleManager.Instance.InstantiateAsset<GameObject>("Assets/AssetBundles/RaidBoss/Cutin/RaidBossAttackedByOthersCutin_ab.prefab",
            gameObject => { prefab = gameObject;
                            downloadComplete = true; },
            null /*Failure Callback*/);
        
        // The loop has no timeout. It polls once per frame and ends only when the callback sets
        // downloadComplete.
        while (!downloadComplete)
        {
            yield return null;
        }

        // A null prefab here means the load failed. The error is logged and no popup is pushed, so
        // the caller resumes at once.
        if (prefab == null)
        {
            Log.Error("Unable to show RaidBossAttackByOthers Cutin because asset at path {0} wasn't found", "Assets/AssetBundles/RaidBoss/Cutin/RaidBossAttackedByOthersCutin_ab.prefab");
            
            yield break;
        }

        var model  = EventCutinPopupDataModel.CreateModel(prefab, new RaidBossAttackedByOthersParam() { hpChange = hpChange, RbBattleUnit = rbBattleUnit}
                                                            , null, null, true /*Prefab is from an asset bundle*/);
        yield return Instance.StartCoroutine(ShowPopup(model));
    }

    /// <summary>
    /// Uses the same load-and-wait pattern as the attacked-by-others cutin, but the selector list
    /// itself becomes the model data instead of a wrapper parameter object.
    /// </summary>
    public static IEnumerator ShowRaidBossEliteCommandersBonusCutin(List<BattleCommanderSelector> playerSelectors)
    {
        GameObject prefab = null;
        bool downloadComplete = false;
        AssetBundleManager.Instance.InstantiateAsset<GameObject>("Assets/AssetBundles/RaidBoss/Cutin/RaidBossEliteStatBonusCutin_ab.prefab",
            gameObject => { prefab = gameObject;
                            downloadComplete = true; },
            null /*Failure Callback*/);
        
        while (!downloadComplete)
        {
            yield return null;
        }

        if (prefab == null)
        {
            Log.Error("Unable to show RaidBoss elite commanders bonus cutin because asset at path {0} wasn't found", "Assets/AssetBundles/RaidBoss/Cutin/RaidBossEliteStatBonusCutin_ab.prefab");

            yield break;
        }

        var model  = EventCutinPopupDataModel.CreateModel(prefab, playerSelectors
                                                            , null, null, true /*Prefab is from an asset bundle*/);
        yield return Instance.StartCoroutine(ShowPopup(model));
    }

    public static IEnumerator ShowRaidBossStartBattleCostStatBonusCutin(int energyUsed)
    {
        // Reads a master-data float keyed by the energy spent and adds 1 to form a multiplier. For
        // example, energyUsed 3 reads stats_multiplier_3_vigor, and a stored 0.5 gives 1.5.
        var statsMultiplier = ThriftMasterData.KeyValue.GetFloatValue(string.Format("stats_multiplier_{0}_vigor", energyUsed)) + 1.0f;

        // A stored value of 0 or less gives a multiplier of 1.0 or less, and the coroutine ends
        // before any prefab is loaded.
        if (statsMultiplier <= 1.0f)
        {
            // No Stat bonuses to show
            yield break;
        }

        // The localized text is used as a format string, and its first placeholder receives the
        // multiplier. The "##.#" format prints 1.5 as "1.5" and 2.0 as "2", because # digits are
        // optional.
        var locKey = string.Format("stats_multiplier_{0}_vigor_msg", energyUsed);
        var textToShow = BBLocalization.Get(locKey, string.Empty);

        // The text is formatted completely here, before the cutin exists, so it is passed with the
        // key flag set to false.
        yield return Instance.StartCoroutine(ShowSimpleMessageCutin("Assets/AssetBundles/RaidBoss/Cutin/RaidBossBattleCostStatBonusCutin_ab.prefab", true /*Cutin is from AssetBundle*/
                                                                            , string.Format(textToShow, statsMultiplier.ToString("##.#")), false /*Not a LocKey*/));
    }

    public static IEnumerator ShowRaidBossBattleEndCutin(string endReasonType)
    {
        // endReasonType is appended to form the key, so "abc" becomes raidboss_battle_end_abc. The
        // key is passed unresolved with isLocKey true.
        var locKey = string.Format("raidboss_battle_end_{0}", endReasonType);
        yield return Instance.StartCoroutine(ShowSimpleMessageCutin("Assets/AssetBundles/RaidBoss/Cutin/RaidBossBattleEndCutin_ab.prefab", true /*Cutin is from AssetBundle*/
                                                                            , locKey, true /*LocKey*/));
    }

    /// <summary>
    /// Shared loader for message cutins. A Resources prefab loads asynchronously, and this method
    /// does not check it for null before CreateModel. An asset bundle prefab waits for the callback
    /// and stops with a logged error on null. isAssetBundle is forwarded to CreateModel in both
    /// cases.
    /// </summary>
    public static IEnumerator ShowSimpleMessageCutin(string prefabPath, bool isAssetBundle, string msgToSet, bool isLocKey)
    {
        GameObject prefab = null;
        if (!isAssetBundle)
        {
            var asyncOp = Resources.LoadAsync<GameObject>(prefabPath);
            yield return asyncOp;
            prefab = asyncOp.asset as GameObject;  
        }
        else
        {
            var downloadComplete = false;
            AssetBundleManager.Instance.InstantiateAsset<GameObject>(prefabPath,
                gameObject => { prefab = gameObject;
                                downloadComplete = true; }, 
                null /*Failure Callback*/);

            while (!downloadComplete)
            {
                yield return null;
            }

            if (prefab == null)
            {
                Log.Error("Unable to show Cutin because asset at path {0} wasn't found", prefabPath);
                
                yield break;
            }
        }

        var model  = EventCutinPopupDataModel.CreateModel(prefab, new SimpleMessageParam(msgToSet, isLocKey), null, null, isAssetBundle); 
        yield return Instance.StartCoroutine(ShowPopup(model));
    }


    
    public static IEnumerator ShowBattleResultCutin(bool win, bool showResultMsg, bool showNextBattleMsg)
    {
        var prefab = Resources.Load("cutin/BattleResultCutin") as GameObject;
        var model  = EventCutinPopupDataModel.CreateModel(prefab, new BattleResultParam(win, showResultMsg, showNextBattleMsg));
        yield return Instance.StartCoroutine(ShowPopup(model));
    }

    public static IEnumerator ShowPlatoonBattleResultCutin(bool win, List<string> winners, int battleNumber)
    {
        var prefab = Resources.Load("cutin/PlatoonBattleResultCutin") as GameObject;
        // winners and battleNumber are passed to the cutin unchanged. No character art is
        // preloaded.
        var model  = EventCutinPopupDataModel.CreateModel(prefab, new PlatoonBattleResultParam(win, winners, battleNumber));
        yield return Instance.StartCoroutine(ShowPopup(model));
    }

    public static IEnumerator ShowEvolveCuntin(int origCharId, int evolvedCharId)
    {
        var prefab = Resources.Load("cutin/EvolveCutin") as GameObject;
        var model  = EventCutinPopupDataModel.CreateModel(prefab, new EvolveParam(origCharId, evolvedCharId));

        // The art for both the original and the evolved character is requested before the popup is
        // pushed.
        yield return Instance.StartCoroutine(Instance.LoadCharacters(new [] { origCharId, evolvedCharId }));

        yield return Instance.StartCoroutine(ShowPopup(model));
    }

    public static IEnumerator ShowAbsolveCutin(int characterId, int soulId)
    {
        var prefab = Resources.Load("cutin/AbsolveCutin") as GameObject;
        // Nothing is preloaded here, so the character and soul art is not requested before the
        // popup opens.
        var model  = EventCutinPopupDataModel.CreateModel(prefab, new AbsolveParam(characterId, soulId));

        yield return Instance.StartCoroutine(ShowPopup(model));
    }

    public static IEnumerator ShowRewardCutins(RewardParam[] rewards, Action callback = null)
    {
        var prefab = Resources.Load("cutin/RewardCutin") as GameObject;
        // The optional callback is stored in the model next to an empty string. This method never
        // invokes it.
        var model  = EventCutinPopupDataModel.CreateModel(prefab, rewards, string.Empty, callback);
        yield return Instance.StartCoroutine(ShowPopup(model));
    }

    public static IEnumerator ShowRewardCutins(GachaResponse.GachaResult[] gachaResults)
    {
        // Produces one RewardParam per gacha result and reuses the array overload without a
        // callback.
        var rewardParams = MakeRewardParam(gachaResults);
        yield return Instance.StartCoroutine(ShowRewardCutins(rewardParams));
    }

    public static IEnumerator ShowGachaCutin(ExtraResult[] extraResults)
    {
        var getCharaParams = MakeGetCharaParams(extraResults);
        // Only character results make up a GachaCutin. With none, the coroutine ends without
        // loading the prefab. Unlike ShowNewCharacterCutin, no character art is preloaded here.
        if (getCharaParams.Length > 0)
        {
            var prefab = Resources.Load("cutin/GachaCutin") as GameObject;
            var model = EventCutinPopupDataModel.CreateModel(prefab, getCharaParams);
            yield return Instance.StartCoroutine(ShowPopup(model));
        }
    }

    public static IEnumerator ShowNewCharacterCutin(ExtraResult[] extraResults)
    {
        var getCharaParams = MakeGetCharaParams(extraResults);
        yield return Instance.StartCoroutine(ShowNewCharacterCutin(getCharaParams));
    }

    public static IEnumerator ShowNewCharacterCutin(AddCharacterResponse[] addCharacterResults)
    {
        var getCharaParams = MakeGetCharaParams(addCharacterResults);
        yield return Instance.StartCoroutine(ShowNewCharacterCutin(getCharaParams));
        // The ascension tutorial condition is added only after the popup has finished. Because of
        // the break, it is added once, however many results are ascensions.
        foreach (var result in addCharacterResults)
        {
            if (result.Type == "ascension")
            {
                TutorialController.Instance.AddCondition("character_ascended");
                break;
            }
        }
    }

    public static IEnumerator ShowMaxLevelBoostCutin(MaxLevelBoostParam maxLvlBoostParam)
    {
        var prefab = Resources.Load("cutin/MaxLvlBoostCutin") as GameObject;
        var model = EventCutinPopupDataModel.CreateModel(prefab, maxLvlBoostParam);
        yield return Instance.StartCoroutine(ShowPopup(model));
    }

    private static IEnumerator ShowNewCharacterCutin(GetCharaParam[] getCharaParams)
    {
        // An empty array shows nothing and returns immediately.
        if (getCharaParams.Length > 0)
        {
            var prefab = Resources.Load("cutin/NewCharacterCutin") as GameObject;
            var model = EventCutinPopupDataModel.CreateModel(prefab, getCharaParams);

            // Ids are collected as they are, duplicates included. LoadCharacters stores the paths
            // in a HashSet, so a repeated path is requested only once.
            var ids = new List<int>();
            foreach (var getParam in getCharaParams)
            {
                ids.Add(getParam.Character.Id);
            }

            yield return Instance.StartCoroutine(Instance.LoadCharacters(ids));
            yield return Instance.StartCoroutine(ShowPopup(model));
        }
    }

    public static IEnumerator ShowSoulSacrificeCutin(SoulSacrificeParam soulSacrificeParam)
    {
        var prefab = Resources.Load("cutin/SacrificeSoulCutin") as GameObject;
        var model = EventCutinPopupDataModel.CreateModel(prefab, soulSacrificeParam);
        yield return Instance.StartCoroutine(ShowPopup(model));
    }

    public static IEnumerator ShowSoulSacrificeCompleteCutin(IGamerCharacterStats character)
    {
        var prefab = Resources.Load("cutin/SacrificeCompleteCutin") as GameObject;
        var model = EventCutinPopupDataModel.CreateModel(prefab, character);
        yield return Instance.StartCoroutine(ShowPopup(model));
    }
    
    /// <summary>
    /// Maps each id to its Full character asset path and collects the paths in a HashSet. This is
    /// an instance method because it starts PreloadAssets with the singleton's own StartCoroutine.
    /// </summary>
    private IEnumerator LoadCharacters(IEnumerable<int> allChars)
    {
        var paths = new HashSet<string>();
        foreach (var character in allChars)
            paths.Add(AssetPath.GetCharacterAssetPath(Const.CharacterAssetType.Full, character));

        yield return StartCoroutine(AssetBundleManager.Instance.PreloadAssets(paths));
    }

    /// <summary>
    /// Completion is signalled only through model.IsFinished. The loop checks it once per frame, so
    /// the caller waits for as long as the popup stays unfinished.
    /// </summary>
    private static IEnumerator ShowPopup(EventCutinPopupDataModel model)
    {
        var popup = new Popup(model, model.scene);
        MVPStack.Instance.Push(popup);

        while (!model.IsFinished)
            yield return 0;
    }


    /// <summary>
    /// Skips every result whose Type is not Character. The featured flag and text come from the
    /// result itself, not from its character contents.
    /// </summary>
    private static GetCharaParam[] MakeGetCharaParams(ExtraResult[] extraResults)
    {
        var gotChara = new List<GetCharaParam>();
        
        foreach(var extraResult in extraResults)
        {
            if (extraResult.Type == Const.ProductType.Character)
            {
                var chara = extraResult.GetContents<ExtraResult.CharacterContents>();
                gotChara.Add(new GetCharaParam(chara.CharId, chara.Type, chara.Value, extraResult.isFeatured, extraResult.featuredText));
            }
        }

        return gotChara.ToArray();
    }

    /// <summary>
    /// Turns every add-character response into a parameter, with the featured flag false and the
    /// featured text empty.
    /// </summary>
    private static GetCharaParam[] MakeGetCharaParams(AddCharacterResponse[] addCharacterResults)
    {
        var gotChara = new List<GetCharaParam>();
        foreach (var mrAdd in addCharacterResults)
        {
            gotChara.Add(new GetCharaParam(mrAdd.CharacterId, mrAdd.Type, mrAdd.Value, false, string.Empty));
        }
        return gotChara.ToArray();
    }

    private static RewardParam[] MakeRewardParam(GachaResponse.GachaResult[] gachaResults)
    {
        var rwdParams = new List<RewardParam>();
        foreach (var gachaResult in gachaResults)
        {
            // Every entry gets the same localized title, ui_treasure_found, and
            // RewardType.Product. The integer product type is cast directly to Const.ProductType.
            rwdParams.Add(new RewardParam(BBLocalization.Get("ui_treasure_found", null), gachaResult.Quantity, Const.RewardType.Product, (Const.ProductType)gachaResult.ProductType, gachaResult.ProductId));
        }

        return rwdParams.ToArray();
    }
}
