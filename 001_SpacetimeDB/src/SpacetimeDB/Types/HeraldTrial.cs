/*
 * Holds one trial row for a player, referencing an enemy by its ulong id, with a byte herald code,
 * a ulong start and a tainted flag.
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
    public sealed partial class HeraldTrial
    {
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        /// <summary>
        /// EnemyId is a ulong, the same type as Enemy.Id, so it can hold any enemy id without
        /// conversion.
        /// </summary>
        [DataMember(Name = "enemy_id")]
        public ulong EnemyId;
        [DataMember(Name = "herald")]
        public byte Herald;
        [DataMember(Name = "start")]
        public ulong Start;
        [DataMember(Name = "tainted")]
        public bool Tainted;
    }
}
