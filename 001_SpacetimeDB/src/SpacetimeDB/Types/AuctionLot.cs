/*
 * Represents one auction listing row: its seller Identity and name, the item key with quantity and
 * condition values, a price, a tick and a bank flag.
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
    public sealed partial class AuctionLot
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "seller")]
        public SpacetimeDB.Identity Seller;
        [DataMember(Name = "seller_name")]
        public string SellerName;
        [DataMember(Name = "key")]
        public string Key;
        [DataMember(Name = "qty")]
        public uint Qty;
        /// <summary>
        /// Durability and Enchant are signed ints, while Qty and Price are unsigned. Only the first
        /// two can carry negative values.
        /// </summary>
        [DataMember(Name = "durability")]
        public int Durability;
        [DataMember(Name = "enchant")]
        public int Enchant;
        [DataMember(Name = "price")]
        public ulong Price;
        [DataMember(Name = "tick")]
        public ulong Tick;
        /// <summary>
        /// Bank is a plain bool serialized with every lot.
        /// </summary>
        [DataMember(Name = "bank")]
        public bool Bank;
    }
}
