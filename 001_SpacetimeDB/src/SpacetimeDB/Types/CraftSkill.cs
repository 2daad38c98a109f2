/*
 * Tracks one player's progress in a skill identified by a byte code: unsigned points, a byte rank
 * and the last tick.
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
    public sealed partial class CraftSkill
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "skill")]
        public byte Skill;
        /// <summary>
        /// Points is a uint while Rank is a byte, so Rank tops out at 255 even though Points can
        /// grow far beyond that.
        /// </summary>
        [DataMember(Name = "points")]
        public uint Points;
        [DataMember(Name = "rank")]
        public byte Rank;
        [DataMember(Name = "last_tick")]
        public ulong LastTick;
    }
}
