/*
 * One item definition row of the SpacetimeDB data, with a string Key like the one HouseItem
 * carries. Each DataMember gives the snake_case column name, and each byte field ranges from 0 to
 * 255.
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
    public sealed partial class ItemDef
    {
        [DataMember(Name = "key")]
        public string Key;
        [DataMember(Name = "name")]
        public string Name;
        [DataMember(Name = "kind")]
        public byte Kind;
        [DataMember(Name = "dice_count")]
        public byte DiceCount;
        [DataMember(Name = "dice_sides")]
        public byte DiceSides;
        /// <summary>
        /// DmgBonus is a signed int, unlike the byte dice fields beside it, so it may be negative.
        /// </summary>
        [DataMember(Name = "dmg_bonus")]
        public int DmgBonus;
        [DataMember(Name = "damage_type")]
        public byte DamageType;
        [DataMember(Name = "speed_ticks")]
        public byte SpeedTicks;
        [DataMember(Name = "armor_ac")]
        public byte ArmorAc;
        [DataMember(Name = "max_durability")]
        public int MaxDurability;
        [DataMember(Name = "price")]
        public uint Price;
        /// <summary>
        /// Heal and ManaGain are signed ints, unlike the unsigned Price, so either may be negative.
        /// </summary>
        [DataMember(Name = "heal")]
        public int Heal;
        [DataMember(Name = "mana_gain")]
        public int ManaGain;
    }
}
