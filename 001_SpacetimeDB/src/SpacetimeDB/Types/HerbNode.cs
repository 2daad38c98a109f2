/*
 * Describes one herb node at an X/Z position, with the herb string, an unsigned amount and a ulong
 * RespawnAt.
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
    public sealed partial class HerbNode
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "x")]
        public float X;
        [DataMember(Name = "z")]
        public float Z;
        [DataMember(Name = "herb")]
        public string Herb;
        /// <summary>
        /// Amount is a uint, so it cannot drop below zero.
        /// </summary>
        [DataMember(Name = "amount")]
        public uint Amount;
        [DataMember(Name = "respawn_at")]
        public ulong RespawnAt;
    }
}
