/*
 * Holds a total minute count beside year, month, day, hour and minute, plus byte codes for season,
 * weather, seris_phase and kaur_phase.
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
    public sealed partial class WorldTime
    {
        [DataMember(Name = "id")]
        public uint Id;
        [DataMember(Name = "total_minutes")]
        public ulong TotalMinutes;
        [DataMember(Name = "year")]
        public uint Year;
        /// <summary>
        /// The console's update rebuilds the row from defaults, so every field must be repeated: an
        /// omitted month becomes 0.
        /// </summary>
        [DataMember(Name = "month")]
        public byte Month;
        [DataMember(Name = "day")]
        public byte Day;
        [DataMember(Name = "hour")]
        public byte Hour;
        [DataMember(Name = "minute")]
        public byte Minute;
        [DataMember(Name = "season")]
        public byte Season;
        [DataMember(Name = "weather")]
        public byte Weather;
        [DataMember(Name = "seris_phase")]
        public byte SerisPhase;
        [DataMember(Name = "kaur_phase")]
        public byte KaurPhase;
    }
}
