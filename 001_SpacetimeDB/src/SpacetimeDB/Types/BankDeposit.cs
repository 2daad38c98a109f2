/*
 * Argument record for the "bank_deposit" reducer: a 64-bit InvId and a 32-bit Qty. The nested
 * BSATN struct reads by creating a default instance and calling ReadFields, and writes by calling
 * WriteFields. It registers a product of a U64 and a U32, in that order. Equality compares both
 * fields, the hash XORs them, and == and != handle null before calling Equals.
 */
using JetBrains.Annotations;
using SpacetimeDB;
using SpacetimeDB.BSATN;
using SpacetimeDB.ClientApi;
using System;
using System.Runtime.Serialization;

namespace SpacetimeDB.Types
{
	public abstract partial class Reducer
	{
	    [SpacetimeDB.Type]
	    [DataContract]
		public sealed partial class BankDeposit : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<BankDeposit>
		{
		    [DataMember(Name = "inv_id")]
		    public ulong InvId;
		    /// <summary>
		    /// Qty is a uint, so the type itself rules out negative quantities; the largest value
		    /// is 4294967295.
		    /// </summary>
		    [DataMember(Name = "qty")]
		    public uint Qty;

    		public BankDeposit(
    		    ulong InvId,
    		    uint Qty
    		)
    		{
    		    this.InvId = InvId;
    		    this.Qty = Qty;
    		}

		    /// <summary>
		    /// Used by BSATN.Read before ReadFields fills the fields; until then InvId and Qty are
		    /// both 0.
		    /// </summary>
		    public BankDeposit()
		    {
		    }

		    string IReducerArgs.ReducerName => "bank_deposit";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<BankDeposit>
            {
                /// <summary>
                /// One static serializer per field, reused for every registration of this type.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U64 InvIdRW = new();
                internal static readonly SpacetimeDB.BSATN.U32 QtyRW = new();

                public BankDeposit Read(System.IO.BinaryReader reader)
                {
                    var result = new BankDeposit();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(System.IO.BinaryWriter writer, BankDeposit value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// The registrar receives a factory lambda. Because the element names come from
                /// nameof, they are "InvId" and "Qty", not the DataMember names.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<BankDeposit>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new(nameof(InvId), InvIdRW.GetAlgebraicType(registrar)),
                        new(nameof(Qty), QtyRW.GetAlgebraicType(registrar)),
                    }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<BankDeposit>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

		    public override string ToString() => $"BankDeposit {{ InvId = {SpacetimeDB.BSATN.StringUtil.GenericToString(InvId)}, Qty = {SpacetimeDB.BSATN.StringUtil.GenericToString(Qty)} }}";

            public override int GetHashCode()
            {
                int hashCode = 0;
                // XOR of the field hashes: InvId = 3 hashes to 3 and Qty = 3 hashes to 3, so 3 ^ 3
                // = 0. Whenever InvId equals Qty, the hash is 0.
                hashCode ^= InvId.GetHashCode();
                hashCode ^= Qty.GetHashCode();
                return hashCode;
            }

            public bool Equals(BankDeposit that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                
                var InvId_equals = InvId.Equals(that.InvId);
                var Qty_equals = Qty.Equals(that.Qty);
                return InvId_equals && Qty_equals;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }

                // A non-BankDeposit argument becomes null here and compares unequal.
                var that_ = that as BankDeposit;
                if (((object)that_) == null)
                {
                    return false;
                }

                return Equals(that_);
            }

            public static bool operator ==(BankDeposit this_, BankDeposit that)
            {
                if (((object)this_) == null || ((object)that) == null)
                {
                    return object.Equals(this_, that);
                }

                return this_.Equals(that);
            }

            public static bool operator !=(BankDeposit this_, BankDeposit that)
            {
                // Object casts keep the null test from calling this operator recursively. With one
                // null side, the result is true unless both sides are null.
                if (((object)this_) == null || ((object)that) == null)
                {
                    return !object.Equals(this_, that);
                }

                return !this_.Equals(that);
            }
		}
	}
}
