/*
 * Argument record for the "bank_coins" reducer: an unsigned 64-bit Amount and a Deposit flag. The
 * nested BSATN struct creates an instance and passes the reader or writer to ReadFields or
 * WriteFields. It describes the wire shape as a product of a U64 and a Bool, in that order.
 * Equality compares both fields, hashing XORs their hashes, and the operators route null cases
 * through object.Equals.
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
		public sealed partial class BankCoins : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<BankCoins>
		{
		    /// <summary>
		    /// The DataMember names are snake_case, while the product type registered below uses
		    /// the C# names via nameof.
		    /// </summary>
		    [DataMember(Name = "amount")]
		    public ulong Amount;
		    [DataMember(Name = "deposit")]
		    public bool Deposit;

    		public BankCoins(
    		    ulong Amount,
    		    bool Deposit
    		)
    		{
    		    this.Amount = Amount;
    		    this.Deposit = Deposit;
    		}

		    /// <summary>
		    /// Parameterless constructor used by BSATN.Read; both fields start at their defaults, 0
		    /// and false, until ReadFields runs.
		    /// </summary>
		    public BankCoins()
		    {
		    }

		    string IReducerArgs.ReducerName => "bank_coins";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<BankCoins>
            {
                /// <summary>
                /// Shared static serializers, one per field; GetAlgebraicType asks them for the
                /// element types.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U64 AmountRW = new();
                internal static readonly SpacetimeDB.BSATN.Bool DepositRW = new();

                public BankCoins Read(System.IO.BinaryReader reader)
                {
                    var result = new BankCoins();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(System.IO.BinaryWriter writer, BankCoins value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// The element order, Amount then Deposit, defines the product type's layout, so
                /// reordering the entries changes the described shape.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<BankCoins>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new(nameof(Amount), AmountRW.GetAlgebraicType(registrar)),
                        new(nameof(Deposit), DepositRW.GetAlgebraicType(registrar)),
                    }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<BankCoins>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

		    public override string ToString() => $"BankCoins {{ Amount = {SpacetimeDB.BSATN.StringUtil.GenericToString(Amount)}, Deposit = {SpacetimeDB.BSATN.StringUtil.GenericToString(Deposit)} }}";

            public override int GetHashCode()
            {
                int hashCode = 0;
                // XOR combine: for Amount = 5 and Deposit = true, ulong 5 hashes to 5 and true
                // hashes to 1, giving 5 ^ 1 = 4.
                hashCode ^= Amount.GetHashCode();
                hashCode ^= Deposit.GetHashCode();
                return hashCode;
            }

            public bool Equals(BankCoins that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                
                var Amount_equals = Amount.Equals(that.Amount);
                var Deposit_equals = Deposit.Equals(that.Deposit);
                return Amount_equals && Deposit_equals;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }

                // The as cast yields null for any other type, including other Reducer subclasses,
                // so those compare unequal.
                var that_ = that as BankCoins;
                if (((object)that_) == null)
                {
                    return false;
                }

                return Equals(that_);
            }

            public static bool operator ==(BankCoins this_, BankCoins that)
            {
                // Casting to object avoids recursing into this operator. With a null side,
                // object.Equals returns true only when both are null.
                if (((object)this_) == null || ((object)that) == null)
                {
                    return object.Equals(this_, that);
                }

                return this_.Equals(that);
            }

            public static bool operator !=(BankCoins this_, BankCoins that)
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
