/*
 * Associates two strings, Aid and Wrap, in one serializable row under the contract names aid and
 * wrap.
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
    public sealed partial class AccountWrap
    {
        [DataMember(Name = "aid")]
        public string Aid;
        [DataMember(Name = "wrap")]
        public string Wrap;
    }
}
