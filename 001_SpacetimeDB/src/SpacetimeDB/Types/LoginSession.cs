/*
 * Maps a player Identity to two strings serialized as "aid" and "display". It is a SpacetimeDB row
 * type whose BSATN layout follows declaration order.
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
    public sealed partial class LoginSession
    {
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "aid")]
        public string Aid;
        [DataMember(Name = "display")]
        public string Display;
    }
}
