/*
 * Describes one NPC as a SpacetimeDB row type. It has a string id and identity text, a byte shop
 * type, an x/z position with yaw and speed, and a level. It also has five byte personality scores,
 * several free-text character strings and a wanders flag. BSATN encodes these 25 fields in
 * declaration order, so adding or moving one changes the wire layout.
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
    public sealed partial class NpcProfile
    {
        [DataMember(Name = "id")]
        public string Id;
        [DataMember(Name = "name")]
        public string Name;
        [DataMember(Name = "title")]
        public string Title;
        [DataMember(Name = "race")]
        public string Race;
        /// <summary>
        /// Female is a bool, unlike the string Race and Job around it.
        /// </summary>
        [DataMember(Name = "female")]
        public bool Female;
        [DataMember(Name = "job")]
        public string Job;
        [DataMember(Name = "shop_type")]
        public byte ShopType;
        [DataMember(Name = "x")]
        public float X;
        [DataMember(Name = "z")]
        public float Z;
        [DataMember(Name = "yaw")]
        public float Yaw;
        [DataMember(Name = "speed")]
        public float Speed;
        [DataMember(Name = "level")]
        public uint Level;
        /// <summary>
        /// Courage, Generosity, Curiosity, Honesty and Calm are bytes, so each score fits in 0–255.
        /// </summary>
        [DataMember(Name = "courage")]
        public byte Courage;
        [DataMember(Name = "generosity")]
        public byte Generosity;
        [DataMember(Name = "curiosity")]
        public byte Curiosity;
        [DataMember(Name = "honesty")]
        public byte Honesty;
        [DataMember(Name = "calm")]
        public byte Calm;
        /// <summary>
        /// Virtue through Routine are plain strings with no length limit imposed by this type.
        /// </summary>
        [DataMember(Name = "virtue")]
        public string Virtue;
        [DataMember(Name = "vice")]
        public string Vice;
        [DataMember(Name = "desire")]
        public string Desire;
        [DataMember(Name = "fear")]
        public string Fear;
        [DataMember(Name = "speech")]
        public string Speech;
        [DataMember(Name = "secret")]
        public string Secret;
        [DataMember(Name = "routine")]
        public string Routine;
        [DataMember(Name = "wanders")]
        public bool Wanders;
    }
}
