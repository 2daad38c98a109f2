/*
 * Keeps per-player buff state as a SpacetimeDB row type, with a ulong tick under "rested_until"
 * and a bool under "kit_given".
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
    public sealed partial class PlayerBuff
    {
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "rested_until")]
        public ulong RestedUntil;
        [DataMember(Name = "kit_given")]
        public bool KitGiven;
    }
}
