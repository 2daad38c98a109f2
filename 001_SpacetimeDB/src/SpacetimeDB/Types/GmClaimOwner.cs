/*
 * Represents the gm_claim_owner reducer call, which takes no arguments. With no fields, all
 * non-null instances are equal and share hash 0, ToString prints an empty field list, and the
 * registered type is a product with no elements. Reading and writing go through the nested BSATN
 * struct, which constructs an instance and delegates to its ReadFields and WriteFields.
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
        public sealed partial class GmClaimOwner : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<Reducer.GmClaimOwner>
        {
            /// <summary>
            /// Explicit IReducerArgs member, so it can be read only through that interface.
            /// </summary>
            string IReducerArgs.ReducerName => "gm_claim_owner";
            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => default(Reducer.GmClaimOwner.BSATN);

            public override string ToString() => $"GmClaimOwner {{  }}";

            /// <summary>
            /// A constant 0 is consistent with Equals, which treats every instance as equal.
            /// </summary>
            public override int GetHashCode() => 0;

            public bool Equals(Reducer.GmClaimOwner that)
            {
                if ((object)that == null)
                {
                    return false;
                }
                // There are no fields to compare, so any non-null argument is equal.
                return true;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                var other = that as Reducer.GmClaimOwner;
                if ((object)other == null)
                {
                    return false;
                }
                return Equals(other);
            }

            /// <summary>
            /// If either side is null, object.Equals returns true only when both are null.
            /// </summary>
            public static bool operator ==(Reducer.GmClaimOwner this_, Reducer.GmClaimOwner that)
            {
                if ((object)this_ == null || (object)that == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            /// <summary>
            /// Inverse of ==, with the same null handling.
            /// </summary>
            public static bool operator !=(Reducer.GmClaimOwner this_, Reducer.GmClaimOwner that)
            {
                if ((object)this_ == null || (object)that == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly struct BSATN : IReadWrite<Reducer.GmClaimOwner>
            {
                /// <summary>
                /// The instance is created and passed to ReadFields, the same way as for the
                /// reducer argument types that have fields.
                /// </summary>
                public Reducer.GmClaimOwner Read(BinaryReader reader)
                {
                    var ret = new Reducer.GmClaimOwner();
                    ret.ReadFields(reader);
                    return ret;
                }

                public void Write(BinaryWriter writer, Reducer.GmClaimOwner value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// The element list is empty, giving a product with zero members.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) =>
                    registrar.RegisterType<Reducer.GmClaimOwner>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                    }));

                /// <summary>
                /// Forwards to the public overload.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<Reducer.GmClaimOwner>.GetAlgebraicType(ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
        }
    }
}
