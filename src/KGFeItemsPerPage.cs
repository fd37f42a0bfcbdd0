/// <summary>
/// Defines how many items are displayed per page.
/// </summary>
public enum KGFeItemsPerPage
{
	/// <summary>
	/// Each value equals its page size, so a cast to int gives the item count.
	/// </summary>
	e10 = 10,
	e25 = 25,
	e50 = 50,
	e100 = 100,
	e250 = 250,
	e500 = 500
}
