/*
 * Holds the full live state of one enemy: position and facing, movement speed, home and patrol
 * points, health, a byte state code, an optional target and three tick deadlines. All of it is
 * serialized as one row.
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
    public sealed partial class Enemy
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "name")]
        public string Name;
        [DataMember(Name = "x")]
        public float X;
        [DataMember(Name = "z")]
        public float Z;
        [DataMember(Name = "yaw")]
        public float Yaw;
        [DataMember(Name = "speed")]
        public float Speed;
        /// <summary>
        /// HomeX/HomeZ and PatrolX/PatrolZ are separate coordinate pairs, each with X and Z only
        /// and no height.
        /// </summary>
        [DataMember(Name = "home_x")]
        public float HomeX;
        [DataMember(Name = "home_z")]
        public float HomeZ;
        [DataMember(Name = "patrol_x")]
        public float PatrolX;
        [DataMember(Name = "patrol_z")]
        public float PatrolZ;
        /// <summary>
        /// Hp and MaxHp are signed ints, and Dead is stored separately. Hp can therefore be zero or
        /// negative without Dead being set.
        /// </summary>
        [DataMember(Name = "hp")]
        public int Hp;
        [DataMember(Name = "max_hp")]
        public int MaxHp;
        [DataMember(Name = "dead")]
        public bool Dead;
        [DataMember(Name = "state")]
        public byte State;
        /// <summary>
        /// HasTarget and Target are both always encoded, so Target carries a value even when
        /// HasTarget is false.
        /// </summary>
        [DataMember(Name = "has_target")]
        public bool HasTarget;
        [DataMember(Name = "target")]
        public SpacetimeDB.Identity Target;
        /// <summary>
        /// WaitUntilTick, NextAttackTick and RespawnAtTick are ulongs and can be compared directly
        /// with each other.
        /// </summary>
        [DataMember(Name = "wait_until_tick")]
        public ulong WaitUntilTick;
        [DataMember(Name = "next_attack_tick")]
        public ulong NextAttackTick;
        [DataMember(Name = "respawn_at_tick")]
        public ulong RespawnAtTick;
    }
}
