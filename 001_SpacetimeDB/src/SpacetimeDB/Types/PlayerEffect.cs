/*
 * Stores a timed effect on a player as a SpacetimeDB row type. It has a byte kind, a signed value,
 * a ulong end tick and a Source identity, with its own ulong Id.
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
    public sealed partial class PlayerEffect
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "kind")]
        public byte Kind;
        [DataMember(Name = "value")]
        public int Value;
        [DataMember(Name = "until")]
        public ulong Until;
        /// <summary>
        /// Source has the same Identity type as Player, so it can name any identity, including the
        /// affected player's own.
        /// </summary>
        [DataMember(Name = "source")]
        public SpacetimeDB.Identity Source;
    }
}
