/*
 * Stores one row linking an account string to a character Identity, together with a string payload
 * and a creation value, for BSATN and DataContract serialization.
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
    public sealed partial class AccountChar
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "account")]
        public string Account;
        [DataMember(Name = "character")]
        public Identity Character;
        [DataMember(Name = "blob")]
        public string Blob;
        /// <summary>
        /// Created is a signed long, unlike the unsigned ulong Tick fields found on other rows.
        /// </summary>
        [DataMember(Name = "created")]
        public long Created;
    }
}
