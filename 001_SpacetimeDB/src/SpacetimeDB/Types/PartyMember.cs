/*
 * Links one player Identity to a ulong party id and flags whether that member leads, as a
 * SpacetimeDB row type serialized in declaration order.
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
    public sealed partial class PartyMember
    {
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "party_id")]
        public ulong PartyId;
        [DataMember(Name = "leader")]
        public bool Leader;
    }
}
