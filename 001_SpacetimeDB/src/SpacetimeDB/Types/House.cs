/*
 * One house row of the SpacetimeDB data. Each DataMember gives the snake_case column name for its
 * field, so renaming a C# field does not change that name.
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
    public sealed partial class House
    {
        [DataMember(Name = "id")]
        public uint Id;
        [DataMember(Name = "city")]
        public byte City;
        /// <summary>
        /// The position has only X and Z and no height, like the Enemy rows that NetworkManager
        /// keeps on the ground.
        /// </summary>
        [DataMember(Name = "x")]
        public float X;
        [DataMember(Name = "z")]
        public float Z;
        [DataMember(Name = "rent")]
        public ulong Rent;
        [DataMember(Name = "has_owner")]
        public bool HasOwner;
        [DataMember(Name = "owner")]
        public SpacetimeDB.Identity Owner;
        [DataMember(Name = "owner_name")]
        public string OwnerName;
        [DataMember(Name = "paid_until")]
        public ulong PaidUntil;
        [DataMember(Name = "name")]
        public string Name;
        [DataMember(Name = "auto_pay")]
        public bool AutoPay;
    }
}
