/*
 * Carries a caster Identity, byte codes form and element, an x/z point, a target enemy id and a
 * tick. BSATN encodes them in declaration order, so reordering the fields changes the bytes.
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
    public sealed partial class SpellCast
    {
        [DataMember(Name = "id")]
        public ulong Id;
        /// <summary>
        /// In a console command this may be written "me", meaning the last client to connect.
        /// Otherwise it is a hex string.
        /// </summary>
        [DataMember(Name = "caster")]
        public SpacetimeDB.Identity Caster;
        [DataMember(Name = "form")]
        public byte Form;
        [DataMember(Name = "element")]
        public byte Element;
        [DataMember(Name = "x")]
        public float X;
        [DataMember(Name = "z")]
        public float Z;
        [DataMember(Name = "target_enemy")]
        public ulong TargetEnemy;
        [DataMember(Name = "tick")]
        public ulong Tick;
    }
}
