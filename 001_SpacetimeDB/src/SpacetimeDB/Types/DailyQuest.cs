/*
 * Describes one daily quest row, keyed by string, with a byte city code, a uint day, a flavored
 * flag and a hint string.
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
    public sealed partial class DailyQuest
    {
        [DataMember(Name = "key")]
        public string Key;
        [DataMember(Name = "city")]
        public byte City;
        /// <summary>
        /// Day is a uint, so it can never be negative.
        /// </summary>
        [DataMember(Name = "day")]
        public uint Day;
        [DataMember(Name = "flavored")]
        public bool Flavored;
        [DataMember(Name = "hint")]
        public string Hint;
    }
}
