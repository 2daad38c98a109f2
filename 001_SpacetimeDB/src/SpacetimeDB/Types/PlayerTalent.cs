/*
 * Records one talent per row as a SpacetimeDB row type: a player Identity, a byte tier and a
 * string key, with its own ulong Id.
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
    public sealed partial class PlayerTalent
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "tier")]
        public byte Tier;
        [DataMember(Name = "key")]
        public string Key;
    }
}
