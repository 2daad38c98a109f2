/*
 * Defines the argument object for the fish_cast reducer, which has no fields at all. Because there
 * is no data, every non-null instance equals every other, hashes to 0, prints as an empty brace
 * pair, and registers as a product type with zero elements. Equals(object), == and != all handle
 * null and foreign types first, then defer to the typed Equals.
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
        public sealed partial class FishCast : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<Reducer.FishCast>
        {
            /// <summary>
            /// Explicit interface member, so the name is reachable only through an IReducerArgs
            /// reference, not on FishCast itself.
            /// </summary>
            string IReducerArgs.ReducerName => "fish_cast";
            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => default(Reducer.FishCast.BSATN);

            public override string ToString() => $"FishCast {{  }}";

            /// <summary>
            /// A constant hash is consistent with Equals, which treats all instances as equal.
            /// </summary>
            public override int GetHashCode() => 0;

            public bool Equals(Reducer.FishCast that)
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
                var other = that as Reducer.FishCast;
                if ((object)other == null)
                {
                    return false;
                }
                return Equals(other);
            }

            /// <summary>
            /// When either side is null, object.Equals decides: null == null is true and null ==
            /// instance is false; otherwise the typed Equals runs.
            /// </summary>
            public static bool operator ==(Reducer.FishCast this_, Reducer.FishCast that)
            {
                if ((object)this_ == null || (object)that == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(Reducer.FishCast this_, Reducer.FishCast that)
            {
                if ((object)this_ == null || (object)that == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly struct BSATN : IReadWrite<Reducer.FishCast>
            {
                /// <summary>
                /// Builds through the parameterless constructor, then ReadFields fills the instance
                /// from the reader.
                /// </summary>
                public Reducer.FishCast Read(BinaryReader reader)
                {
                    var ret = new Reducer.FishCast();
                    ret.ReadFields(reader);
                    return ret;
                }

                public void Write(BinaryWriter writer, Reducer.FishCast value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// The element array is empty, so the registered type is a product with no members.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) =>
                    registrar.RegisterType<Reducer.FishCast>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                    }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<Reducer.FishCast>.GetAlgebraicType(ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
        }
    }
}
