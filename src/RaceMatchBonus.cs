/// <summary>
/// 属性バトルボーナス情報
/// </summary>
public class RaceMatchBonus
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="race">陣営</param>
    /// <param name="bouns">ボーナス率</param>
    public RaceMatchBonus(int race, double bouns)
    {
        // Parameter is spelled bouns and stored as Bonus.
        Race = race;
        Bonus = bouns;
    }
    
    public int Race
    {
        get; private set;
    }

    /// <summary>
    /// Rate kept as a double, applied to the matching race.
    /// </summary>
    public double Bonus
    {
        get; private set;
    }
}
