/*
 * Defines one creature entry: its key, name and base string, a byte element, a uint level, a byte
 * rank, a permanent flag and a spawn position.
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
    public sealed partial class CreatureDef
    {
        [DataMember(Name = "key")]
        public string Key;
        [DataMember(Name = "name")]
        public string Name;
        [DataMember(Name = "base")]
        public string Base;
        [DataMember(Name = "element")]
        public byte Element;
        [DataMember(Name = "level")]
        public uint Level;
        [DataMember(Name = "rank")]
        public byte Rank;
        [DataMember(Name = "permanent")]
        public bool Permanent;
        /// <summary>
        /// Position is stored only as X and Z floats; the row has no vertical coordinate.
        /// </summary>
        [DataMember(Name = "x")]
        public float X;
        [DataMember(Name = "z")]
        public float Z;
    }
}
