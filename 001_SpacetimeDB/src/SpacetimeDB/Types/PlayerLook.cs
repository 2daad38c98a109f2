/*
 * Stores appearance choices for a player Identity as a SpacetimeDB row type. Five byte fields
 * cover eye colour, build, voice, marking and cloth colour, and three strings hold patron, destiny
 * sign and destiny text.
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
    public sealed partial class PlayerLook
    {
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        /// <summary>
        /// Each of the five byte fields holds a value in 0–255.
        /// </summary>
        [DataMember(Name = "eye_color")]
        public byte EyeColor;
        [DataMember(Name = "build")]
        public byte Build;
        [DataMember(Name = "voice")]
        public byte Voice;
        [DataMember(Name = "marking")]
        public byte Marking;
        [DataMember(Name = "cloth_color")]
        public byte ClothColor;
        [DataMember(Name = "patron")]
        public string Patron;
        [DataMember(Name = "destiny_sign")]
        public string DestinySign;
        [DataMember(Name = "destiny_text")]
        public string DestinyText;
    }
}
