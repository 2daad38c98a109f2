/*
 * Argument record for the "buy_item" reducer: NpcId and ItemKey strings plus a 32-bit Qty. The
 * nested BSATN struct reads by building a default instance and calling ReadFields, and writes with
 * WriteFields. It registers a product of String, String and U32 in declaration order. Equality
 * compares all three fields and treats two null strings as equal, while the hash XORs the field
 * hashes with a null string counted as 0. The == and != operators deal with null sides before
 * calling Equals.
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
		public sealed partial class BuyItem : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<BuyItem>
		{
		    [DataMember(Name = "npc_id")]
		    public string NpcId;
		    [DataMember(Name = "item_key")]
		    public string ItemKey;
		    [DataMember(Name = "qty")]
		    public uint Qty;

    		/// <summary>
    		/// The strings may be passed as null; equality and hashing below allow for that.
    		/// </summary>
    		public BuyItem(
    		    string NpcId,
    		    string ItemKey,
    		    uint Qty
    		)
    		{
    		    this.NpcId = NpcId;
    		    this.ItemKey = ItemKey;
    		    this.Qty = Qty;
    		}

		    /// <summary>
		    /// The strings start empty rather than null, and Qty starts at 0, until ReadFields
		    /// fills them.
		    /// </summary>
		    public BuyItem()
		    {
		        NpcId = "";
		        ItemKey = "";
		    }

		    string IReducerArgs.ReducerName => "buy_item";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<BuyItem>
            {
                /// <summary>
                /// Static serializers, one per field, shared by every registration of this type.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.String NpcIdRW = new();
                internal static readonly SpacetimeDB.BSATN.String ItemKeyRW = new();
                internal static readonly SpacetimeDB.BSATN.U32 QtyRW = new();

                public BuyItem Read(System.IO.BinaryReader reader)
                {
                    var result = new BuyItem();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(System.IO.BinaryWriter writer, BuyItem value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// The element order NpcId, ItemKey, Qty sets the product layout. The names come
                /// from nameof, not from the snake_case DataMember names.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<BuyItem>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new(nameof(NpcId), NpcIdRW.GetAlgebraicType(registrar)),
                        new(nameof(ItemKey), ItemKeyRW.GetAlgebraicType(registrar)),
                        new(nameof(Qty), QtyRW.GetAlgebraicType(registrar)),
                    }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<BuyItem>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

		    public override string ToString() => $"BuyItem {{ NpcId = {SpacetimeDB.BSATN.StringUtil.GenericToString(NpcId)}, ItemKey = {SpacetimeDB.BSATN.StringUtil.GenericToString(ItemKey)}, Qty = {SpacetimeDB.BSATN.StringUtil.GenericToString(Qty)} }}";

            public override int GetHashCode()
            {
                int hashCode = 0;
                // Because XOR is symmetric, swapping the two strings leaves the hash unchanged:
                // NpcId "a" with ItemKey "b" hashes the same as "b" with "a", though Equals tells
                // them apart.
                hashCode ^= NpcId == null ? 0 : NpcId.GetHashCode();
                hashCode ^= ItemKey == null ? 0 : ItemKey.GetHashCode();
                hashCode ^= Qty.GetHashCode();
                return hashCode;
            }

            public bool Equals(BuyItem that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                
                // Null-aware comparison: both null counts as equal, one null as unequal.
                var NpcId_equals = NpcId != null ? NpcId.Equals(that.NpcId) : that.NpcId == null;
                var ItemKey_equals = ItemKey != null ? ItemKey.Equals(that.ItemKey) : that.ItemKey == null;
                var Qty_equals = Qty.Equals(that.Qty);
                return NpcId_equals && ItemKey_equals && Qty_equals;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }

                // Any object that is not a BuyItem becomes null here and compares unequal.
                var that_ = that as BuyItem;
                if (((object)that_) == null)
                {
                    return false;
                }

                return Equals(that_);
            }

            public static bool operator ==(BuyItem this_, BuyItem that)
            {
                // Object casts stop the null test from calling this operator again. A null side
                // yields true only if both sides are null.
                if (((object)this_) == null || ((object)that) == null)
                {
                    return object.Equals(this_, that);
                }

                return this_.Equals(that);
            }

            public static bool operator !=(BuyItem this_, BuyItem that)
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
