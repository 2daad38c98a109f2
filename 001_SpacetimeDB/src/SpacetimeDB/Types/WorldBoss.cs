/*
 * Holds an enemy id, a byte kind, alive and warned flags, four tick fields (next_at, despawn_at,
 * slam_at, next_slam), an x/z point, a name and a place.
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
    public sealed partial class WorldBoss
    {
        [DataMember(Name = "id")]
        public uint Id;
        [DataMember(Name = "enemy_id")]
        public ulong EnemyId;
        [DataMember(Name = "kind")]
        public byte Kind;
        /// <summary>
        /// A console update replaces the whole row, so flags left out of the JSON reset to false.
        /// </summary>
        [DataMember(Name = "alive")]
        public bool Alive;
        [DataMember(Name = "warned")]
        public bool Warned;
        [DataMember(Name = "next_at")]
        public ulong NextAt;
        [DataMember(Name = "despawn_at")]
        public ulong DespawnAt;
        [DataMember(Name = "slam_at")]
        public ulong SlamAt;
        [DataMember(Name = "next_slam")]
        public ulong NextSlam;
        [DataMember(Name = "x")]
        public float X;
        [DataMember(Name = "z")]
        public float Z;
        [DataMember(Name = "name")]
        public string Name;
        [DataMember(Name = "place")]
        public string Place;
    }
}
