/*
 * Holds points and a byte rank per player and byte family, with its own id.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using SpacetimeDB.BSATN;
using SpacetimeDB.ClientApi;

namespace SpacetimeDB.Types
{
    [SpacetimeDB.Type]
    [DataContract]
    public sealed partial class WeaponMastery
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        /// <summary>
        /// Bytes from JSON range from 0 to 255, so 256 makes GetByte throw.
        /// </summary>
        [DataMember(Name = "family")]
        public byte Family;
        [DataMember(Name = "points")]
        public uint Points;
        [DataMember(Name = "rank")]
        public byte Rank;
    }
}
