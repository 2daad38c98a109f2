/*
 * Holds a string key, the bytes cls, tier, pick and fx, a name, a text and a signed val. The
 * DataMember names are the JSON column names GameServer accepts.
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
    public sealed partial class TalentDef
    {
        [DataMember(Name = "key")]
        public string Key;
        [DataMember(Name = "cls")]
        public byte Cls;
        [DataMember(Name = "tier")]
        public byte Tier;
        [DataMember(Name = "pick")]
        public byte Pick;
        [DataMember(Name = "name")]
        public string Name;
        /// <summary>
        /// String columns missing from a JSON row come out as "", not null.
        /// </summary>
        [DataMember(Name = "text")]
        public string Text;
        [DataMember(Name = "fx")]
        public byte Fx;
        [DataMember(Name = "val")]
        public int Val;
    }
}
