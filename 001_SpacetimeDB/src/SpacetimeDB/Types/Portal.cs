/*
 * Describes one portal as a SpacetimeDB row type with a uint id, unlike the ulong ids elsewhere.
 * It has site and rank bytes, a level, a world x/z position and a separate arena x/z position. It
 * also holds open and close ticks, a byte state, current and total wave bytes, empty-since and
 * done-at ticks, and name and cleared-by strings.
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
    public sealed partial class Portal
    {
        [DataMember(Name = "id")]
        public uint Id;
        [DataMember(Name = "site")]
        public byte Site;
        [DataMember(Name = "rank")]
        public byte Rank;
        [DataMember(Name = "level")]
        public uint Level;
        [DataMember(Name = "x")]
        public float X;
        [DataMember(Name = "z")]
        public float Z;
        [DataMember(Name = "arena_x")]
        public float ArenaX;
        [DataMember(Name = "arena_z")]
        public float ArenaZ;
        [DataMember(Name = "opens")]
        public ulong Opens;
        [DataMember(Name = "closes")]
        public ulong Closes;
        [DataMember(Name = "state")]
        public byte State;
        /// <summary>
        /// Wave and Waves are both bytes, and this type does not keep Wave at or below Waves.
        /// </summary>
        [DataMember(Name = "wave")]
        public byte Wave;
        [DataMember(Name = "waves")]
        public byte Waves;
        [DataMember(Name = "empty_since")]
        public ulong EmptySince;
        [DataMember(Name = "done_at")]
        public ulong DoneAt;
        [DataMember(Name = "name")]
        public string Name;
        /// <summary>
        /// ClearedBy is a string, not an Identity.
        /// </summary>
        [DataMember(Name = "cleared_by")]
        public string ClearedBy;
    }
}
