/*
 * Argument record for the "buy_insurance" reducer, which has no fields. The nested BSATN struct
 * reads and writes by calling ReadFields and WriteFields, which move no bytes. It registers a
 * product type with no elements. All non-null instances are equal and hash to 0, and the operators
 * handle null before calling Equals.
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
		public sealed partial class BuyInsurance : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<BuyInsurance>
		{
		    /// <summary>
		    /// Explicit interface implementation, so callers see this name only through
		    /// IReducerArgs.
		    /// </summary>
		    string IReducerArgs.ReducerName => "buy_insurance";

		    /// <summary>
		    /// Empty body: there are no arguments to decode, so the reader position stays
		    /// unchanged.
		    /// </summary>
		    public void ReadFields(System.IO.BinaryReader reader)
		    {
		    }

		    /// <summary>
		    /// Empty body: encoding produces no bytes.
		    /// </summary>
		    public void WriteFields(System.IO.BinaryWriter writer)
		    {
		    }

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<BuyInsurance>
            {
                public BuyInsurance Read(System.IO.BinaryReader reader)
                {
                    // Creating an instance and then calling ReadFields follows the same path as
                    // the reducers that do have fields.
                    var result = new BuyInsurance();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(System.IO.BinaryWriter writer, BuyInsurance value)
                {
                    value.WriteFields(writer);
                }

                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<BuyInsurance>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                    }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<BuyInsurance>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

		    /// <summary>
		    /// Prints "BuyInsurance {  }"; the doubled braces are escapes for literal braces.
		    /// </summary>
		    public override string ToString() => $"BuyInsurance {{  }}";

            public override int GetHashCode()
            {
                return 0;
            }

            public bool Equals(BuyInsurance that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                
                // There are no fields to compare, so any non-null BuyInsurance equals this one.
                return true;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }

                var that_ = that as BuyInsurance;
                if (((object)that_) == null)
                {
                    return false;
                }

                return Equals(that_);
            }

            public static bool operator ==(BuyInsurance this_, BuyInsurance that)
            {
                // Object casts prevent this operator from calling itself. With a null side,
                // object.Equals is true only when both sides are null.
                if (((object)this_) == null || ((object)that) == null)
                {
                    return object.Equals(this_, that);
                }

                return this_.Equals(that);
            }

            public static bool operator !=(BuyInsurance this_, BuyInsurance that)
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
