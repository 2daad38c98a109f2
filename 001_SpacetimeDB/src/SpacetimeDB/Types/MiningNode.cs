/*
 * Describes a resource node as a SpacetimeDB row type. It has an x/z position, an ore name, an
 * unsigned amount and a ulong respawn tick.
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
    public sealed partial class MiningNode
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "x")]
        public float X;
        [DataMember(Name = "z")]
        public float Z;
        [DataMember(Name = "ore")]
        public string Ore;
        /// <summary>
        /// Amount is a uint, so it cannot hold a negative quantity.
        /// </summary>
        [DataMember(Name = "amount")]
        public uint Amount;
        [DataMember(Name = "respawn_at")]
        public ulong RespawnAt;
    }
}
