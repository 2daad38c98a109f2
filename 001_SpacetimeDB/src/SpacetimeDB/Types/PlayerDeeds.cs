/*
 * Counts a player's deeds as a SpacetimeDB row type. It has eight uint tallies from Kills to
 * Fusions and a vocation string. It also has an epiphany string with a ulong expiry tick and a
 * uint count.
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
    public sealed partial class PlayerDeeds
    {
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        /// <summary>
        /// Each tally is a uint, so it holds values from 0 up to 4,294,967,295.
        /// </summary>
        [DataMember(Name = "kills")]
        public uint Kills;
        [DataMember(Name = "beasts")]
        public uint Beasts;
        [DataMember(Name = "spells")]
        public uint Spells;
        [DataMember(Name = "talks")]
        public uint Talks;
        [DataMember(Name = "crafts")]
        public uint Crafts;
        [DataMember(Name = "mined")]
        public uint Mined;
        [DataMember(Name = "rests")]
        public uint Rests;
        [DataMember(Name = "fusions")]
        public uint Fusions;
        /// <summary>
        /// Vocation and Epiphany are free strings, not ids.
        /// </summary>
        [DataMember(Name = "vocation")]
        public string Vocation;
        [DataMember(Name = "epiphany")]
        public string Epiphany;
        [DataMember(Name = "epiphany_until")]
        public ulong EpiphanyUntil;
        [DataMember(Name = "epiphany_count")]
        public uint EpiphanyCount;
    }
}
