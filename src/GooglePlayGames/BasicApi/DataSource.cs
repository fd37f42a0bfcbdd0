namespace GooglePlayGames.BasicApi
{
	/// <summary>
	/// Used to indicate whether to use the network when fetching data, or to draw exclusively from cache.
	/// </summary>
	public enum DataSource
	{
		/// <summary>
		/// Ready cache first, then network. The most common and recommended usage.
		/// </summary>
		ReadCacheOrNetwork = 0,

		/// <summary>
		/// Instructs to fetch from network only
		/// </summary>
		ReadNetworkOnly = 1,
	}
}
