/*
 * Holds a player's style choices as a SpacetimeDB row type. Three bools cover female, beard and
 * hood up, and a byte holds the outfit, in the order BSATN encodes them.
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
    public sealed partial class PlayerStyle
    {
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "female")]
        public bool Female;
        [DataMember(Name = "beard")]
        public bool Beard;
        [DataMember(Name = "hood_up")]
        public bool HoodUp;
        [DataMember(Name = "outfit")]
        public byte Outfit;
    }
}
