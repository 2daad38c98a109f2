/*
 * Holds a player's live state as a SpacetimeDB row type. It has identity, name, online flag, a 3D
 * position with yaw and speed, and signed hit points against a maximum. It also has a dead flag
 * and two ulong ticks for attack and respawn timing.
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
    public sealed partial class Player
    {
        [DataMember(Name = "identity")]
        public SpacetimeDB.Identity Identity;
        [DataMember(Name = "name")]
        public string Name;
        [DataMember(Name = "online")]
        public bool Online;
        [DataMember(Name = "x")]
        public float X;
        [DataMember(Name = "y")]
        public float Y;
        [DataMember(Name = "z")]
        public float Z;
        [DataMember(Name = "yaw")]
        public float Yaw;
        [DataMember(Name = "speed")]
        public float Speed;
        /// <summary>
        /// Hp and MaxHp are signed ints, so Hp can drop below zero, and Dead is stored as its own
        /// flag.
        /// </summary>
        [DataMember(Name = "hp")]
        public int Hp;
        [DataMember(Name = "max_hp")]
        public int MaxHp;
        [DataMember(Name = "dead")]
        public bool Dead;
        [DataMember(Name = "last_attack_tick")]
        public ulong LastAttackTick;
        [DataMember(Name = "respawn_at_tick")]
        public ulong RespawnAtTick;
    }
}
