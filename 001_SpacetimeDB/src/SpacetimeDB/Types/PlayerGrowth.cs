/*
 * Tracks a player's growth state as a SpacetimeDB row type. It has signed vigor against a maximum,
 * a fury value, six ulong cooldown slots, and reset and honor counters. It also holds dono name
 * and text with pending and final flags, a legend flag and gift byte, a gear signature, a named
 * home point, a bounty and a death count.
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
    public sealed partial class PlayerGrowth
    {
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "vigor")]
        public int Vigor;
        [DataMember(Name = "vigor_max")]
        public int VigorMax;
        [DataMember(Name = "fury")]
        public int Fury;
        /// <summary>
        /// Cd0 through Cd5 are separate fields rather than a collection, serialized as "cd_0" to
        /// "cd_5".
        /// </summary>
        [DataMember(Name = "cd_0")]
        public ulong Cd0;
        [DataMember(Name = "cd_1")]
        public ulong Cd1;
        [DataMember(Name = "cd_2")]
        public ulong Cd2;
        [DataMember(Name = "cd_3")]
        public ulong Cd3;
        [DataMember(Name = "cd_4")]
        public ulong Cd4;
        [DataMember(Name = "cd_5")]
        public ulong Cd5;
        [DataMember(Name = "resets")]
        public uint Resets;
        [DataMember(Name = "dono_name")]
        public string DonoName;
        [DataMember(Name = "dono_text")]
        public string DonoText;
        /// <summary>
        /// DonoPending and DonoFinal are independent bools, so all four combinations can be stored.
        /// </summary>
        [DataMember(Name = "dono_pending")]
        public bool DonoPending;
        [DataMember(Name = "dono_final")]
        public bool DonoFinal;
        [DataMember(Name = "legend")]
        public bool Legend;
        [DataMember(Name = "legend_gift")]
        public byte LegendGift;
        [DataMember(Name = "honor")]
        public uint Honor;
        [DataMember(Name = "gear_sig")]
        public ulong GearSig;
        /// <summary>
        /// HomeX and HomeZ are floats, and the home point has no Y value.
        /// </summary>
        [DataMember(Name = "home_x")]
        public float HomeX;
        [DataMember(Name = "home_z")]
        public float HomeZ;
        [DataMember(Name = "home_name")]
        public string HomeName;
        [DataMember(Name = "bounty")]
        public ulong Bounty;
        [DataMember(Name = "deaths")]
        public uint Deaths;
    }
}
