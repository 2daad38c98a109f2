/*
 * One item row of the SpacetimeDB data. Its HouseId has the same uint type as House.Id, and each
 * DataMember gives the column name.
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
    public sealed partial class HouseItem
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "house_id")]
        public uint HouseId;
        [DataMember(Name = "key")]
        public string Key;
        [DataMember(Name = "qty")]
        public uint Qty;
        /// <summary>
        /// Durability and Enchant are signed ints while Qty is unsigned, so only these two can hold
        /// negative values.
        /// </summary>
        [DataMember(Name = "durability")]
        public int Durability;
        [DataMember(Name = "enchant")]
        public int Enchant;
    }
}
