/*
 * Records one completed entry for a player as an id, the player Identity, a string key and a ulong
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
    public sealed partial class GestaDone
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "key")]
        public string Key;
        [DataMember(Name = "tick")]
        public ulong Tick;
    }
}
