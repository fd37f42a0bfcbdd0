/*
 * A named file cache that checks whether a URL version is cached and gives a file's cached URL,
 * plus an index checked by file name and checksum.
 */
namespace BridaFen.DownloadModule
{
	public interface IFileCache
	{
		#region Properties
		string Name { get; }
		bool IsSupportingLoadFromCacheOrDownload { get; }
		#endregion

		#region Methodss
		bool IsVersionCached(string url, Checksum checksum);
		string GetCachedURL(string fileName, Checksum checksum);
		#endregion
	};
	
	public interface IFileCacheIndex
	{
		#region Methods
		bool Contains(string fileName, Checksum checksum);
		#endregion
	}
}
