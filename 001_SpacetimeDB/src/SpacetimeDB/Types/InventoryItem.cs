/*
 * Holds one inventory record (id, owner identity, key text, quantity, durability, equipped flag
 * and enchant) as a value compared field by field, and converts it to and from the BSATN binary
 * format. The nested BSATN struct is the serializer that GetSerializer hands out. Its Read creates
 * an empty item and has ReadFields fill it, and its Write passes to WriteFields. Its
 * GetAlgebraicType registers a product type listing the seven fields in declaration order.
 * Hashing, Equals and both operators use those same seven fields, so items that compare equal also
 * hash alike.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using SpacetimeDB;
using SpacetimeDB.BSATN;
namespace SpacetimeDB.Types
{
    [SpacetimeDB.Type]
    [DataContract]
    public sealed partial class InventoryItem : IEquatable<InventoryItem>, SpacetimeDB.BSATN.IStructuralReadWrite
    {
        [DataMember(Name = "id")]
        public ulong Id;
        [DataMember(Name = "owner")]
        public SpacetimeDB.Identity Owner;
        [DataMember(Name = "key")]
        public string Key;
        [DataMember(Name = "qty")]
        public uint Qty;
        [DataMember(Name = "durability")]
        public int Durability;
        [DataMember(Name = "equipped")]
        public bool Equipped;
        [DataMember(Name = "enchant")]
        public int Enchant;
        public InventoryItem(ulong Id, SpacetimeDB.Identity Owner, string Key, uint Qty, int Durability, bool Equipped, int Enchant)
        {
            this.Id = Id;
            this.Owner = Owner;
            this.Key = Key;
            this.Qty = Qty;
            this.Durability = Durability;
            this.Equipped = Equipped;
            this.Enchant = Enchant;
        }
        /// <summary>
        /// Used by the BSATN reader before fields are filled, and sets Key so a fresh item never
        /// starts with a null string.
        /// </summary>
        public InventoryItem()
        {
            this.Key = "";
        }
        /// <summary>
        /// Each call returns a new BSATN struct, which holds no per-instance state because all its
        /// field serializers are static.
        /// </summary>
        object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
        public override string ToString() => $"InventoryItem {{ Id = {SpacetimeDB.BSATN.StringUtil.GenericToString(Id)}, Owner = {SpacetimeDB.BSATN.StringUtil.GenericToString(Owner)}, Key = {SpacetimeDB.BSATN.StringUtil.GenericToString(Key)}, Qty = {SpacetimeDB.BSATN.StringUtil.GenericToString(Qty)}, Durability = {SpacetimeDB.BSATN.StringUtil.GenericToString(Durability)}, Equipped = {SpacetimeDB.BSATN.StringUtil.GenericToString(Equipped)}, Enchant = {SpacetimeDB.BSATN.StringUtil.GenericToString(Enchant)} }}";
        public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<InventoryItem>
        {
            internal static readonly SpacetimeDB.BSATN.U64 IdRW = new();
            internal static readonly SpacetimeDB.Identity.BSATN OwnerRW = new();
            internal static readonly SpacetimeDB.BSATN.String KeyRW = new();
            internal static readonly SpacetimeDB.BSATN.U32 QtyRW = new();
            internal static readonly SpacetimeDB.BSATN.I32 DurabilityRW = new();
            internal static readonly SpacetimeDB.BSATN.Bool EquippedRW = new();
            internal static readonly SpacetimeDB.BSATN.I32 EnchantRW = new();
            /// <summary>
            /// Read depends on the parameterless constructor, so Key is non-null until ReadFields
            /// overwrites it.
            /// </summary>
            public InventoryItem Read(BinaryReader reader)
            {
                var item = new InventoryItem();
                item.ReadFields(reader);
                return item;
            }
            public void Write(BinaryWriter writer, InventoryItem value)
            {
                value.WriteFields(writer);
            }
            /// <summary>
            /// The element order here mirrors the field declarations and names each element with
            /// nameof, so renaming a field renames its schema element.
            /// </summary>
            public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<InventoryItem>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
            {
                new(nameof(Id), IdRW.GetAlgebraicType(registrar)),
                new(nameof(Owner), OwnerRW.GetAlgebraicType(registrar)),
                new(nameof(Key), KeyRW.GetAlgebraicType(registrar)),
                new(nameof(Qty), QtyRW.GetAlgebraicType(registrar)),
                new(nameof(Durability), DurabilityRW.GetAlgebraicType(registrar)),
                new(nameof(Equipped), EquippedRW.GetAlgebraicType(registrar)),
                new(nameof(Enchant), EnchantRW.GetAlgebraicType(registrar)),
            }));
            /// <summary>
            /// The explicit interface member forwards to the public overload, so both paths go
            /// through the registrar the same way.
            /// </summary>
            SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<InventoryItem>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
        }
        /// <summary>
        /// XOR means fields of the same type can swap without changing the hash; for example,
        /// Durability 3 with Enchant 5 hashes like Durability 5 with Enchant 3. Such collisions are
        /// allowed because Equals still compares every field.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode() ^ Owner.GetHashCode() ^ (Key == null ? 0 : Key.GetHashCode()) ^ Qty.GetHashCode() ^ Durability.GetHashCode() ^ Equipped.GetHashCode() ^ Enchant.GetHashCode();
        }
        public bool Equals(InventoryItem that)
        {
            if (((object)that) == null)
            {
                return false;
            }
            // Key is compared with a null check so an item whose Key was set to null by the full
            // constructor still compares without throwing.
            return Id.Equals(that.Id) && Owner.Equals(that.Owner) && (Key == null ? that.Key == null : Key.Equals(that.Key)) && Qty.Equals(that.Qty) && Durability.Equals(that.Durability) && Equipped.Equals(that.Equipped) && Enchant.Equals(that.Enchant);
        }
        public override bool Equals(object that)
        {
            if (that == null)
            {
                return false;
            }
            // The as cast yields null for any other type, so comparing with a non-InventoryItem
            // returns false rather than throwing.
            var that_ = that as InventoryItem;
            if (((object)that_) == null)
            {
                return false;
            }
            return Equals(that_);
        }
        public static bool operator ==(InventoryItem this_, InventoryItem that)
        {
            // The casts to object keep these null tests from calling this operator again. Two
            // nulls give true through object.Equals, and one null gives false.
            if ((((object)this_) == null) || (((object)that) == null))
            {
                return object.Equals(this_, that);
            }
            return this_.Equals(that);
        }
        /// <summary>
        /// Mirrors the == operator with the same null handling and negates each result.
        /// </summary>
        public static bool operator !=(InventoryItem this_, InventoryItem that)
        {
            if ((((object)this_) == null) || (((object)that) == null))
            {
                return !object.Equals(this_, that);
            }
            return !this_.Equals(that);
        }
    }
}
