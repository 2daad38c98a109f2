/*
 * Holds a player's signed mana against a maximum, with two ulong ready ticks for bolt and wave, as
 * a SpacetimeDB row type.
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
    public sealed partial class PlayerMana
    {
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        [DataMember(Name = "mana")]
        public int Mana;
        [DataMember(Name = "max_mana")]
        public int MaxMana;
        /// <summary>
        /// BoltReadyTick and WaveReadyTick use the same ulong tick type as Player.LastAttackTick.
        /// </summary>
        [DataMember(Name = "bolt_ready_tick")]
        public ulong BoltReadyTick;
        [DataMember(Name = "wave_ready_tick")]
        public ulong WaveReadyTick;
    }
}
