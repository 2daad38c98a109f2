/*
 * Holds cosmetic flair for a player as a SpacetimeDB row type. Name and the current title, aura
 * and emblem are single values, each paired with a uint under a plural name. Legend and marked
 * flags complete it.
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
    public sealed partial class PlayerFlair
    {
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "name")]
        public string Name;
        [DataMember(Name = "title")]
        public string Title;
        /// <summary>
        /// Titles, Auras and Emblems are uint, while Title is a string and Aura and Emblem are
        /// bytes.
        /// </summary>
        [DataMember(Name = "titles")]
        public uint Titles;
        [DataMember(Name = "aura")]
        public byte Aura;
        [DataMember(Name = "auras")]
        public uint Auras;
        [DataMember(Name = "emblem")]
        public byte Emblem;
        [DataMember(Name = "emblems")]
        public uint Emblems;
        [DataMember(Name = "legend")]
        public bool Legend;
        [DataMember(Name = "marked")]
        public bool Marked;
    }
}
