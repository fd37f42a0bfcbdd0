/// <summary>
/// Carries a gacha together with a gacha response; it has no behaviour.
/// </summary>
public class GachaResultModel
{
	public Gacha Gacha { get; set; }
	public GachaResponse GachaResponse { get; set; }
}
