public static partial class Const
{
	/// <summary>
	/// Currency ids of the in-app currencies (a CurrencyCost's CurrencyId with the Premium payment).
	/// </summary>
	public enum Currency
	{
		PremiumSigils = 1
	}
}
