/*
 * Holds the argument records for several reducers, each a sealed class nested in Reducer whose
 * public fields carry that call's arguments and whose ReducerName reports the reducer's name. Each
 * class pairs with a nested BSATN struct: Read builds an instance with the parameterless
 * constructor and hands it to ReadFields, Write passes the value to WriteFields, and
 * GetAlgebraicType registers a product type with one element per field, listed in declaration
 * order. Equality is by value over all fields, with a null-aware path for strings, and the hash
 * XORs the field hashes. Objects of different argument classes never compare equal, even when
 * their field values match.
 */
namespace SpacetimeDB.Types {
    public abstract partial class Reducer {
        public sealed partial class TradeAnswer : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<TradeAnswer>
        {
            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<TradeAnswer>
            {
                
                /// <summary>
                /// Builds an empty TradeAnswer with the parameterless constructor and lets its
                /// ReadFields consume the instance's bytes from the reader; the filled object is
                /// returned.
                /// </summary>
                public TradeAnswer Read(System.IO.BinaryReader reader)
                {
                    var result = new TradeAnswer();
                    result.ReadFields(reader);
                    return result;
                }
            
                /// <summary>
                /// Serialization is delegated entirely to the value's WriteFields, so the bytes
                /// written come from the instance itself and not from this struct.
                /// </summary>
                public void Write(System.IO.BinaryWriter writer, TradeAnswer value) {
                    value.WriteFields(writer);
                }
            
                /// <summary>
                /// Registers TradeAnswer as a product with an empty element array, so the schema
                /// describes a value with zero fields; the registrar receives a factory lambda and
                /// returns a Ref to the registered type.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<TradeAnswer>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[
                    ]
                    {
                    }));

                /// <summary>
                /// Explicit implementation that satisfies the interface member, typed as the base
                /// AlgebraicType, by forwarding to the public overload, so both routes register
                /// through the same factory.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<TradeAnswer>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
        }

        [SpacetimeDB.TypeAttribute]
        [System.Runtime.Serialization.DataContract]
        public sealed partial class TradeOfferItem : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<TradeOfferItem>
        {
            /// <summary>
            /// Serialized under the contract name "to_name", but the schema element below uses the
            /// C# field name ToName; the parameterless constructor starts it as an empty string
            /// rather than null.
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "to_name")]
            public string ToName;
            /// <summary>
            /// Unsigned 64-bit, so any value from 0 to 18446744073709551615 is accepted here; the
            /// BSATN struct pairs it with a U64 serializer.
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "inv_id")]
            public ulong InvId;
            /// <summary>
            /// Unsigned 32-bit, so a negative quantity cannot be stored, and the upper bound is
            /// 4294967295.
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "qty")]
            public uint Qty;
            /// <summary>
            /// Same width as InvId; the two being the same type matters for the hash described
            /// below.
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "price")]
            public ulong Price;
            
            /// <summary>
            /// Copies each argument into the field of the same name; `this.` is what separates the
            /// field from the parameter, since they share names. No check is made here, so a null
            /// ToName is stored as given.
            /// </summary>
            public TradeOfferItem(
                string ToName,
                ulong InvId,
                uint Qty,
                ulong Price
            )
            {
                this.ToName = ToName;
                this.InvId = InvId;
                this.Qty = Qty;
                this.Price = Price;
            }
            
            /// <summary>
            /// Used by BSATN.Read before ReadFields runs, and leaves ToName as "" so a fresh
            /// instance holds no null string; InvId, Qty and Price keep their default of 0.
            /// </summary>
            public TradeOfferItem()
            {
                this.ToName = "";
            }
            
            /// <summary>
            /// Explicit interface member, so the name "trade_offer_item" is reachable only through
            /// an IReducerArgs reference and not as a public property of the class.
            /// </summary>
            string IReducerArgs.ReducerName => "trade_offer_item";
            // Helper to provide a Get schema/serializer for this type.
            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            
            /// <summary>
            /// Doubled braces in the interpolated string emit literal braces, giving output shaped
            /// like "TradeOfferItem { ToName = ..., InvId = ..., Qty = ..., Price = ... }" with
            /// each value formatted by GenericToString.
            /// </summary>
            public override string ToString() => $"TradeOfferItem {{ ToName = {SpacetimeDB.BSATN.StringUtil.GenericToString(ToName)}, InvId = {SpacetimeDB.BSATN.StringUtil.GenericToString(InvId)}, Qty = {SpacetimeDB.BSATN.StringUtil.GenericToString(Qty)}, Price = {SpacetimeDB.BSATN.StringUtil.GenericToString(Price)} }}";
            /// <summary>
            /// XOR of field hashes, with a null ToName contributing 0. Because InvId and Price are
            /// both ulong, swapping their values keeps the hash: InvId 3 with Price 5 and InvId 5
            /// with Price 3 both give 3 ^ 5 = 6 for that part, so equal hashes do not imply Equals.
            /// </summary>
            public override int GetHashCode()
            {
                return ((ToName == null ? 0 : ToName.GetHashCode()) ^ InvId.GetHashCode() ^ Qty.GetHashCode() ^ Price.GetHashCode());
            }
            /// <summary>
            /// The cast to object makes this a reference null check rather than a call to the
            /// overloaded == below. String comparison uses string.Equals, which is ordinal and
            /// case-sensitive, so "Ann" and "ann" differ; all four fields must match.
            /// </summary>
            public bool Equals(TradeOfferItem that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                return (ToName == null ? that.ToName == null : ToName.Equals(that.ToName)) && InvId.Equals(that.InvId) && Qty.Equals(that.Qty) && Price.Equals(that.Price);
            }

            /// <summary>
            /// The as cast yields null for any other type, so an UnequipItem or UseItem never
            /// equals a TradeOfferItem; otherwise it defers to the typed Equals.
            /// </summary>
            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                var that_ = that as TradeOfferItem;
                return (object)that_ != null && Equals(that_);
            }
	    
            /// <summary>
            /// When either side is null, object.Equals decides: true only if both are null, false
            /// if only one is; when both are present, value equality via Equals applies.
            /// </summary>
            public static bool operator ==(TradeOfferItem? this_, TradeOfferItem? that)
            {
                return ((object?)this_) == null || ((object?)that) == null ? object.Equals(this_, that) : this_.Equals(that);
            }
	    
            /// <summary>
            /// Mirrors == exactly by negating the same two branches, so a != b is always the
            /// opposite of a == b, including the null cases.
            /// </summary>
            public static bool operator !=(TradeOfferItem? this_, TradeOfferItem? that)
            {
                return ((object?)this_) == null || ((object?)that) == null ? !object.Equals(this_, that) : !this_.Equals(that);
            }
            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<TradeOfferItem>
            {
                /// <summary>
                /// Static readonly, so every BSATN value, including the new one made by each
                /// GetSerializer call, shares these four field serializers, whose schemas feed
                /// GetAlgebraicType.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.String ToNameRW = new();
                internal static readonly SpacetimeDB.BSATN.U64 InvIdRW = new();
                internal static readonly SpacetimeDB.BSATN.U32 QtyRW = new();
                internal static readonly SpacetimeDB.BSATN.U64 PriceRW = new();
                
                /// <summary>
                /// Relies on the parameterless constructor, so ToName is "" until ReadFields
                /// assigns it from the stream.
                /// </summary>
                public TradeOfferItem Read(System.IO.BinaryReader reader)
                {
                    var result = new TradeOfferItem();
                    result.ReadFields(reader);
                    return result;
                }
            
                /// <summary>
                /// Hands the writer to the value's own WriteFields; a null value reaches that
                /// instance call unchecked.
                /// </summary>
                public void Write(System.IO.BinaryWriter writer, TradeOfferItem value) {
                    value.WriteFields(writer);
                }
            
                /// <summary>
                /// The product lists four elements in the order ToName, InvId, Qty, Price, named by
                /// nameof (C# field names, not the "to_name" style contract names), each typed by
                /// its static serializer's own registration.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<TradeOfferItem>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new SpacetimeDB.BSATN.AggregateElement(nameof(ToName), ToNameRW.GetAlgebraicType(registrar)),
                        new SpacetimeDB.BSATN.AggregateElement(nameof(InvId), InvIdRW.GetAlgebraicType(registrar)),
                        new SpacetimeDB.BSATN.AggregateElement(nameof(Qty), QtyRW.GetAlgebraicType(registrar)),
                        new SpacetimeDB.BSATN.AggregateElement(nameof(Price), PriceRW.GetAlgebraicType(registrar))
                    }
                    ));

                /// <summary>
                /// Forwards to the public overload so that callers through the interface get the
                /// same Ref.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<TradeOfferItem>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
        }

        [SpacetimeDB.TypeAttribute]
        [System.Runtime.Serialization.DataContract]
        public sealed partial class UnbindCharacter : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<UnbindCharacter>
        {
            /// <summary>
            /// The only argument; serialized under the contract name "id" and paired with a U64
            /// serializer.
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "id")]
            public ulong Id;
            
            /// <summary>
            /// Stores the given Id; any ulong, including 0, is accepted.
            /// </summary>
            public UnbindCharacter(
                ulong Id
            )
            {
                this.Id = Id;
            }
            
            /// <summary>
            /// Leaves Id at 0 until BSATN.Read's ReadFields call supplies it.
            /// </summary>
            public UnbindCharacter()
            {
            }
            
            /// <summary>
            /// Reports "unbind_character" only through IReducerArgs.
            /// </summary>
            string IReducerArgs.ReducerName => "unbind_character";
            // Helper to provide a Get schema/serializer for this type.
            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            
            /// <summary>
            /// With one field the output is "UnbindCharacter { Id = ... }".
            /// </summary>
            public override string ToString() => $"UnbindCharacter {{ Id = {SpacetimeDB.BSATN.StringUtil.GenericToString(Id)} }}";
            /// <summary>
            /// A ulong hashes by folding its high and low 32 bits with XOR, so Id 1 and Id
            /// 4294967296 both hash to 1; Equals still tells them apart.
            /// </summary>
            public override int GetHashCode()
            {
                return Id.GetHashCode();
            }
            /// <summary>
            /// Equal exactly when the Ids match; a null argument returns false rather than
            /// throwing.
            /// </summary>
            public bool Equals(UnbindCharacter that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                return Id.Equals(that.Id);
            }

            /// <summary>
            /// Only an UnbindCharacter can compare equal here; boxed numbers or other reducer types
            /// give false.
            /// </summary>
            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                var that_ = that as UnbindCharacter;
                return (object)that_ != null && Equals(that_);
            }
	    
            /// <summary>
            /// Null on either side routes to object.Equals, so two nulls compare equal and one null
            /// does not.
            /// </summary>
            public static bool operator ==(UnbindCharacter? this_, UnbindCharacter? that)
            {
                return ((object?)this_) == null || ((object?)that) == null ? object.Equals(this_, that) : this_.Equals(that);
            }
	    
            /// <summary>
            /// Negates the same branches as ==.
            /// </summary>
            public static bool operator !=(UnbindCharacter? this_, UnbindCharacter? that)
            {
                return ((object?)this_) == null || ((object?)that) == null ? !object.Equals(this_, that) : !this_.Equals(that);
            }
            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<UnbindCharacter>
            {
                /// <summary>
                /// Shared U64 serializer for Id, reused by every BSATN value.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U64 IdRW = new();
                
                /// <summary>
                /// Constructs the object with Id 0 and then lets ReadFields read it from the
                /// stream.
                /// </summary>
                public UnbindCharacter Read(System.IO.BinaryReader reader)
                {
                    var result = new UnbindCharacter();
                    result.ReadFields(reader);
                    return result;
                }
            
                /// <summary>
                /// All writing is done by the instance's WriteFields.
                /// </summary>
                public void Write(System.IO.BinaryWriter writer, UnbindCharacter value) {
                    value.WriteFields(writer);
                }
            
                /// <summary>
                /// Registers a one-element product named "Id".
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<UnbindCharacter>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new SpacetimeDB.BSATN.AggregateElement(nameof(Id), IdRW.GetAlgebraicType(registrar))
                    }
                    ));

                /// <summary>
                /// Interface route to the same registration.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<UnbindCharacter>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
        }

        [SpacetimeDB.TypeAttribute]
        [System.Runtime.Serialization.DataContract]
        public sealed partial class UnequipItem : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<UnequipItem>
        {
            /// <summary>
            /// Serialized under "inv_id"; the same field name and U64 pairing appear on UseItem,
            /// but the two types never compare equal because Equals(object) checks the exact type.
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "inv_id")]
            public ulong InvId;
            
            /// <summary>
            /// Stores InvId unvalidated.
            /// </summary>
            public UnequipItem(
                ulong InvId
            )
            {
                this.InvId = InvId;
            }
            
            /// <summary>
            /// InvId starts at 0 and is set by ReadFields during Read.
            /// </summary>
            public UnequipItem()
            {
            }
            
            /// <summary>
            /// Reports "unequip_item" through IReducerArgs only.
            /// </summary>
            string IReducerArgs.ReducerName => "unequip_item";
            // Helper to provide a Get schema/serializer for this type.
            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            
            /// <summary>
            /// Produces "UnequipItem { InvId = ... }".
            /// </summary>
            public override string ToString() => $"UnequipItem {{ InvId = {SpacetimeDB.BSATN.StringUtil.GenericToString(InvId)} }}";
            /// <summary>
            /// The hash is the ulong's own hash, so it carries the same high/low fold as any ulong.
            /// </summary>
            public override int GetHashCode()
            {
                return InvId.GetHashCode();
            }
            /// <summary>
            /// Compares InvId only; a null argument gives false.
            /// </summary>
            public bool Equals(UnequipItem that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                return InvId.Equals(that.InvId);
            }

            /// <summary>
            /// An UseItem with the same InvId fails the as cast and so is not equal.
            /// </summary>
            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                var that_ = that as UnequipItem;
                return (object)that_ != null && Equals(that_);
            }
	    
            /// <summary>
            /// Two nulls are equal; one null is not; otherwise InvId decides.
            /// </summary>
            public static bool operator ==(UnequipItem? this_, UnequipItem? that)
            {
                return ((object?)this_) == null || ((object?)that) == null ? object.Equals(this_, that) : this_.Equals(that);
            }
	    
            /// <summary>
            /// The exact negation of ==.
            /// </summary>
            public static bool operator !=(UnequipItem? this_, UnequipItem? that)
            {
                return ((object?)this_) == null || ((object?)that) == null ? !object.Equals(this_, that) : !this_.Equals(that);
            }
            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<UnequipItem>
            {
                /// <summary>
                /// Static U64 serializer shared by all instances of this struct.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U64 InvIdRW = new();
                
                /// <summary>
                /// Default construction followed by ReadFields.
                /// </summary>
                public UnequipItem Read(System.IO.BinaryReader reader)
                {
                    var result = new UnequipItem();
                    result.ReadFields(reader);
                    return result;
                }
            
                /// <summary>
                /// Delegates to WriteFields on the value.
                /// </summary>
                public void Write(System.IO.BinaryWriter writer, UnequipItem value) {
                    value.WriteFields(writer);
                }
            
                /// <summary>
                /// One-element product named "InvId".
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<UnequipItem>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new SpacetimeDB.BSATN.AggregateElement(nameof(InvId), InvIdRW.GetAlgebraicType(registrar))
                    }
                    ));

                /// <summary>
                /// Forwards to the public registration.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<UnequipItem>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
        }

        [SpacetimeDB.TypeAttribute]
        [System.Runtime.Serialization.DataContract]
        public sealed partial class UseAbility : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<UseAbility>
        {
            /// <summary>
            /// A byte, so the slot is limited to 0 through 255; paired with a U8 serializer.
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "slot")]
            public byte Slot;
            /// <summary>
            /// ulong under the contract name "target_enemy".
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "target_enemy")]
            public ulong TargetEnemy;
            /// <summary>
            /// String under "target_player"; the parameterless constructor makes it "" rather than
            /// null.
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "target_player")]
            public string TargetPlayer;
            
            /// <summary>
            /// Stores all three arguments as given, with no range or null checks.
            /// </summary>
            public UseAbility(
                byte Slot,
                ulong TargetEnemy,
                string TargetPlayer
            )
            {
                this.Slot = Slot;
                this.TargetEnemy = TargetEnemy;
                this.TargetPlayer = TargetPlayer;
            }
            
            /// <summary>
            /// Slot and TargetEnemy default to 0, and TargetPlayer to "", until ReadFields fills
            /// them during Read.
            /// </summary>
            public UseAbility()
            {
                this.TargetPlayer = "";
            }
            
            /// <summary>
            /// Reports "use_ability" only through IReducerArgs.
            /// </summary>
            string IReducerArgs.ReducerName => "use_ability";
            // Helper to provide a Get schema/serializer for this type.
            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            
            /// <summary>
            /// Renders all three fields in declaration order inside literal braces.
            /// </summary>
            public override string ToString() => $"UseAbility {{ Slot = {SpacetimeDB.BSATN.StringUtil.GenericToString(Slot)}, TargetEnemy = {SpacetimeDB.BSATN.StringUtil.GenericToString(TargetEnemy)}, TargetPlayer = {SpacetimeDB.BSATN.StringUtil.GenericToString(TargetPlayer)} }}";
            /// <summary>
            /// A byte hashes to its own value, so Slot 2 contributes 2; a null TargetPlayer
            /// contributes 0, the same as nothing, so collisions are resolved by Equals.
            /// </summary>
            public override int GetHashCode()
            {
                return (Slot.GetHashCode() ^ TargetEnemy.GetHashCode() ^ (TargetPlayer == null ? 0 : TargetPlayer.GetHashCode()));
            }
            /// <summary>
            /// All three fields must match; TargetPlayer is compared ordinally and
            /// case-sensitively, and two nulls count as equal.
            /// </summary>
            public bool Equals(UseAbility that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                return Slot.Equals(that.Slot) && TargetEnemy.Equals(that.TargetEnemy) && (TargetPlayer == null ? that.TargetPlayer == null : TargetPlayer.Equals(that.TargetPlayer));
            }

            /// <summary>
            /// Rejects null and any type other than UseAbility before the typed comparison.
            /// </summary>
            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                var that_ = that as UseAbility;
                return (object)that_ != null && Equals(that_);
            }
	    
            /// <summary>
            /// Null handling via object.Equals; value comparison otherwise.
            /// </summary>
            public static bool operator ==(UseAbility? this_, UseAbility? that)
            {
                return ((object?)this_) == null || ((object?)that) == null ? object.Equals(this_, that) : this_.Equals(that);
            }
	    
            /// <summary>
            /// Negation of ==.
            /// </summary>
            public static bool operator !=(UseAbility? this_, UseAbility? that)
            {
                return ((object?)this_) == null || ((object?)that) == null ? !object.Equals(this_, that) : !this_.Equals(that);
            }
            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<UseAbility>
            {
                /// <summary>
                /// Static serializers: U8 for Slot, U64 for TargetEnemy and String for
                /// TargetPlayer, matching the field types.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U8 SlotRW = new();
                internal static readonly SpacetimeDB.BSATN.U64 TargetEnemyRW = new();
                internal static readonly SpacetimeDB.BSATN.String TargetPlayerRW = new();
                
                /// <summary>
                /// The empty string from the constructor stays until ReadFields replaces it.
                /// </summary>
                public UseAbility Read(System.IO.BinaryReader reader)
                {
                    var result = new UseAbility();
                    result.ReadFields(reader);
                    return result;
                }
            
                /// <summary>
                /// Writing is done by the value's WriteFields.
                /// </summary>
                public void Write(System.IO.BinaryWriter writer, UseAbility value) {
                    value.WriteFields(writer);
                }
            
                /// <summary>
                /// Three elements in the order Slot, TargetEnemy, TargetPlayer.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<UseAbility>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new SpacetimeDB.BSATN.AggregateElement(nameof(Slot), SlotRW.GetAlgebraicType(registrar)),
                        new SpacetimeDB.BSATN.AggregateElement(nameof(TargetEnemy), TargetEnemyRW.GetAlgebraicType(registrar)),
                        new SpacetimeDB.BSATN.AggregateElement(nameof(TargetPlayer), TargetPlayerRW.GetAlgebraicType(registrar))
                    }
                    ));

                /// <summary>
                /// Interface route to the public overload.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<UseAbility>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
        }

        [SpacetimeDB.TypeAttribute]
        [System.Runtime.Serialization.DataContract]
        public sealed partial class UseClassArt : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<UseClassArt>
        {
            /// <summary>
            /// The one argument, a string serialized as "target".
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "target")]
            public string Target;
            
            /// <summary>
            /// Stores Target as given; null is not rejected.
            /// </summary>
            public UseClassArt(
                string Target
            )
            {
                this.Target = Target;
            }
            
            /// <summary>
            /// Starts Target as "" so Read begins from a non-null value.
            /// </summary>
            public UseClassArt()
            {
                this.Target = "";
            }
            
            /// <summary>
            /// Reports "use_class_art" through IReducerArgs only.
            /// </summary>
            string IReducerArgs.ReducerName => "use_class_art";
            // Helper to provide a Get schema/serializer for this type.
            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            
            /// <summary>
            /// Gives "UseClassArt { Target = ... }".
            /// </summary>
            public override string ToString() => $"UseClassArt {{ Target = {SpacetimeDB.BSATN.StringUtil.GenericToString(Target)} }}";
            /// <summary>
            /// A null Target hashes to 0; otherwise the string's own hash is used.
            /// </summary>
            public override int GetHashCode()
            {
                return (Target == null ? 0 : Target.GetHashCode());
            }
            /// <summary>
            /// Null-aware ordinal comparison: null equals only null, and "A" does not equal "a".
            /// </summary>
            public bool Equals(UseClassArt that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                return (Target == null ? that.Target == null : Target.Equals(that.Target));
            }

            /// <summary>
            /// Only another UseClassArt can be equal.
            /// </summary>
            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                var that_ = that as UseClassArt;
                return (object)that_ != null && Equals(that_);
            }
	    
            /// <summary>
            /// Two null references are equal; otherwise value equality on Target.
            /// </summary>
            public static bool operator ==(UseClassArt? this_, UseClassArt? that)
            {
                return ((object?)this_) == null || ((object?)that) == null ? object.Equals(this_, that) : this_.Equals(that);
            }
	    
            /// <summary>
            /// Opposite of ==.
            /// </summary>
            public static bool operator !=(UseClassArt? this_, UseClassArt? that)
            {
                return ((object?)this_) == null || ((object?)that) == null ? !object.Equals(this_, that) : !this_.Equals(that);
            }
            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<UseClassArt>
            {
                /// <summary>
                /// Static String serializer for Target.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.String TargetRW = new();
                
                /// <summary>
                /// Default construction, then ReadFields.
                /// </summary>
                public UseClassArt Read(System.IO.BinaryReader reader)
                {
                    var result = new UseClassArt();
                    result.ReadFields(reader);
                    return result;
                }
            
                /// <summary>
                /// Delegates to WriteFields.
                /// </summary>
                public void Write(System.IO.BinaryWriter writer, UseClassArt value) {
                    value.WriteFields(writer);
                }
            
                /// <summary>
                /// One-element product named "Target".
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<UseClassArt>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new SpacetimeDB.BSATN.AggregateElement(nameof(Target), TargetRW.GetAlgebraicType(registrar))
                    }
                    ));

                /// <summary>
                /// Forwards to the same registration.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<UseClassArt>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
        }

        [SpacetimeDB.TypeAttribute]
        [System.Runtime.Serialization.DataContract]
        public sealed partial class UseDefense : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<UseDefense>
        {
            /// <summary>
            /// Reports "use_defense" through IReducerArgs only.
            /// </summary>
            string IReducerArgs.ReducerName => "use_defense";
            /// <summary>
            /// Has no fields to read, so no bytes are taken from the reader and its position is
            /// unchanged.
            /// </summary>
            public void ReadFields(System.IO.BinaryReader reader)
            {
            }

            /// <summary>
            /// Writes nothing, so a serialized UseDefense adds zero bytes.
            /// </summary>
            public void WriteFields(System.IO.BinaryWriter writer)
            {
            }
            
            // Helper to provide a Get schema/serializer for this type.
            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            
            /// <summary>
            /// A constant string, since there are no fields to show.
            /// </summary>
            public override string ToString() => "UseDefense {  }";
            /// <summary>
            /// Every instance hashes to 0, which fits Equals treating all instances as equal.
            /// </summary>
            public override int GetHashCode()
            {
                return 0;
            }
            /// <summary>
            /// Any non-null UseDefense is equal to any other, since there are no fields to compare.
            /// </summary>
            public bool Equals(UseDefense that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Still checks the exact type, so a TradeAnswer, which also has no fields here, is
            /// never equal to a UseDefense.
            /// </summary>
            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                var that_ = that as UseDefense;
                return (object)that_ != null && Equals(that_);
            }
	    
            /// <summary>
            /// Two non-null instances always compare equal; one null compares unequal.
            /// </summary>
            public static bool operator ==(UseDefense? this_, UseDefense? that)
            {
                return ((object?)this_) == null || ((object?)that) == null ? object.Equals(this_, that) : this_.Equals(that);
            }
	    
            /// <summary>
            /// Negation of ==.
            /// </summary>
            public static bool operator !=(UseDefense? this_, UseDefense? that)
            {
                return ((object?)this_) == null || ((object?)that) == null ? !object.Equals(this_, that) : !this_.Equals(that);
            }
            /// <summary>
            /// Nothing to initialize; Read calls this before the empty ReadFields.
            /// </summary>
            public UseDefense()
            {
            }
            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<UseDefense>
            {
                
                /// <summary>
                /// Returns a fresh instance after a ReadFields call that reads nothing.
                /// </summary>
                public UseDefense Read(System.IO.BinaryReader reader)
                {
                    var result = new UseDefense();
                    result.ReadFields(reader);
                    return result;
                }
            
                /// <summary>
                /// Forwards to the empty WriteFields.
                /// </summary>
                public void Write(System.IO.BinaryWriter writer, UseDefense value) {
                    value.WriteFields(writer);
                }
            
                /// <summary>
                /// Registers an empty product, matching the zero bytes read and written above.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<UseDefense>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                    }));

                /// <summary>
                /// Interface route to the same registration.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<UseDefense>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
        }

        [SpacetimeDB.TypeAttribute]
        [System.Runtime.Serialization.DataContract]
        public sealed partial class UseItem : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<UseItem>
        {
            /// <summary>
            /// ulong argument under "inv_id" with a U64 serializer.
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "inv_id")]
            public ulong InvId;
            
            /// <summary>
            /// Stores InvId as given.
            /// </summary>
            public UseItem(
                ulong InvId
            )
            {
                this.InvId = InvId;
            }
            
            /// <summary>
            /// InvId stays 0 until ReadFields runs.
            /// </summary>
            public UseItem()
            {
            }
            
            /// <summary>
            /// Reports "use_item" only through IReducerArgs.
            /// </summary>
            string IReducerArgs.ReducerName => "use_item";
            // Helper to provide a Get schema/serializer for this type.
            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            
            /// <summary>
            /// Gives "UseItem { InvId = ... }".
            /// </summary>
            public override string ToString() => $"UseItem {{ InvId = {SpacetimeDB.BSATN.StringUtil.GenericToString(InvId)} }}";
            /// <summary>
            /// Uses the ulong hash directly.
            /// </summary>
            public override int GetHashCode()
            {
                return InvId.GetHashCode();
            }
            /// <summary>
            /// Equal exactly when InvId matches.
            /// </summary>
            public bool Equals(UseItem that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                return InvId.Equals(that.InvId);
            }

            /// <summary>
            /// The exact type check keeps an UnequipItem with the same InvId unequal.
            /// </summary>
            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                var that_ = that as UseItem;
                return (object)that_ != null && Equals(that_);
            }
	    
            /// <summary>
            /// Null-aware equality, then InvId.
            /// </summary>
            public static bool operator ==(UseItem? this_, UseItem? that)
            {
                return ((object?)this_) == null || ((object?)that) == null ? object.Equals(this_, that) : this_.Equals(that);
            }
	    
            /// <summary>
            /// Negation of ==.
            /// </summary>
            public static bool operator !=(UseItem? this_, UseItem? that)
            {
                return ((object?)this_) == null || ((object?)that) == null ? !object.Equals(this_, that) : !this_.Equals(that);
            }
            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<UseItem>
            {
                /// <summary>
                /// Shared static U64 serializer.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U64 InvIdRW = new();
                
                /// <summary>
                /// Default construction, then ReadFields.
                /// </summary>
                public UseItem Read(System.IO.BinaryReader reader)
                {
                    var result = new UseItem();
                    result.ReadFields(reader);
                    return result;
                }
            
                /// <summary>
                /// Delegates to WriteFields.
                /// </summary>
                public void Write(System.IO.BinaryWriter writer, UseItem value) {
                    value.WriteFields(writer);
                }
            
                /// <summary>
                /// One-element product named "InvId".
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<UseItem>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new SpacetimeDB.BSATN.AggregateElement(nameof(InvId), InvIdRW.GetAlgebraicType(registrar))
                    }
                    ));

                /// <summary>
                /// Forwards to the public overload.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<UseItem>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
        }

        [SpacetimeDB.TypeAttribute]
        [System.Runtime.Serialization.DataContract]
        public sealed partial class WelcomeReply : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<WelcomeReply>
        {
            /// <summary>
            /// An Identity under the contract name "player"; its serializer is Identity.BSATN
            /// rather than a built-in BSATN type.
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "player")]
            public Identity Player;
            /// <summary>
            /// String under "title"; starts as "" in the parameterless constructor.
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "title")]
            public string Title;
            /// <summary>
            /// String under "text"; also starts as "".
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "text")]
            public string Text;
            
            /// <summary>
            /// Stores all three arguments without checks.
            /// </summary>
            public WelcomeReply(
                Identity Player,
                string Title,
                string Text
            )
            {
                this.Player = Player;
                this.Title = Title;
                this.Text = Text;
            }
            
            /// <summary>
            /// Sets both strings to "" and leaves Player at its default until ReadFields runs.
            /// </summary>
            public WelcomeReply()
            {
                this.Title = "";
                this.Text = "";
            }
            
            /// <summary>
            /// Reports "welcome_reply" through IReducerArgs only.
            /// </summary>
            string IReducerArgs.ReducerName => "welcome_reply";
            // Helper to provide a Get schema/serializer for this type.
            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            
            /// <summary>
            /// Renders Player, Title and Text in declaration order.
            /// </summary>
            public override string ToString() => $"WelcomeReply {{ Player = {SpacetimeDB.BSATN.StringUtil.GenericToString(Player)}, Title = {SpacetimeDB.BSATN.StringUtil.GenericToString(Title)}, Text = {SpacetimeDB.BSATN.StringUtil.GenericToString(Text)} }}";
            /// <summary>
            /// Player's hash is taken without a null check, while each null string contributes 0;
            /// Title and Text being the same type means swapping them keeps the hash.
            /// </summary>
            public override int GetHashCode()
            {
                return (Player.GetHashCode() ^ (Title == null ? 0 : Title.GetHashCode()) ^ (Text == null ? 0 : Text.GetHashCode()));
            }
            /// <summary>
            /// Player uses its own Equals; both strings use null-aware ordinal comparison, so a
            /// swapped Title and Text are unequal even though their hashes match.
            /// </summary>
            public bool Equals(WelcomeReply that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                return Player.Equals(that.Player) && (Title == null ? that.Title == null : Title.Equals(that.Title)) && (Text == null ? that.Text == null : Text.Equals(that.Text));
            }

            /// <summary>
            /// Only another WelcomeReply can compare equal.
            /// </summary>
            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                var that_ = that as WelcomeReply;
                return (object)that_ != null && Equals(that_);
            }
	    
            /// <summary>
            /// Two nulls are equal; otherwise all three fields must match.
            /// </summary>
            public static bool operator ==(WelcomeReply? this_, WelcomeReply? that)
            {
                return ((object?)this_) == null || ((object?)that) == null ? object.Equals(this_, that) : this_.Equals(that);
            }
	    
            /// <summary>
            /// Negation of ==.
            /// </summary>
            public static bool operator !=(WelcomeReply? this_, WelcomeReply? that)
            {
                return ((object?)this_) == null || ((object?)that) == null ? !object.Equals(this_, that) : !this_.Equals(that);
            }
            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<WelcomeReply>
            {
                /// <summary>
                /// PlayerRW is Identity's own BSATN struct; TitleRW and TextRW are string
                /// serializers, all static and shared.
                /// </summary>
                internal static readonly Identity.BSATN PlayerRW = new();
                internal static readonly SpacetimeDB.BSATN.String TitleRW = new();
                internal static readonly SpacetimeDB.BSATN.String TextRW = new();
                
                /// <summary>
                /// Default construction with empty strings, then ReadFields.
                /// </summary>
                public WelcomeReply Read(System.IO.BinaryReader reader)
                {
                    var result = new WelcomeReply();
                    result.ReadFields(reader);
                    return result;
                }
            
                /// <summary>
                /// Delegates to the value's WriteFields.
                /// </summary>
                public void Write(System.IO.BinaryWriter writer, WelcomeReply value) {
                    value.WriteFields(writer);
                }
            
                /// <summary>
                /// Three elements in the order Player, Title, Text, with Player's element type
                /// taken from Identity's registration.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<WelcomeReply>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new SpacetimeDB.BSATN.AggregateElement(nameof(Player), PlayerRW.GetAlgebraicType(registrar)),
                        new SpacetimeDB.BSATN.AggregateElement(nameof(Title), TitleRW.GetAlgebraicType(registrar)),
                        new SpacetimeDB.BSATN.AggregateElement(nameof(Text), TextRW.GetAlgebraicType(registrar))
                    }
                    ));

                /// <summary>
                /// Interface route to the same Ref.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<WelcomeReply>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
        }
        
    }
}
