/*
 * Names one festa row by a uint id and a byte season code, 0 to 255.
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
    public sealed partial class Festa
    {
        [DataMember(Name = "id")]
        public uint Id;
        [DataMember(Name = "season")]
        public byte Season;
        [DataMember(Name = "name")]
        public string Name;
    }
}
