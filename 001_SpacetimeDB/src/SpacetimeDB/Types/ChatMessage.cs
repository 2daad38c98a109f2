/*
 * Carries one chat message: sender Identity and name, a byte channel code, a party id, the text
 * and a tick.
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
    public sealed partial class ChatMessage
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "from")]
        public SpacetimeDB.Identity From;
        [DataMember(Name = "name")]
        public string Name;
        [DataMember(Name = "channel")]
        public byte Channel;
        /// <summary>
        /// PartyId is a plain field, so it is encoded in every message whatever Channel holds.
        /// </summary>
        [DataMember(Name = "party_id")]
        public ulong PartyId;
        [DataMember(Name = "text")]
        public string Text;
        [DataMember(Name = "tick")]
        public ulong Tick;
    }
}
