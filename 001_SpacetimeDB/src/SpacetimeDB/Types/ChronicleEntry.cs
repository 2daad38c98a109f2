/*
 * Stores one chronicle line as an id, a text string and a ulong tick.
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
    public sealed partial class ChronicleEntry
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "text")]
        public string Text;
        [DataMember(Name = "tick")]
        public ulong Tick;
    }
}
