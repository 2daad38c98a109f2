/*
 * Holds an owner Identity and owner name, an x/z point, a copper amount, an expires tick and
 * words. It also has a killer Identity with its own has_killer flag, and a contested flag, all
 * encoded in declaration order.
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
    public sealed partial class Tomb
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "owner")]
        public SpacetimeDB.Identity Owner;
        [DataMember(Name = "owner_name")]
        public string OwnerName;
        [DataMember(Name = "x")]
        public float X;
        [DataMember(Name = "z")]
        public float Z;
        /// <summary>
        /// From JSON this must be a whole number from 0 to 2^64−1. A value of -1 or 1.5 makes
        /// GetUInt64 throw.
        /// </summary>
        [DataMember(Name = "copper")]
        public ulong Copper;
        [DataMember(Name = "expires")]
        public ulong Expires;
        [DataMember(Name = "words")]
        public string Words;
        [DataMember(Name = "killer")]
        public SpacetimeDB.Identity Killer;
        [DataMember(Name = "has_killer")]
        public bool HasKiller;
        [DataMember(Name = "contested")]
        public bool Contested;
    }
}
