/*
 * Represents one stored item row owned by a player Identity, with its key, unsigned quantity and
 * signed durability and enchant values.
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
    public sealed partial class BankItem
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "key")]
        public string Key;
        [DataMember(Name = "qty")]
        public uint Qty;
        /// <summary>
        /// Durability and Enchant are signed ints, so a negative value survives serialization.
        /// </summary>
        [DataMember(Name = "durability")]
        public int Durability;
        [DataMember(Name = "enchant")]
        public int Enchant;
    }
}
