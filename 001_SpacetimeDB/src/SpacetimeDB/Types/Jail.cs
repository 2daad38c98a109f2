/*
 * Records a jail entry for one player Identity as a SpacetimeDB row type. It holds a name, a uint
 * count, two ulong tick values and an x/z float position.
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
    public sealed partial class Jail
    {
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "name")]
        public string Name;
        /// <summary>
        /// Until and LastTick are unsigned 64-bit values, so neither can hold a negative tick.
        /// </summary>
        [DataMember(Name = "until")]
        public ulong Until;
        [DataMember(Name = "count")]
        public uint Count;
        [DataMember(Name = "last_tick")]
        public ulong LastTick;
        [DataMember(Name = "x")]
        public float X;
        [DataMember(Name = "z")]
        public float Z;
    }
}
