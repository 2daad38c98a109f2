/*
 * Argument record for the "bank_withdraw" reducer, holding one 64-bit BankId. The nested BSATN
 * struct reads by creating a default instance and calling ReadFields, writes through WriteFields,
 * and registers a single-element product type. Equality, hashing and the operators all depend on
 * BankId alone.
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
		public sealed partial class BankWithdraw : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<BankWithdraw>
		{
		    [DataMember(Name = "bank_id")]
		    public ulong BankId;

    		public BankWithdraw(
    		    ulong BankId
    		)
    		{
    		    this.BankId = BankId;
    		}

		    /// <summary>
		    /// Leaves BankId at 0 until BSATN.Read has ReadFields fill it.
		    /// </summary>
		    public BankWithdraw()
		    {
		    }

		    string IReducerArgs.ReducerName => "bank_withdraw";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<BankWithdraw>
            {
                /// <summary>
                /// Static serializer for BankId, queried by GetAlgebraicType for the element type.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U64 BankIdRW = new();

                public BankWithdraw Read(System.IO.BinaryReader reader)
                {
                    var result = new BankWithdraw();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(System.IO.BinaryWriter writer, BankWithdraw value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Registers a product with one element, named "BankId" through nameof and typed by
                /// the U64 serializer.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<BankWithdraw>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new(nameof(BankId), BankIdRW.GetAlgebraicType(registrar)),
                    }));

                /// <summary>
                /// Explicit interface form that forwards to the public overload and returns its Ref
                /// as the interface's AlgebraicType.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<BankWithdraw>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

		    public override string ToString() => $"BankWithdraw {{ BankId = {SpacetimeDB.BSATN.StringUtil.GenericToString(BankId)} }}";

            public override int GetHashCode()
            {
                int hashCode = 0;
                // XOR into 0 leaves the ulong hash unchanged, and that hash folds the high and low
                // 32 bits together. So BankId = 4294967297, whose high and low words are both 1,
                // hashes to 1 ^ 1 = 0, the same as BankId = 0.
                hashCode ^= BankId.GetHashCode();
                return hashCode;
            }

            public bool Equals(BankWithdraw that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                
                var BankId_equals = BankId.Equals(that.BankId);
                return BankId_equals;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }

                // Other types, including other reducers, become null here and compare unequal.
                var that_ = that as BankWithdraw;
                if (((object)that_) == null)
                {
                    return false;
                }

                return Equals(that_);
            }

            public static bool operator ==(BankWithdraw this_, BankWithdraw that)
            {
                // Object casts avoid re-entering this operator. With a null side, the result is
                // true only when both sides are null.
                if (((object)this_) == null || ((object)that) == null)
                {
                    return object.Equals(this_, that);
                }

                return this_.Equals(that);
            }

            public static bool operator !=(BankWithdraw this_, BankWithdraw that)
            {
                if (((object)this_) == null || ((object)that) == null)
                {
                    return !object.Equals(this_, that);
                }

                return !this_.Equals(that);
            }
		}
	}
}
