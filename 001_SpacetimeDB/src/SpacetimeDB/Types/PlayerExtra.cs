/*
 * Extends a player's record as a SpacetimeDB row type. It has ulong tick fields for defense and
 * art cooldowns, last stand, action readiness and insurance. Uint counters cover fish, dailies,
 * portals, colossi, cities, gesta points and talent resets. A byte best portal and a migrated flag
 * complete it, and BSATN encodes all of these in declaration order.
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
    public sealed partial class PlayerExtra
    {
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        /// <summary>
        /// CdDefense and CdArt hold ulong tick values, the same type as every other timing field in
        /// this row.
        /// </summary>
        [DataMember(Name = "cd_defense")]
        public ulong CdDefense;
        [DataMember(Name = "cd_art")]
        public ulong CdArt;
        [DataMember(Name = "last_stand")]
        public ulong LastStand;
        [DataMember(Name = "act_ready")]
        public ulong ActReady;
        [DataMember(Name = "insured_until")]
        public ulong InsuredUntil;
        [DataMember(Name = "fish")]
        public uint Fish;
        [DataMember(Name = "dailies")]
        public uint Dailies;
        [DataMember(Name = "portals")]
        public uint Portals;
        /// <summary>
        /// BestPortal is a byte while Portals is a uint, so it is limited to 0–255.
        /// </summary>
        [DataMember(Name = "best_portal")]
        public byte BestPortal;
        [DataMember(Name = "colossi")]
        public uint Colossi;
        [DataMember(Name = "cities")]
        public uint Cities;
        [DataMember(Name = "gesta_points")]
        public uint GestaPoints;
        [DataMember(Name = "talent_resets")]
        public uint TalentResets;
        [DataMember(Name = "migrated")]
        public bool Migrated;
    }
}
