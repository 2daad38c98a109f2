/*
 * Defines a recipe keyed by string as a SpacetimeDB row type. It has a byte craft kind, an output
 * item and quantity, two inputs A and B with quantities Qa and Qb, and a minimum uint skill.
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
    public sealed partial class RecipeDef
    {
        [DataMember(Name = "key")]
        public string Key;
        [DataMember(Name = "craft")]
        public byte Craft;
        [DataMember(Name = "item")]
        public string Item;
        [DataMember(Name = "qty")]
        public uint Qty;
        /// <summary>
        /// Each input is a string paired with its own uint quantity, so a recipe names at most two
        /// inputs.
        /// </summary>
        [DataMember(Name = "a")]
        public string A;
        [DataMember(Name = "qa")]
        public uint Qa;
        [DataMember(Name = "b")]
        public string B;
        [DataMember(Name = "qb")]
        public uint Qb;
        [DataMember(Name = "min_skill")]
        public uint MinSkill;
    }
}
