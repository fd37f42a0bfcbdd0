/// <summary>
/// The four battle stats of a commander or a piece of equipment.
/// </summary>
public class BaseStats
{
	public BaseStats()
	{
	}

	public BaseStats(int hp, int attack, int defense, int wisdom)
	{
		Hp = hp;
		Attack = attack;
		Defense = defense;
		Wisdom = wisdom;
	}

	public int Hp { get; set; }

	public int Attack { get; set; }

	public int Defense { get; set; }

	public int Wisdom { get; set; }

	/// <summary>One figure for comparing commanders: the sum of the four stats.</summary>
	public int Power
	{
		get { return Hp + Attack + Defense + Wisdom; }
	}

	public static BaseStats operator +(BaseStats a, BaseStats b)
	{
		return new BaseStats(a.Hp + b.Hp, a.Attack + b.Attack, a.Defense + b.Defense, a.Wisdom + b.Wisdom);
	}

	public static BaseStats operator -(BaseStats a, BaseStats b)
	{
		return new BaseStats(a.Hp - b.Hp, a.Attack - b.Attack, a.Defense - b.Defense, a.Wisdom - b.Wisdom);
	}
	public static void SetRaceIcon(UISprite icon, Const.Race race)
	{
		icon.spriteName = AssetPath.GetRaceIconPath(race);
	}

	public static void SetAffinityIcon(UISprite icon, Const.Affinity affinity)
	{
		AffinityIcon.SetAffinityIcon(icon, affinity);
	}

	/// <summary>The stat's icon, e.g. "icn_atk" for Attack.</summary>
	public static void SetStatIcon(UISprite icon, Const.Stats stat)
	{
		string[] names = { "icn_hp", "icn_atk", "icn_def", "icn_wis" };
		icon.spriteName = names[(int)stat];
	}
}
