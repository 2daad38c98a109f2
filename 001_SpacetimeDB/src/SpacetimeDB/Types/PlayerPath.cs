/*
 * Keeps three path strings for a player, stored under "path_25", "path_50" and "path_75", as a
 * SpacetimeDB row type serialized in declaration order.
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
    public sealed partial class PlayerPath
    {
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "path_25")]
        public string Path25;
        [DataMember(Name = "path_50")]
        public string Path50;
        [DataMember(Name = "path_75")]
        public string Path75;
    }
}
