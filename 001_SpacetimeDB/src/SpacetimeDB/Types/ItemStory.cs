/*
 * Pairs a text with two ulong ids, "id" and "inv_id", as a SpacetimeDB row type whose fields BSATN
 * encodes in declaration order.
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
    public sealed partial class ItemStory
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "inv_id")]
        public ulong InvId;
        [DataMember(Name = "text")]
        public string Text;
    }
}
