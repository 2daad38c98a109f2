/*
 * Holds one player's bank row: a copper balance, a slot count, a debt amount and three ulong
 * tick-style fields, all keyed by the player Identity.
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
    public sealed partial class BankAccount
    {
        [DataMember(Name = "player")]
        public SpacetimeDB.Identity Player;
        /// <summary>
        /// Copper and Debt are separate unsigned fields, so neither value can go below zero.
        /// </summary>
        [DataMember(Name = "copper")]
        public ulong Copper;
        [DataMember(Name = "slots")]
        public uint Slots;
        [DataMember(Name = "debt")]
        public ulong Debt;
        /// <summary>
        /// LastTax, DebtSince and LastSeen are all ulong and can be compared directly with each
        /// other.
        /// </summary>
        [DataMember(Name = "last_tax")]
        public ulong LastTax;
        [DataMember(Name = "debt_since")]
        public ulong DebtSince;
        [DataMember(Name = "last_seen")]
        public ulong LastSeen;
    }
}
