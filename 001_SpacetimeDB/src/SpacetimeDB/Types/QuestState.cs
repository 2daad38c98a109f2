/*
 * Tracks one player's state on one quest as a SpacetimeDB row type. It holds the quest Key as a
 * string, uint progress, an active flag, a uint completed count and a ulong ready tick.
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
    public sealed partial class QuestState
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "key")]
        public string Key;
        [DataMember(Name = "progress")]
        public uint Progress;
        [DataMember(Name = "active")]
        public bool Active;
        /// <summary>
        /// Completed is a uint rather than a bool, so it can count more than one completion.
        /// </summary>
        [DataMember(Name = "completed")]
        public uint Completed;
        [DataMember(Name = "ready_at_tick")]
        public ulong ReadyAtTick;
    }
}
