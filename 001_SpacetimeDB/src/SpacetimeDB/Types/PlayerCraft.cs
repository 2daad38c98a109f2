/*
 * Records one craft skill per row as a SpacetimeDB row type: a player Identity, a byte craft kind
 * and a uint skill value, with a ulong Id.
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
    public sealed partial class PlayerCraft
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        /// <summary>
        /// Craft uses the same byte type as RecipeDef.Craft.
        /// </summary>
        [DataMember(Name = "craft")]
        public byte Craft;
        [DataMember(Name = "skill")]
        public uint Skill;
    }
}
