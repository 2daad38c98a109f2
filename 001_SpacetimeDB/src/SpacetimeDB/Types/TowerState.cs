/*
 * Holds a name, unlocked and cleared flags, a cleared_by string and the tick stored as
 * cleared_tick.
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
    public sealed partial class TowerState
    {
        [DataMember(Name = "id")]
        public uint Id;
        [DataMember(Name = "name")]
        public string Name;
        [DataMember(Name = "unlocked")]
        public bool Unlocked;
        [DataMember(Name = "cleared")]
        public bool Cleared;
        /// <summary>
        /// This is plain text, not an Identity, so "me" is kept as written, and an omitted value
        /// becomes "" on parsing.
        /// </summary>
        [DataMember(Name = "cleared_by")]
        public string ClearedBy;
        [DataMember(Name = "cleared_tick")]
        public ulong ClearedTick;
    }
}
