/*
 * Argument record for the "buy_rep_item" reducer, carrying a single string Key. The nested BSATN
 * struct reads through a default instance and ReadFields, writes through WriteFields, and
 * registers a one-element product with a String type. Equals, GetHashCode and the operators all
 * depend on Key, with null handled explicitly.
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
		public sealed partial class BuyRepItem : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<BuyRepItem>
		{
		    [DataMember(Name = "key")]
		    public string Key;

    		public BuyRepItem(
    		    string Key
    		)
    		{
    		    this.Key = Key;
    		}

		    /// <summary>
		    /// Key begins as an empty string, not null, before BSATN.Read calls ReadFields.
		    /// </summary>
		    public BuyRepItem()
		    {
		        Key = "";
		    }

		    /// <summary>
		    /// Reached only through an IReducerArgs reference, since it is an explicit interface
		    /// member.
		    /// </summary>
		    string IReducerArgs.ReducerName => "buy_rep_item";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<BuyRepItem>
            {
                /// <summary>
                /// Static String serializer that supplies the element type for Key.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.String KeyRW = new();

                public BuyRepItem Read(System.IO.BinaryReader reader)
                {
                    var result = new BuyRepItem();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(System.IO.BinaryWriter writer, BuyRepItem value)
                {
                    value.WriteFields(writer);
                }

                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<BuyRepItem>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new(nameof(Key), KeyRW.GetAlgebraicType(registrar)),
                    }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<BuyRepItem>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

		    public override string ToString() => $"BuyRepItem {{ Key = {SpacetimeDB.BSATN.StringUtil.GenericToString(Key)} }}";

            public override int GetHashCode()
            {
                int hashCode = 0;
                // A null Key hashes to 0; otherwise the hash is the string's own.
                hashCode ^= Key == null ? 0 : Key.GetHashCode();
                return hashCode;
            }

            public bool Equals(BuyRepItem that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                
                // Both null counts as equal; null against "" does not.
                var Key_equals = Key != null ? Key.Equals(that.Key) : that.Key == null;
                return Key_equals;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }

                // The as cast gives null for other types, which then compare unequal.
                var that_ = that as BuyRepItem;
                if (((object)that_) == null)
                {
                    return false;
                }

                return Equals(that_);
            }

            public static bool operator ==(BuyRepItem this_, BuyRepItem that)
            {
                // Casting to object avoids recursing into this operator. With a null side, the
                // answer is true only when both sides are null.
                if (((object)this_) == null || ((object)that) == null)
                {
                    return object.Equals(this_, that);
                }

                return this_.Equals(that);
            }

            public static bool operator !=(BuyRepItem this_, BuyRepItem that)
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
