/*
 * Holds a singleton-style state row with a uint id, a ulong xp, a signed waypoint index, a
 * WaitUntil value and an activity string.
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
    public sealed partial class EliaState
    {
        [DataMember(Name = "id")]
        public uint Id;
        [DataMember(Name = "xp")]
        public ulong Xp;
        /// <summary>
        /// Waypoint is a signed int, so -1 and other negative values can be stored.
        /// </summary>
        [DataMember(Name = "waypoint")]
        public int Waypoint;
        [DataMember(Name = "wait_until")]
        public ulong WaitUntil;
        [DataMember(Name = "activity")]
        public string Activity;
    }
}
