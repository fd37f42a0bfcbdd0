/// <summary>
/// Bundles a Gacha with its GachaDetail, its GachaOfferDetail and the SkipConfirmation flag as
/// public, mutable fields; the constructor stores each argument as given, nulls included.
/// </summary>
public class GachaSceneModel
{
	#region Included fields

	public Gacha Gacha;
	public ThriftMasterData.GachaDetail GachaDetail;
	public ThriftMasterData.GachaOfferDetail OfferDetail;
	public bool SkipConfirmation;

	#endregion

	#region Constructors

	public GachaSceneModel(Gacha gacha, ThriftMasterData.GachaDetail gachaDetail, ThriftMasterData.GachaOfferDetail offerDetail, bool skipConfirmation)
	{
		this.Gacha = gacha;
		this.GachaDetail = gachaDetail;
		this.OfferDetail = offerDetail;
		this.SkipConfirmation = skipConfirmation;
	}

	#endregion
}
