/*
 * Carries combat figures for one enemy, keyed by a ulong EnemyId. These are species, level, rank
 * and role bytes, armour class, attack bonus, a damage range, an XP value and a passive flag.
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
    public sealed partial class MonsterInfo
    {
        [DataMember(Name = "enemy_id")]
        public ulong EnemyId;
        [DataMember(Name = "species")]
        public string Species;
        [DataMember(Name = "level")]
        public uint Level;
        /// <summary>
        /// Rank and Role are bytes, limited to 0–255.
        /// </summary>
        [DataMember(Name = "rank")]
        public byte Rank;
        [DataMember(Name = "role")]
        public byte Role;
        [DataMember(Name = "ac")]
        public int Ac;
        [DataMember(Name = "attack_bonus")]
        public int AttackBonus;
        /// <summary>
        /// DmgMin and DmgMax are separate signed ints, and this type does not keep DmgMin at or
        /// below DmgMax.
        /// </summary>
        [DataMember(Name = "dmg_min")]
        public int DmgMin;
        [DataMember(Name = "dmg_max")]
        public int DmgMax;
        [DataMember(Name = "xp_value")]
        public ulong XpValue;
        [DataMember(Name = "passive")]
        public bool Passive;
    }
}
