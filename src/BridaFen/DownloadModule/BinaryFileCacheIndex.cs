/*
 * Maps file names to checksums and reads or writes that mapping in a binary layout: a schema
 * version, an entry count, then each name followed by its Checksum. Lookups ignore case in names
 * but require the checksum to match in every field. The nested Factory opens a file or stream,
 * optionally unwraps gzip, and hands a BinaryReader to Deserialize.
 */
using BridaFen.Collections;
using ICSharpCode.SharpZipLib.GZip;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Linq;

namespace BridaFen.DownloadModule
{

    public class BinaryFileCacheIndex : IFileCacheIndex
    {

        public const uint SCHEMA_VERSION = 1;

        /// <summary>
        /// Ordinal case-insensitive keys, so "Ui" and "ui" name the same entry.
        /// </summary>
        private readonly Dictionary<string, Checksum> _mapping = new Dictionary<string, Checksum>(StringComparer.OrdinalIgnoreCase);

        public BinaryFileCacheIndex()
        {
        }

        public void Serialize(BinaryWriter writer)
        {
            writer.Write(SCHEMA_VERSION);
            writer.Write(_mapping.Count);
            foreach (KeyValuePair<string, Checksum> pair in _mapping)
            {
                writer.Write(pair.Key);
                pair.Value.Serialize(writer);
            }
        }

        public static BinaryFileCacheIndex Deserialize(BinaryReader reader)
        {
            // schema version
            uint version = reader.ReadUInt32();

            // Data written with any other schema version is rejected rather than read with the
            // wrong layout.
            if (version != SCHEMA_VERSION)
            {
                throw new Exception("Unsupported version of FileCacheIndex!");
            }

            BinaryFileCacheIndex fileCacheIndex = new BinaryFileCacheIndex();

            int size = reader.ReadInt32();
            for (int i = 0; i < size; ++i)
            {
                // Add throws on a name already present, including one that differs only in case,
                // so a stream containing such duplicates fails to load.
                fileCacheIndex.Add(reader.ReadString(), Checksum.Deserialize(reader));
            }

            return fileCacheIndex;
        }

        public void Add(string filename, Checksum checksum)
        {
            _mapping.Add(filename, checksum);
        }

        public void Clear()
        {
            _mapping.Clear();
        }

        public bool Contains(string fileName, Checksum checksum)
        {
            Checksum l_checksum;
            // A name that is present but stored with a different hash, version or crc counts as
            // not contained.
            return _mapping.TryGetValue(fileName, out l_checksum)
                && checksum == l_checksum;
        }

        public static class Factory
        {

            public static BinaryFileCacheIndex Create(string filePath, bool compressed = false)
            {
                // Opens an existing file only; a missing file throws before any reading starts.
                using (FileStream stream = new FileStream(filePath, FileMode.Open))
                {
                    return Create(stream, compressed);
                }
            }

            public static BinaryFileCacheIndex Create(Stream stream, bool compressed = false)
            {
                if (compressed)
                {
                    using (GZipInputStream gzip = new GZipInputStream(stream))
                    {
                        using (System.IO.BinaryReader reader = new System.IO.BinaryReader(gzip))
                        {
                            return Deserialize(reader);
                        }
                    }
                }
                else
                {
                    // Disposing the BinaryReader also closes the passed stream, so callers cannot
                    // reuse that stream after Create returns.
                    using (System.IO.BinaryReader reader = new System.IO.BinaryReader(stream))
                    {
                        return Deserialize(reader);
                    }
                }
            }
        }

    }
}
