/*
 * Describes an NPC entry keyed by a string Id rather than a number, with a name, a role and an
 * unsigned level, as a SpacetimeDB row type.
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
    public sealed partial class KeyNpc
    {
        [DataMember(Name = "id")]
        public string Id;
        [DataMember(Name = "name")]
        public string Name;
        [DataMember(Name = "role")]
        public string Role;
        [DataMember(Name = "level")]
        public uint Level;
    }
}
