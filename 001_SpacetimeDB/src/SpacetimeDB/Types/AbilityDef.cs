/*
 * Holds one ability definition as plain public fields. The SpacetimeDB client SDK encodes the
 * class with BSATN, and DataContract serializers read and write each field under the snake_case
 * name in its DataMember attribute.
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
    public sealed partial class AbilityDef
    {
        [DataMember(Name = "key")]
        public string Key;
        [DataMember(Name = "owner")]
        public byte Owner;
        [DataMember(Name = "slot")]
        public byte Slot;
        [DataMember(Name = "name")]
        public string Name;
        [DataMember(Name = "text")]
        public string Text;
        [DataMember(Name = "kind")]
        public byte Kind;
        [DataMember(Name = "res")]
        public byte Res;
        /// <summary>
        /// Cost and Power are signed ints, so negative values round-trip unchanged. Cd and Dur are
        /// uints and cannot hold values below zero.
        /// </summary>
        [DataMember(Name = "cost")]
        public int Cost;
        [DataMember(Name = "cd")]
        public uint Cd;
        [DataMember(Name = "power")]
        public int Power;
        /// <summary>
        /// Range and Radius are single-precision floats, carried exactly as the sender set them.
        /// </summary>
        [DataMember(Name = "range")]
        public float Range;
        [DataMember(Name = "radius")]
        public float Radius;
        [DataMember(Name = "dur")]
        public uint Dur;
        /// <summary>
        /// Aw3 and Aw5 use the contract names aw_3 and aw_5, so renaming the C# fields leaves the
        /// serialized names unchanged.
        /// </summary>
        [DataMember(Name = "aw_3")]
        public string Aw3;
        [DataMember(Name = "aw_5")]
        public string Aw5;
    }
}
