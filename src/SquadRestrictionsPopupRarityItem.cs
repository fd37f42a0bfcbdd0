/// <summary>
/// Shows a rarity restriction row. After the base state is set, a row that is not INVISIBLE fills
/// its star components from the rarity values, one component per value.
/// </summary>
public class SquadRestrictionsPopupRarityItem : SquadRestrictionsPopupBaseItem
{
    [UnityEngine.SerializeField]
    private RarityComponent[] rarityStars;

    /// <summary>
    /// レアリティ制限の状態をセットする
    /// </summary>
    public void SetActive(SquadRestrictionsChecker checker, SquadRestrictionsChecker.DescState state, int[] rarities)
    {
        this.SetActive(checker, state);

        //制限条件を満たしていない場合はレアリティ情報を表示する
        if (state != SquadRestrictionsChecker.DescState.INVISIBLE)
        {
            for (var i = 0; i < rarityStars.Length; ++i)
            {
                // Star slots past the number of rarities are hidden; an INVISIBLE row leaves every
                // slot as it was.
                rarityStars[i].gameObject.SetActive(i < rarities.Length);
                if (i < rarities.Length)
                {
                    this.rarityStars[i].Init(rarities[i], 0);
                }
            }
        }
    }
}
