/*
 * Holds a platoon battle's win flag, its list of winner id strings and its battle number, assigned
 * from the constructor.
 */
using System.Collections.Generic;

public class PlatoonBattleResultParam
{
	public bool isWin;
	public List<string> winners;
	public int battleNumber;

	public PlatoonBattleResultParam(bool win, List<string> winners, int battleNumber)
	{
		this.isWin = win;
		this.winners = winners;
		this.battleNumber = battleNumber;
	}
}
