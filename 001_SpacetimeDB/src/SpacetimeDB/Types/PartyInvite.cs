/*
 * Records an invitation from one Identity to another as a SpacetimeDB row type. It holds a party
 * id, the sender's name as separate text and a ulong tick.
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
    public sealed partial class PartyInvite
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "from")]
        public SpacetimeDB.Identity From;
        [DataMember(Name = "to")]
        public SpacetimeDB.Identity To;
        [DataMember(Name = "from_name")]
        public string FromName;
        /// <summary>
        /// PartyId has the same ulong type as PartyMember.PartyId.
        /// </summary>
        [DataMember(Name = "party_id")]
        public ulong PartyId;
        [DataMember(Name = "tick")]
        public ulong Tick;
    }
}
