/*
 * Records one profession for a player as a SpacetimeDB row type. It has a byte profession kind, a
 * uint skill, a primary flag and three byte specialization slots, with a ulong Id for the row.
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
    public sealed partial class Profession
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "prof")]
        public byte Prof;
        [DataMember(Name = "skill")]
        public uint Skill;
        [DataMember(Name = "primary")]
        public bool Primary;
        /// <summary>
        /// Spec1 to Spec3 are separate fixed fields, serialized as "spec_1" to "spec_3".
        /// </summary>
        [DataMember(Name = "spec_1")]
        public byte Spec1;
        [DataMember(Name = "spec_2")]
        public byte Spec2;
        [DataMember(Name = "spec_3")]
        public byte Spec3;
    }
}
