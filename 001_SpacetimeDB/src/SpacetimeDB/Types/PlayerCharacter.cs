/*
 * Stores a character sheet for one player Identity as a SpacetimeDB row type. Race, class, origin
 * and oath are text, with byte ids for race, class and origin. It also holds six byte ability
 * scores, level and XP progress, unspent stat points, appearance bytes, a float height and a
 * creation tick. BSATN encodes these fields in declaration order.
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
    public sealed partial class PlayerCharacter
    {
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "race")]
        public string Race;
        /// <summary>
        /// The C# field is named Class, while the DataMember name keeps the lowercase key "class"
        /// on the wire.
        /// </summary>
        [DataMember(Name = "class")]
        public string Class;
        [DataMember(Name = "origin")]
        public string Origin;
        [DataMember(Name = "oath")]
        public string Oath;
        /// <summary>
        /// RaceId, ClassId and OriginId sit beside the string forms above, and this type does not
        /// keep the two in step.
        /// </summary>
        [DataMember(Name = "race_id")]
        public byte RaceId;
        [DataMember(Name = "class_id")]
        public byte ClassId;
        [DataMember(Name = "origin_id")]
        public byte OriginId;
        /// <summary>
        /// Str through Cha are bytes, so each score lies in 0–255; Intel is serialized as "intel".
        /// </summary>
        [DataMember(Name = "str")]
        public byte Str;
        [DataMember(Name = "dex")]
        public byte Dex;
        [DataMember(Name = "con")]
        public byte Con;
        [DataMember(Name = "intel")]
        public byte Intel;
        [DataMember(Name = "wis")]
        public byte Wis;
        [DataMember(Name = "cha")]
        public byte Cha;
        [DataMember(Name = "level")]
        public uint Level;
        /// <summary>
        /// Xp and XpNext are ulong while Level is uint.
        /// </summary>
        [DataMember(Name = "xp")]
        public ulong Xp;
        [DataMember(Name = "xp_next")]
        public ulong XpNext;
        [DataMember(Name = "stat_points")]
        public byte StatPoints;
        [DataMember(Name = "hair_style")]
        public byte HairStyle;
        [DataMember(Name = "hair_color")]
        public byte HairColor;
        [DataMember(Name = "skin_tone")]
        public byte SkinTone;
        [DataMember(Name = "face_shape")]
        public byte FaceShape;
        [DataMember(Name = "height")]
        public float Height;
        [DataMember(Name = "created_tick")]
        public ulong CreatedTick;
    }
}
