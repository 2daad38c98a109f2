/*
 * Represents the leave_portal reducer call, which carries no arguments, with equality and a BSATN
 * reader/writer. Since there are no fields, every non-null instance equals every other one and all
 * of them hash to 0. The nested BSATN struct creates instances with the parameterless constructor,
 * hands them to ReadFields, writes through WriteFields, and registers a product type with no
 * elements.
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
        public sealed partial class LeavePortal : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<LeavePortal>
        {
            /// <summary>
            /// Because this member is explicit, reading the reducer name requires a cast to
            /// IReducerArgs.
            /// </summary>
            string IReducerArgs.ReducerName => "leave_portal";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            public override string ToString() =>
                $"{nameof(LeavePortal)} {{  }}";
            /// <summary>
            /// All instances hash to 0, which stays consistent with an Equals that finds every
            /// non-null instance equal.
            /// </summary>
            public override int GetHashCode() => 0;

            public bool Equals(LeavePortal that)
            {
                if (that is null)
                {
                    return false;
                }
                // With no fields, a non-null LeavePortal is always equal to this one.
                return true;
            }

            public override bool Equals(object that)
            {
                if (that is null)
                {
                    return false;
                }
                // The as cast maps anything that is not a LeavePortal to null, which then reads as
                // unequal.
                var that_ = that as LeavePortal;
                if (that_ is null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(LeavePortal this_, LeavePortal that)
            {
                // A null operand is handed to object.Equals, so null != null is false and null !=
                // instance is true.
                if (this_ is null || that is null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(LeavePortal this_, LeavePortal that)
            {
                if (this_ is null || that is null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<LeavePortal>
            {
                public LeavePortal Read(BinaryReader reader)
                {
                    var result = new LeavePortal();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(BinaryWriter writer, LeavePortal value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// The empty element array gives a product type with no elements for this
                /// argument-free call.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(
                    SpacetimeDB.BSATN.ITypeRegistrar registrar
                ) =>
                    registrar.RegisterType<LeavePortal>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(
                        new SpacetimeDB.BSATN.AggregateElement[0]
                    ));
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<LeavePortal>.GetAlgebraicType(
                    SpacetimeDB.BSATN.ITypeRegistrar registrar
                ) => GetAlgebraicType(registrar);
            }
        }
    }
}
