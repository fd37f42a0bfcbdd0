/// <summary>
/// The gacha list's model: a /gacha response already fetched, or none (the list fetches it).
/// </summary>
public class GachaListModel
{
	public GachaResponse GachaResponse;

	public GachaListModel()
	{
	}

	public GachaListModel(GachaResponse gachaResponse)
	{
		this.GachaResponse = gachaResponse;
	}
}
