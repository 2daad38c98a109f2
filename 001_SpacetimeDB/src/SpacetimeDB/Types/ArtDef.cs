/*
 * Describes one definition entry: its text, kind and effect codes, power, level threshold, two
 * material requirements and a copper amount. All of these are serialized as plain public fields.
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
    public sealed partial class ArtDef
    {
        [DataMember(Name = "key")]
        public string Key;
        [DataMember(Name = "name")]
        public string Name;
        [DataMember(Name = "text")]
        public string Text;
        /// <summary>
        /// Kind and Effect are bytes, so each holds a value from 0 to 255.
        /// </summary>
        [DataMember(Name = "kind")]
        public byte Kind;
        [DataMember(Name = "effect")]
        public byte Effect;
        [DataMember(Name = "power")]
        public int Power;
        [DataMember(Name = "min_level")]
        public uint MinLevel;
        /// <summary>
        /// Each material is a string key paired with a uint quantity (MatA with QtyA, MatB with
        /// QtyB). Every row carries both pairs.
        /// </summary>
        [DataMember(Name = "mat_a")]
        public string MatA;
        [DataMember(Name = "qty_a")]
        public uint QtyA;
        [DataMember(Name = "mat_b")]
        public string MatB;
        [DataMember(Name = "qty_b")]
        public uint QtyB;
        /// <summary>
        /// Copper is a ulong, so it cannot be negative.
        /// </summary>
        [DataMember(Name = "copper")]
        public ulong Copper;
    }
}
