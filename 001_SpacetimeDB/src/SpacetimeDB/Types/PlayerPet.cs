/*
 * Describes a player's pet as a SpacetimeDB row type. It has a byte kind, a name, a byte level,
 * uint XP and a flag serialized as "out".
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
    public sealed partial class PlayerPet
    {
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "kind")]
        public byte Kind;
        [DataMember(Name = "name")]
        public string Name;
        /// <summary>
        /// Level is a byte here, capping it at 255, while most level fields in these types are
        /// uint.
        /// </summary>
        [DataMember(Name = "level")]
        public byte Level;
        [DataMember(Name = "xp")]
        public uint Xp;
        [DataMember(Name = "out")]
        public bool Out;
    }
}
