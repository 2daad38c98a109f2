/*
 * Represents the leave_house reducer call, which takes no arguments, with equality and a BSATN
 * reader/writer. With no fields, any two non-null instances are equal and every instance hashes to
 * 0, so hashing and Equals agree. The nested BSATN struct still builds instances through the
 * parameterless constructor and ReadFields, writes through WriteFields, and registers an empty
 * product type.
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
        public sealed partial class LeaveHouse : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<LeaveHouse>
        {
            /// <summary>
            /// ReducerName is an explicit interface member, so it is reachable only through an
            /// IReducerArgs reference.
            /// </summary>
            string IReducerArgs.ReducerName => "leave_house";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            public override string ToString() =>
                $"{nameof(LeaveHouse)} {{  }}";
            /// <summary>
            /// The fixed hash of 0 matches Equals, which treats all non-null instances alike.
            /// </summary>
            public override int GetHashCode() => 0;

            public bool Equals(LeaveHouse that)
            {
                if (that is null)
                {
                    return false;
                }
                // Reaching this line means the other side is a non-null LeaveHouse, and with
                // nothing to compare that is enough for equality.
                return true;
            }

            public override bool Equals(object that)
            {
                if (that is null)
                {
                    return false;
                }
                // Any object that is not a LeaveHouse becomes null here and is reported as
                // unequal.
                var that_ = that as LeaveHouse;
                if (that_ is null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(LeaveHouse this_, LeaveHouse that)
            {
                // When either operand is null, object.Equals decides, so only two nulls compare
                // equal.
                if (this_ is null || that is null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(LeaveHouse this_, LeaveHouse that)
            {
                if (this_ is null || that is null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<LeaveHouse>
            {
                public LeaveHouse Read(BinaryReader reader)
                {
                    var result = new LeaveHouse();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(BinaryWriter writer, LeaveHouse value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// The argument type is registered as a product with zero elements, because the
                /// call carries no data.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(
                    SpacetimeDB.BSATN.ITypeRegistrar registrar
                ) =>
                    registrar.RegisterType<LeaveHouse>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(
                        new SpacetimeDB.BSATN.AggregateElement[0]
                    ));
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<LeaveHouse>.GetAlgebraicType(
                    SpacetimeDB.BSATN.ITypeRegistrar registrar
                ) => GetAlgebraicType(registrar);
            }
        }
    }
}
