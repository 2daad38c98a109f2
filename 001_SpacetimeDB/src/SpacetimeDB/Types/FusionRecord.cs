/*
 * Records one fusion discovery: two byte element codes, the resulting name, who discovered it and
 * the tick.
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
    public sealed partial class FusionRecord
    {
        [DataMember(Name = "id")]
        public ulong Id;
        /// <summary>
        /// The pair is stored as ElemA and ElemB in that order, so (1, 2) and (2, 1) serialize as
        /// different rows.
        /// </summary>
        [DataMember(Name = "elem_a")]
        public byte ElemA;
        [DataMember(Name = "elem_b")]
        public byte ElemB;
        [DataMember(Name = "name")]
        public string Name;
        [DataMember(Name = "discovered_by")]
        public string DiscoveredBy;
        [DataMember(Name = "tick")]
        public ulong Tick;
    }
}
