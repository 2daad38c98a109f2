/*
 * Links two Identities, from and to, and names an item by id and key, with a quantity, a price and
 * a tick. BSATN encodes the fields in this order.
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
    public sealed partial class TradeOffer
    {
        [DataMember(Name = "id")]
        public ulong Id;
        /// <summary>
        /// Both identities accept "me" in console commands, so a row can name the last client to
        /// connect on either side.
        /// </summary>
        [DataMember(Name = "from")]
        public SpacetimeDB.Identity From;
        [DataMember(Name = "to")]
        public SpacetimeDB.Identity To;
        [DataMember(Name = "from_name")]
        public string FromName;
        [DataMember(Name = "item_id")]
        public ulong ItemId;
        [DataMember(Name = "item_key")]
        public string ItemKey;
        [DataMember(Name = "qty")]
        public uint Qty;
        [DataMember(Name = "price")]
        public ulong Price;
        [DataMember(Name = "tick")]
        public ulong Tick;
    }
}
