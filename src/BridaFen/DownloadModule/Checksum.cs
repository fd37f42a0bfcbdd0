/*
 * Identifies one version of a downloadable file by a Unity Hash128, a version number and a CRC,
 * any of which may be left at zero. Equality, hashing and the binary form cover all three fields.
 * Implicit conversions let a bare Hash128 or uint stand in for a Checksum.
 */
using System;
using UnityEngine;

namespace BridaFen.DownloadModule
{
    public struct Checksum : IEquatable<Checksum>
    {

        public readonly Hash128 hash;

        public readonly int version;
        
        public readonly uint crc;
        
        public Checksum(Hash128 hash)
        {
            this.hash = hash;
            this.version = 0;
            this.crc = 0;
        }

        /// <summary>
        /// The crc is also used as the version, so Checksum(5u) holds version 5 and crc 5 and is
        /// not equal to new Checksum(0, 5).
        /// </summary>
        public Checksum(uint crc) : this((int)crc, crc)
        {
        }

        public Checksum(int version, uint crc) : this(new Hash128(), version, crc)
        {
        }

        public Checksum(Hash128 hash, int version, uint crc)
        {
            this.hash = hash;
            this.version = version;
            this.crc = crc;
        }

        public void Serialize(System.IO.BinaryWriter writer)
        {
            // A default hash is written as an empty string, which Deserialize turns back into a
            // default hash instead of parsing it.
            writer.Write(!hash.Equals(new Hash128()) ? hash.ToString() : string.Empty);
            writer.Write(version);
            writer.Write(crc);
        }

        public static Checksum Deserialize(System.IO.BinaryReader reader)
        {
            string hash = reader.ReadString();
            int version = reader.ReadInt32();
            uint crc = reader.ReadUInt32();
            return new Checksum(!string.IsNullOrEmpty(hash) ? Hash128.Parse(hash) : new Hash128(), version, crc);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            Checksum checksum = (Checksum)obj;
            return hash.Equals(checksum.hash) && version == checksum.version && crc == checksum.crc;
        }

        public bool Equals(Checksum checksum)
        {
            return hash.Equals(checksum.hash) && version == checksum.version && crc == checksum.crc;
        }

        public override int GetHashCode()
        {
            return hash.GetHashCode() ^ version.GetHashCode() ^ crc.GetHashCode();
        }

        public override string ToString()
        {
            // Shows the crc in hexadecimal when it is nonzero, for example crc 255 gives "FF";
            // otherwise it shows the hash string.
            return crc != 0 ? crc.ToString("X") : hash.ToString();
        }

        public static implicit operator Checksum(Hash128 hash)
        {
            return new Checksum(hash);
        }

        public static implicit operator Hash128(Checksum checksum)
        {
            return checksum.hash;
        }

        /// <summary>
        /// Goes through the crc constructor, so (Checksum)0U has all three fields zero.
        /// </summary>
        public static implicit operator Checksum(uint crc)
        {
            return new Checksum(crc);
        }

        public static implicit operator uint(Checksum checksum)
        {
            return checksum.crc;
        }

        public static bool operator ==(Checksum a, Checksum b)
        {
            return a.hash.Equals(b.hash) && a.version == b.version && a.crc == b.crc;
        }

        public static bool operator !=(Checksum a, Checksum b)
        {
            return !(a == b);
        }
    }
}
