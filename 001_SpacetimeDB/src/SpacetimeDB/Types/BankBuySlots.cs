/*
 * Argument record for the "bank_buy_slots" reducer, which has no fields. Its nested BSATN struct
 * serializes it by calling ReadFields and WriteFields, and neither of them touches any bytes. The
 * struct also registers an empty product type. Equality, hashing and the == and != operators treat
 * any two non-null instances as equal, and a null as equal only to another null.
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
		public sealed partial class BankBuySlots : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<BankBuySlots>
		{
		    /// <summary>
		    /// Explicit interface member, so this name is reachable only through an IReducerArgs
		    /// reference, not on the class itself.
		    /// </summary>
		    string IReducerArgs.ReducerName => "bank_buy_slots";

		    /// <summary>
		    /// Reads nothing: the argument list is empty, so decoding consumes no bytes from the
		    /// reader.
		    /// </summary>
		    public void ReadFields(System.IO.BinaryReader reader)
		    {
		    }

		    /// <summary>
		    /// Writes nothing, so an encoded instance has zero length.
		    /// </summary>
		    public void WriteFields(System.IO.BinaryWriter writer)
		    {
		    }

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<BankBuySlots>
            {
                public BankBuySlots Read(System.IO.BinaryReader reader)
                {
                    // Read builds a default instance first and then lets ReadFields fill it, the
                    // same two-step path used by the reducers that have fields.
                    var result = new BankBuySlots();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(System.IO.BinaryWriter writer, BankBuySlots value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// The empty element array registers a product type with no members.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<BankBuySlots>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                    }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<BankBuySlots>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

		    public override string ToString() => $"BankBuySlots {{  }}";

            public override int GetHashCode()
            {
                // With no fields, every instance hashes to 0, which matches Equals returning true
                // for any non-null pair.
                return 0;
            }

            public bool Equals(BankBuySlots that)
            {
                if (((object)that) == null)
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

                var that_ = that as BankBuySlots;
                if (((object)that_) == null)
                {
                    return false;
                }

                return Equals(that_);
            }

            public static bool operator ==(BankBuySlots this_, BankBuySlots that)
            {
                // Casting to object forces a plain reference null check, because comparing with ==
                // here would call this operator again. If either side is null, object.Equals is
                // true only when both are.
                if (((object)this_) == null || ((object)that) == null)
                {
                    return object.Equals(this_, that);
                }

                return this_.Equals(that);
            }

            public static bool operator !=(BankBuySlots this_, BankBuySlots that)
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
