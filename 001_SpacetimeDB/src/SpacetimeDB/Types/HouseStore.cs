/*
 * Gives a reducer call with two values, InvId and Qty, value equality and a BSATN reader/writer.
 * Equals compares both fields, GetHashCode mixes them, and the == and != operators send non-null
 * pairs through Equals while object.Equals settles any case with a null operand. The nested BSATN
 * struct reads by building an empty instance and handing it to ReadFields, writes through
 * WriteFields, and describes the layout to a type registrar as an InvId element followed by a Qty
 * element.
 */
using System;
using System.IO;
using SpacetimeDB;
using SpacetimeDB.ClientApi;

namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        public sealed partial class HouseStore : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<HouseStore>
        {
            public override int GetHashCode()
            {
                // XOR of the two field hashes keeps equal objects hashing equally. Equal numbers
                // cancel out: InvId 5 with Qty 5 gives 5 ^ 5 = 0, the same hash as InvId 0 with
                // Qty 0, so such pairs fall back on Equals to be told apart.
                var hashCode = InvId.GetHashCode();
                hashCode = hashCode ^ Qty.GetHashCode();
                return hashCode;
            }

            public bool Equals(HouseStore that)
            {
                if (that is null)
                {
                    return false;
                }
                return InvId.Equals(that.InvId) && Qty.Equals(that.Qty);
            }

            public override bool Equals(object that)
            {
                if (that is null)
                {
                    return false;
                }
                // The as cast yields null for any other type, including other Reducer subclasses,
                // so those compare unequal instead of throwing.
                var that_ = that as HouseStore;
                if (that_ is null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(HouseStore this_, HouseStore that)
            {
                // With a null operand, object.Equals returns true only when both are null, so
                // Equals is never called on a null receiver.
                if (this_ is null || that is null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(HouseStore this_, HouseStore that)
            {
                if (this_ is null || that is null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<HouseStore>
            {
                /// <summary>
                /// These are static, so every BSATN value shares one unsigned 64-bit and one
                /// unsigned 32-bit reader/writer, and the struct itself holds no state.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U64 InvIdRW = new();
                internal static readonly SpacetimeDB.BSATN.U32 QtyRW = new();

                public HouseStore Read(BinaryReader reader)
                {
                    var result = new HouseStore();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(BinaryWriter writer, HouseStore value)
                {
                    value.WriteFields(writer);
                }

                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(
                    SpacetimeDB.BSATN.ITypeRegistrar registrar
                ) =>
                    registrar.RegisterType<HouseStore>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new SpacetimeDB.BSATN.AggregateElement(
                            nameof(InvId),
                            InvIdRW.GetAlgebraicType(registrar)
                        ),
                        new SpacetimeDB.BSATN.AggregateElement(
                            nameof(Qty),
                            QtyRW.GetAlgebraicType(registrar)
                        )
                    }));
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<HouseStore>.GetAlgebraicType(
                    SpacetimeDB.BSATN.ITypeRegistrar registrar
                ) => GetAlgebraicType(registrar);
            }
        }
    }
}
