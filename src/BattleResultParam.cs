/// <summary>
/// Carries a battle's win flag and two display switches, for the result message and the next-battle
/// message, assigned straight from the constructor.
/// </summary>
public class BattleResultParam
{
	public bool isWin;
	// バトル終了演出でリザルト表示をさせるか。
	// リザルトを潰すイベントの後キャッシュにはじかれての結果表示の場合に利用する。
	public bool showResultMsg;
	// 次のバトルメッセージを表示するかどうか。
	public bool showNextBattleMsg;

	public BattleResultParam(bool win, bool showResultMsg, bool showNextBattleMsg)
	{
		this.isWin = win;
		this.showResultMsg = showResultMsg;
		this.showNextBattleMsg = showNextBattleMsg;
	}
}
