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
}
