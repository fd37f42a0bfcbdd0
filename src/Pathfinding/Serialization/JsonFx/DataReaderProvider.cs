/*
 * Indexes data readers by content type, ignoring case. Find reduces a Content-Type header to its
 * media type with DataWriterProvider.ParseMediaType and returns the matching reader, or null.
 */
namespace Pathfinding.Serialization.JsonFx {
	using System;
	using System.Collections.Generic;
	
	public class DataReaderProvider : IDataReaderProvider {
		private readonly IDictionary<string, IDataReader> ReadersByMime = new Dictionary<string, IDataReader>(StringComparer.OrdinalIgnoreCase);

		public DataReaderProvider(IEnumerable<IDataReader> readers) {
			if (readers != null) {
				foreach (IDataReader dataReader in readers) {
					if (!String.IsNullOrEmpty(dataReader.ContentType)) {
						// Readers without a content type are skipped, and a later reader replaces
						// an earlier one with the same type.
						this.ReadersByMime[dataReader.ContentType] = dataReader;
					}
				}
			}
		}

		public IDataReader Find(string contentTypeHeader) {
			string mime = DataWriterProvider.ParseMediaType(contentTypeHeader);

			if (this.ReadersByMime.ContainsKey(mime)) {
				return this.ReadersByMime[mime];
			}
			return null;
		}
	}
}
