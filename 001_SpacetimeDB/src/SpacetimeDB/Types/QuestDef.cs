/*
 * Defines a quest as a SpacetimeDB row type keyed by string. It has a number, tier and season
 * bytes, arc, giver, title and text, and a byte kind with a target and count. It also has an x/z
 * point, minimum and quest levels, a previous-quest key, a repeatable flag, and a reward item with
 * a quantity.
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
    public sealed partial class QuestDef
    {
        [DataMember(Name = "key")]
        public string Key;
        [DataMember(Name = "num")]
        public uint Num;
        [DataMember(Name = "tier")]
        public byte Tier;
        [DataMember(Name = "season")]
        public byte Season;
        [DataMember(Name = "arc")]
        public string Arc;
        [DataMember(Name = "giver")]
        public string Giver;
        [DataMember(Name = "title")]
        public string Title;
        [DataMember(Name = "text")]
        public string Text;
        [DataMember(Name = "kind")]
        public byte Kind;
        [DataMember(Name = "target")]
        public string Target;
        [DataMember(Name = "count")]
        public uint Count;
        [DataMember(Name = "x")]
        public float X;
        [DataMember(Name = "z")]
        public float Z;
        [DataMember(Name = "min_level")]
        public uint MinLevel;
        [DataMember(Name = "level")]
        public uint Level;
        /// <summary>
        /// Prev is a string of the same type as Key, so it holds a quest key by value rather than a
        /// numeric reference.
        /// </summary>
        [DataMember(Name = "prev")]
        public string Prev;
        [DataMember(Name = "repeatable")]
        public bool Repeatable;
        /// <summary>
        /// RewardItem and RewardQty are single fields, so one quest carries one reward item kind.
        /// </summary>
        [DataMember(Name = "reward_item")]
        public string RewardItem;
        [DataMember(Name = "reward_qty")]
        public uint RewardQty;
    }
}
