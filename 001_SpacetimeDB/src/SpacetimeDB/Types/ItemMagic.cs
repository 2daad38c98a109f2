/*
 * Holds one magic item definition as a SpacetimeDB row type. The BSATN serializer and DataContract
 * serializers both read it, using the snake_case names in the DataMember attributes. BSATN encodes
 * fields in declaration order, so this order must match the server schema.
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
    public sealed partial class ItemMagic
    {
        [DataMember(Name = "key")]
        public string Key;
        [DataMember(Name = "rarity")]
        public byte Rarity;
        [DataMember(Name = "classes")]
        public uint Classes;
        [DataMember(Name = "min_level")]
        public uint MinLevel;
        /// <summary>
        /// Hp, Mana, Ac, Melee and Spell are signed ints, so an item can carry a negative modifier.
        /// </summary>
        [DataMember(Name = "hp")]
        public int Hp;
        [DataMember(Name = "mana")]
        public int Mana;
        [DataMember(Name = "ac")]
        public int Ac;
        [DataMember(Name = "melee")]
        public int Melee;
        [DataMember(Name = "spell")]
        public int Spell;
        [DataMember(Name = "scroll")]
        public string Scroll;
        [DataMember(Name = "stat_boost")]
        public byte StatBoost;
        [DataMember(Name = "text")]
        public string Text;
    }
}
