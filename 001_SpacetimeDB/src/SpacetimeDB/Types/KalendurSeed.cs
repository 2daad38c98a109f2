/*
 * Represents the kalendur_seed reducer call, which carries no arguments, with value equality and a
 * BSATN reader/writer. Because there are no fields, every non-null instance equals every other one
 * and all of them hash to 0. The registered type is a product with zero elements. Read still
 * creates an instance through the parameterless constructor and passes it to ReadFields, and Write
 * still goes through WriteFields, just as the reducers with fields do.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using SpacetimeDB;
using SpacetimeDB.ClientApi;

namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class KalendurSeed : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<KalendurSeed>
        {
            /// <summary>
            /// ReducerName is implemented explicitly, so code has to go through IReducerArgs to
            /// read it.
            /// </summary>
            string IReducerArgs.ReducerName => "kalendur_seed";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            public override string ToString() =>
                $"{nameof(KalendurSeed)} {{  }}";
            /// <summary>
            /// A constant hash keeps equal objects hashing equally, because Equals treats all
            /// non-null instances as equal.
            /// </summary>
            public override int GetHashCode() => 0;

            public bool Equals(KalendurSeed that)
            {
                if (that is null)
                {
                    return false;
                }
                // There are no fields to compare, so any non-null KalendurSeed counts as equal.
                return true;
            }

            public override bool Equals(object that)
            {
                if (that is null)
                {
                    return false;
                }
                var that_ = that as KalendurSeed;
                if (that_ is null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(KalendurSeed this_, KalendurSeed that)
            {
                // object.Equals settles null operands: both null gives true, and exactly one null
                // gives false.
                if (this_ is null || that is null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(KalendurSeed this_, KalendurSeed that)
            {
                if (this_ is null || that is null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<KalendurSeed>
            {
                public KalendurSeed Read(BinaryReader reader)
                {
                    var result = new KalendurSeed();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(BinaryWriter writer, KalendurSeed value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// The empty AggregateElement array registers the argument type as a product with
                /// no elements.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(
                    SpacetimeDB.BSATN.ITypeRegistrar registrar
                ) =>
                    registrar.RegisterType<KalendurSeed>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(
                        new SpacetimeDB.BSATN.AggregateElement[0]
                    ));
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<KalendurSeed>.GetAlgebraicType(
                    SpacetimeDB.BSATN.ITypeRegistrar registrar
                ) => GetAlgebraicType(registrar);
            }
        }
    }
}
