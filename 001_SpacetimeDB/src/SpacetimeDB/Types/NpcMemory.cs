/*
 * Stores a summary string linking a player Identity to an NPC named by string, with a ulong Id, as
 * a SpacetimeDB row type.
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
    public sealed partial class NpcMemory
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "npc")]
        public string Npc;
        [DataMember(Name = "summary")]
        public string Summary;
    }
}
