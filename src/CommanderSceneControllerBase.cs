/*
 * Base scene controller that fills shared character-detail widgets from a CharacterDetailModel.
 * Subclasses call the protected Initialize, which keeps the stats in a field and writes name,
 * secondary title, rarity, stats and character id to the UI.
 */
using UnityEngine;

public class CommanderSceneControllerBase : BBSceneController<CharacterDetailModel>
{
    public UILabel title;
    public UILabel subtitle;
    public CharacterRarityContainer rarityContainer;
    public StatsInitializer stats;
    public CharacterProxy characterProxy;

    public Core.UIBackgroundLayer backgroundProxy; // グラデーションさせたい時はグラデーション用の背景画像をセットしてください。

    protected CharacterStats character;

    /// <summary>
    /// Every serialized reference and model.CharacterStats must be set, since each is dereferenced
    /// without a null check.
    /// </summary>
    protected void Initialize(CharacterDetailModel model)
    {
        character = model.CharacterStats;

        title.text = model.CharacterStats.Character.Name;
        subtitle.text = model.CharacterStats.Character.SecondaryTitle;
        // The second argument is true only when EvolvesInto is positive; for example, 0 gives
        // false.
        rarityContainer.SetRarity(model.CharacterStats.Rarity, model.CharacterStats.EvolvesInto > 0);
        stats.Initialize(model.CharacterStats);
        characterProxy.CharacterId = model.CharacterStats.Character.Id;
    }
}
