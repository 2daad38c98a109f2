/*
 * Represents the gm_clear_summons reducer call, which carries no arguments. Its ReadFields and
 * WriteFields read and write nothing, so an instance takes zero bytes in the stream. Every
 * non-null instance is equal to every other.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using SpacetimeDB;
using SpacetimeDB.BSATN;
using SpacetimeDB.ClientApi;

namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class GmClearSummons : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<Reducer.GmClearSummons>
        {
            string IReducerArgs.ReducerName => "gm_clear_summons";
            /// <summary>
            /// Empty body: nothing is consumed from the reader.
            /// </summary>
            public void ReadFields(System.IO.BinaryReader reader)
            {
            }

            /// <summary>
            /// Empty body: nothing is written.
            /// </summary>
            public void WriteFields(System.IO.BinaryWriter writer)
            {
            }

            /// <summary>
            /// Returns a default value of the nested BSATN struct as the serializer.
            /// </summary>
            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => default(Reducer.GmClearSummons.BSATN);

            public override string ToString() => $"GmClearSummons {{  }}";

            /// <summary>
            /// Constant hash, consistent with every instance being equal.
            /// </summary>
            public override int GetHashCode() => 0;

            public bool Equals(Reducer.GmClearSummons that)
            {
                if ((object)that == null)
                {
                    return false;
                }
                return true;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                var other = that as Reducer.GmClearSummons;
                if ((object)other == null)
                {
                    return false;
                }
                return Equals(other);
            }

            /// <summary>
            /// object.Equals handles null operands: both null is true, and one null is false.
            /// </summary>
            public static bool operator ==(Reducer.GmClearSummons this_, Reducer.GmClearSummons that)
            {
                if ((object)this_ == null || (object)that == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }
        }
    }
}
