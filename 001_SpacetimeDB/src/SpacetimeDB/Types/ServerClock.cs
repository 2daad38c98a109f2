/*
 * Record of an id and a tick counter. BSATN encodes the two in this order, and JSON seed rows name
 * them id and tick.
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
    public sealed partial class ServerClock
    {
        [DataMember(Name = "id")]
        public uint Id;
        [DataMember(Name = "tick")]
        public ulong Tick;
    }
}
