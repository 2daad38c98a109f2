/*
 * Stores a player Identity with an NPC id string and the player's original name string, both
 * written in every row.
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
    public sealed partial class GmDisguise
    {
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "npc_id")]
        public string NpcId;
        [DataMember(Name = "original_name")]
        public string OriginalName;
    }
}
