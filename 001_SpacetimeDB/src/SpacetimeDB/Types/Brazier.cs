/*
 * Describes one brazier row: a byte id, a byte element code, a lit flag and a ulong LitUntilTick.
 * Because Id is a byte, at most 256 distinct ids (0 to 255) fit.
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
    public sealed partial class Brazier
    {
        [DataMember(Name = "id")]
        public byte Id;
        [DataMember(Name = "element")]
        public byte Element;
        /// <summary>
        /// Lit and LitUntilTick are stored independently, so the serialized row keeps both whatever
        /// their values.
        /// </summary>
        [DataMember(Name = "lit")]
        public bool Lit;
        [DataMember(Name = "lit_until_tick")]
        public ulong LitUntilTick;
    }
}
