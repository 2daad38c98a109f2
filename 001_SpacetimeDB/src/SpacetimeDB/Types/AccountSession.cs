/*
 * Pairs a player Identity with an account string and a display string in one serializable row. All
 * three fields are written on every encode.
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
    public sealed partial class AccountSession
    {
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "account")]
        public string Account;
        [DataMember(Name = "display")]
        public string Display;
    }
}
