/*
 * Holds one chat line between a player Identity and an NPC named by string, as a SpacetimeDB row
 * type. FromNpc gives the direction, Pending is a separate flag and Tick is a ulong time value.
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
    public sealed partial class NpcMessage
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "npc")]
        public string Npc;
        [DataMember(Name = "from_npc")]
        public bool FromNpc;
        [DataMember(Name = "text")]
        public string Text;
        [DataMember(Name = "pending")]
        public bool Pending;
        [DataMember(Name = "tick")]
        public ulong Tick;
    }
}
