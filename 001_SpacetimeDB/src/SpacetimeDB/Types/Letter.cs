/*
 * Stores a letter for one player Identity as a SpacetimeDB row type, with sender text, body text,
 * a ulong tick and a read flag.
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
    public sealed partial class Letter
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        /// <summary>
        /// From is a plain string, not an Identity like Player.
        /// </summary>
        [DataMember(Name = "from")]
        public string From;
        [DataMember(Name = "text")]
        public string Text;
        [DataMember(Name = "tick")]
        public ulong Tick;
        [DataMember(Name = "read")]
        public bool Read;
    }
}
