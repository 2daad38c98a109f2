/*
 * Matches AccountChar field for field, except that the account string is named Aid and serialized
 * as aid. It links that string to a character Identity with a blob and a signed Created value.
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
    public sealed partial class CharLink
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "aid")]
        public string Aid;
        [DataMember(Name = "character")]
        public Identity Character;
        [DataMember(Name = "blob")]
        public string Blob;
        [DataMember(Name = "created")]
        public long Created;
    }
}
