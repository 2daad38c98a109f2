/*
 * Holds a player Identity with an episode number, a title, a text, a pending flag and a tick.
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
    public sealed partial class WelcomeNote
    {
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "episode")]
        public uint Episode;
        [DataMember(Name = "title")]
        public string Title;
        [DataMember(Name = "text")]
        public string Text;
        /// <summary>
        /// JSON must give true or false here, because 0 or 1 makes GetBoolean throw.
        /// </summary>
        [DataMember(Name = "pending")]
        public bool Pending;
        [DataMember(Name = "tick")]
        public ulong Tick;
    }
}
