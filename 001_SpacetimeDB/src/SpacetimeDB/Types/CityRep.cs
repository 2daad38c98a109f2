/*
 * Tracks one player's point total for a byte city code.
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
    public sealed partial class CityRep
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "city")]
        public byte City;
        /// <summary>
        /// Points is a signed int, so a total can go below zero; for example, 5 minus 8 gives -3.
        /// </summary>
        [DataMember(Name = "points")]
        public int Points;
    }
}
