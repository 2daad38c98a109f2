/*
 * Records one duel between two players, A and B, with their display names, an accepted flag and a
 * tick.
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
    public sealed partial class Duel
    {
        [DataMember(Name = "id")]
        public ulong Id;
        /// <summary>
        /// Each side's Identity is stored next to its name string (A with AName, B with BName), so
        /// the row carries its own copy of both names.
        /// </summary>
        [DataMember(Name = "a")]
        public SpacetimeDB.Identity A;
        [DataMember(Name = "b")]
        public SpacetimeDB.Identity B;
        [DataMember(Name = "a_name")]
        public string AName;
        [DataMember(Name = "b_name")]
        public string BName;
        [DataMember(Name = "accepted")]
        public bool Accepted;
        [DataMember(Name = "tick")]
        public ulong Tick;
    }
}
