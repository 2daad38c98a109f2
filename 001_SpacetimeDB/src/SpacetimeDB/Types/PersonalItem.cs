/*
 * Attaches a name and a byte Fx value to an inventory id, using the same ulong type as
 * ItemStory.InvId.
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
    public sealed partial class PersonalItem
    {
        [DataMember(Name = "inv_id")]
        public ulong InvId;
        [DataMember(Name = "name")]
        public string Name;
        [DataMember(Name = "fx")]
        public byte Fx;
    }
}
