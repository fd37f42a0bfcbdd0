/*
 * Describes one asset bundle in a manifest: its name, size, CRC and distinct dependency names,
 * checked on construction and written to or read from a binary stream in a fixed order.
 * Deserialize reads exactly what Serialize writes and rebuilds through the constructor, so loaded
 * data passes the same checks. Equality, hashing and the == operator use only the name, so two
 * entries with different sizes or CRCs still count as equal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BridaFen.ABLib.Internal
{
    public class AssetBundleManifestEntry : IEquatable<AssetBundleManifestEntry>
    {
        public readonly string name;
        public readonly uint size, crc;

        /// <summary>
        /// Dependency names with duplicates removed; never null, and empty when none were given.
        /// </summary>
        readonly string[]
            _dependencyNames;

        public AssetBundleManifestEntry(string name, uint size, uint crc, IEnumerable<string> dependencyNames = null)
        {
            // An empty name is rejected too, with the same exception as null.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            // Zero size and zero CRC are both rejected, so a stream holding either fails to
            // deserialize.
            if (size < 1)
            {
                throw new ArgumentOutOfRangeException("size");
            }

            if (crc < 1)
            {
                throw new ArgumentOutOfRangeException("crc");
            }

            this.name = name;
            this.size = size;
            this.crc = crc;

            _dependencyNames = (dependencyNames ?? new string[0]).Distinct().ToArray();
        }

        public IEnumerable<string> DependencyNames
        {
            get { return _dependencyNames; }
        }

        public void Serialize(BinaryWriter writer)
        {
            writer.Write(name);
            writer.Write(size);
            writer.Write(crc);

            // The count is written as an Int32 before the names so Deserialize knows how many
            // strings follow.
            writer.Write(_dependencyNames.Length);
            for (int i = 0; i < _dependencyNames.Length; i++)
            {
                writer.Write(_dependencyNames[i]);
            }
        }

        public static AssetBundleManifestEntry Deserialize(BinaryReader reader)
        {
            string name = reader.ReadString();
            uint size = reader.ReadUInt32();
            uint crc = reader.ReadUInt32();

            string[] dependencyNames = new string[reader.ReadInt32()];
            for (int i = 0; i < dependencyNames.Length; i++)
            {
                dependencyNames[i] = reader.ReadString();
            }

            return new AssetBundleManifestEntry(name, size, crc, dependencyNames);
        }

        /// <summary>
        /// Name, decimal size and hex CRC joined by colons, e.g. name "ui", size 2048, crc 255
        /// gives "ui:2048:FF".
        /// </summary>
        public override string ToString()
        {
            return string.Join(":", new[]
            {
                this.name,
                this.size.ToString(),
                this.crc.ToString("X")
            });
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            AssetBundleManifestEntry entry = obj as AssetBundleManifestEntry;
            if ((object) entry == null)
            {
                return false;
            }

            return this.name == entry.name;
        }

        public bool Equals(AssetBundleManifestEntry entry)
        {
            if ((object) entry == null)
            {
                return false;
            }

            return this.name == entry.name;
        }

        public override int GetHashCode()
        {
            return name.GetHashCode();
        }

        /// <summary>
        /// The reference check first makes two nulls equal; one null and one entry are unequal.
        /// </summary>
        public static bool operator ==(AssetBundleManifestEntry a, AssetBundleManifestEntry b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            if ((object) a == null || (object) b == null)
            {
                return false;
            }

            return a.name == b.name;
        }

        public static bool operator !=(AssetBundleManifestEntry a, AssetBundleManifestEntry b)
        {
            return !(a == b);
        }
    }
}
