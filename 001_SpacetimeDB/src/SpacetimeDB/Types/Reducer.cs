/*
 * Defines a closed family of argument records under the abstract base Reducer, one nested sealed
 * class per server call name, each readable and writable as BSATN binary data. Each variant holds
 * its arguments as public fields and reports its wire name through an explicit
 * IReducerArgs.ReducerName. Its BSATN struct builds an empty instance and lets ReadFields fill it
 * on Read, and hands the value to WriteFields on Write. GetAlgebraicType registers a product type
 * listing the fields in declaration order, so adding, removing or reordering a field changes the
 * registered schema. The remaining members give value equality, hashing and a text form, all built
 * from the same fields.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

#nullable enable

namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        /// <summary>
        /// Private, so only the classes nested inside Reducer can derive from it. The set of
        /// variants is fixed to the ones declared here, and no outside type can subclass Reducer.
        /// </summary>
        private Reducer() { }

        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class AdoptPet : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<AdoptPet>
        {
            /// <summary>
            /// The DataMember name is the snake_case key that DataContract-based serializers use.
            /// The BSATN schema below names the same element "Kind" through nameof, so the two
            /// names differ in case.
            /// </summary>
            [DataMember(Name = "kind")]
            public byte Kind;

            public AdoptPet(
                byte Kind
            )
            {
                this.Kind = Kind;
            }

            /// <summary>
            /// Parameterless constructor used by BSATN.Read before ReadFields. Kind starts at 0
            /// until the stream supplies a value.
            /// </summary>
            public AdoptPet()
            {
            }

            /// <summary>
            /// Explicit implementation, so the name is reachable only through an IReducerArgs
            /// reference. It is a fixed literal, so renaming the class does not change the wire
            /// name.
            /// </summary>
            string IReducerArgs.ReducerName => "adopt_pet";
            /// <summary>
            /// Stateless readonly struct. The per-field serializers are static, so every new
            /// BSATN(), including the one GetSerializer returns, behaves identically.
            /// </summary>
            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<AdoptPet>
            {
                /// <summary>
                /// Shared byte serializer for Kind. GetAlgebraicType also uses it to describe the
                /// Kind element.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U8 KindRW = new();

                public AdoptPet Read(BinaryReader reader)
                {
                    // Starts from the parameterless constructor so every field holds its default
                    // before ReadFields overwrites it from the reader.
                    var ret = new AdoptPet();
                    ret.ReadFields(reader);
                    return ret;
                }

                public void Write(BinaryWriter writer, AdoptPet value)
                {
                    // All encoding is delegated to the instance's WriteFields; this struct adds
                    // nothing to the bytes itself.
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Registers AdoptPet with the registrar and returns the resulting Ref. The lambda
                /// ignores its argument and builds a one-element product: the element name is the
                /// C# field name, and its type comes from KindRW.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<AdoptPet>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Kind), KindRW.GetAlgebraicType(registrar))
                }));

                /// <summary>
                /// The interface form forwards to the public overload, so callers going through
                /// IReadWrite get the same registered reference, typed as the base AlgebraicType.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<AdoptPet>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

            /// <summary>
            /// Returns a fresh BSATN struct boxed as object. A caller holding only
            /// IStructuralReadWrite must cast it back to IReadWrite&lt;AdoptPet&gt; to use Read or
            /// Write.
            /// </summary>
            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            /// <summary>
            /// The doubled braces are escapes in the interpolated string. For Kind = 3 the text is
            /// "AdoptPet { Kind = ", then whatever GenericToString returns for 3, then " }".
            /// </summary>
            public override string ToString() => $"AdoptPet {{ Kind = {SpacetimeDB.BSATN.StringUtil.GenericToString(Kind)} }}";

            public override int GetHashCode()
            {
                // The hash is just the byte's own hash, which matches Equals comparing only Kind.
                return Kind.GetHashCode();
            }

            public bool Equals(AdoptPet? that)
            {
                // Casting to object? makes this a plain reference null test instead of a call to
                // the overloaded == operator, which would route back into Equals.
                if (((object?)that) == null)
                {
                    return false;
                }
                return Kind.Equals(that.Kind);
            }

            public override bool Equals(object? that)
            {
                if (that == null)
                {
                    return false;
                }
                // The as cast yields null for any other type, including the other Reducer
                // variants. An AdoptPet therefore never equals, say, an AttackEnemy, even when the
                // numbers match.
                var that_ = that as AdoptPet;
                if (((object?)that_) == null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(AdoptPet? this_, AdoptPet? that)
            {
                // When either side is null, object.Equals returns true only when both are null. So
                // null == null is true, and null == instance is false without calling Equals on a
                // null reference.
                if (((object?)this_) == null || ((object?)that) == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            /// <summary>
            /// Mirrors == exactly and negates it, so the two operators always give opposite answers
            /// for the same pair.
            /// </summary>
            public static bool operator !=(AdoptPet? this_, AdoptPet? that)
            {
                if (((object?)this_) == null || ((object?)that) == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }

        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class AdoptWolfCub : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<AdoptWolfCub>
        {
            /// <summary>
            /// Fixed wire name. This variant carries no arguments, so the name alone identifies the
            /// call.
            /// </summary>
            string IReducerArgs.ReducerName => "adopt_wolf_cub";
            /// <summary>
            /// No fields means no static per-field serializers are needed.
            /// </summary>
            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<AdoptWolfCub>
            {

                public AdoptWolfCub Read(BinaryReader reader)
                {
                    // Follows the same construct-then-ReadFields path as the variants that have
                    // fields.
                    var ret = new AdoptWolfCub();
                    ret.ReadFields(reader);
                    return ret;
                }

                public void Write(BinaryWriter writer, AdoptWolfCub value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Registers a product with an empty element array, that is, a record with zero
                /// fields.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<AdoptWolfCub>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<AdoptWolfCub>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            /// <summary>
            /// With nothing between the escaped braces, the output is literally "AdoptWolfCub {  }"
            /// with two spaces.
            /// </summary>
            public override string ToString() => $"AdoptWolfCub {{  }}";

            public override int GetHashCode()
            {
                // Every instance hashes to 0, which is consistent with Equals treating all
                // instances as equal.
                return 0;
            }

            public bool Equals(AdoptWolfCub? that)
            {
                if (((object?)that) == null)
                {
                    return false;
                }
                // With no fields to compare, any non-null AdoptWolfCub equals this one.
                return true;
            }

            public override bool Equals(object? that)
            {
                if (that == null)
                {
                    return false;
                }
                var that_ = that as AdoptWolfCub;
                if (((object?)that_) == null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(AdoptWolfCub? this_, AdoptWolfCub? that)
            {
                if (((object?)this_) == null || ((object?)that) == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(AdoptWolfCub? this_, AdoptWolfCub? that)
            {
                if (((object?)this_) == null || ((object?)that) == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }

        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class ArtCraft : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<ArtCraft>
        {
            /// <summary>
            /// Annotated as non-nullable, but the public constructor stores whatever it is passed.
            /// Equals and GetHashCode therefore still handle a null Key.
            /// </summary>
            [DataMember(Name = "key")]
            public string Key;

            public ArtCraft(
                string Key
            )
            {
                this.Key = Key;
            }

            public ArtCraft()
            {
                // Defaults Key to the empty string so a freshly built instance, such as the one
                // BSATN.Read creates, does not hold null before ReadFields runs.
                this.Key = "";
            }

            string IReducerArgs.ReducerName => "art_craft";
            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<ArtCraft>
            {
                /// <summary>
                /// Shared string serializer for Key, also used to describe the Key element in the
                /// schema.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.String KeyRW = new();

                public ArtCraft Read(BinaryReader reader)
                {
                    var ret = new ArtCraft();
                    ret.ReadFields(reader);
                    return ret;
                }

                public void Write(BinaryWriter writer, ArtCraft value)
                {
                    value.WriteFields(writer);
                }

                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<ArtCraft>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Key), KeyRW.GetAlgebraicType(registrar))
                }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<ArtCraft>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => $"ArtCraft {{ Key = {SpacetimeDB.BSATN.StringUtil.GenericToString(Key)} }}";

            public override int GetHashCode()
            {
                // A null Key hashes to 0, which agrees with Equals treating two null keys as
                // equal.
                return Key?.GetHashCode() ?? 0;
            }

            public bool Equals(ArtCraft? that)
            {
                if (((object?)that) == null)
                {
                    return false;
                }
                // string.Equals(string) compares ordinally and case-sensitively, so "Ring" and
                // "ring" differ. A null Key equals only another null Key, and a non-null Key
                // compared with null returns false.
                return Key == null ? that.Key == null : Key.Equals(that.Key);
            }

            public override bool Equals(object? that)
            {
                if (that == null)
                {
                    return false;
                }
                var that_ = that as ArtCraft;
                if (((object?)that_) == null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(ArtCraft? this_, ArtCraft? that)
            {
                if (((object?)this_) == null || ((object?)that) == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(ArtCraft? this_, ArtCraft? that)
            {
                if (((object?)this_) == null || ((object?)that) == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }

        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class ArtEquip : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<ArtEquip>
        {
            [DataMember(Name = "key")]
            public string Key;
            /// <summary>
            /// Second argument; a default-constructed instance leaves it false.
            /// </summary>
            [DataMember(Name = "on")]
            public bool On;

            public ArtEquip(
                string Key,
                bool On
            )
            {
                this.Key = Key;
                this.On = On;
            }

            /// <summary>
            /// Only Key needs an explicit default here. On already starts as false.
            /// </summary>
            public ArtEquip()
            {
                this.Key = "";
            }

            string IReducerArgs.ReducerName => "art_equip";
            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<ArtEquip>
            {
                internal static readonly SpacetimeDB.BSATN.String KeyRW = new();
                /// <summary>
                /// Bool serializer for On, listed after Key in the schema to match field
                /// declaration order.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.Bool OnRW = new();

                public ArtEquip Read(BinaryReader reader)
                {
                    var ret = new ArtEquip();
                    ret.ReadFields(reader);
                    return ret;
                }

                public void Write(BinaryWriter writer, ArtEquip value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Elements are listed Key then On, which is the same order as the fields are
                /// declared.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<ArtEquip>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Key), KeyRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(On), OnRW.GetAlgebraicType(registrar))
                }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<ArtEquip>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            /// <summary>
            /// For Key = "a", On = true, the text is "ArtEquip { Key = ", GenericToString of "a",
            /// ", On = ", GenericToString of true, then " }".
            /// </summary>
            public override string ToString() => $"ArtEquip {{ Key = {SpacetimeDB.BSATN.StringUtil.GenericToString(Key)}, On = {SpacetimeDB.BSATN.StringUtil.GenericToString(On)} }}";

            public override int GetHashCode()
            {
                // A null Key contributes 0, which agrees with Equals treating two null keys as
                // equal.
                var KeyHashCode = Key is not null ? Key.GetHashCode() : 0;
                // bool.GetHashCode gives 1 for true and 0 for false.
                var OnHashCode = On.GetHashCode();
                // Combines the two hashes with XOR. With a null Key, On = true hashes to 0 ^ 1 = 1
                // and On = false to 0. Equal instances always get equal hashes, though unequal
                // ones can collide.
                return KeyHashCode ^ OnHashCode;
            }

            public bool Equals(ArtEquip? that)
            {
                if (((object?)that) == null)
                {
                    return false;
                }
                // The same null-aware, ordinal comparison as in ArtCraft, applied to the first
                // field.
                var KeyEquals = Key == null ? that.Key == null : Key.Equals(that.Key);
                var OnEquals = On.Equals(that.On);
                // True only when both Key and On match. Both comparisons are evaluated before they
                // are combined.
                return KeyEquals && OnEquals;
            }

            public override bool Equals(object? that)
            {
                if (that == null)
                {
                    return false;
                }
                var that_ = that as ArtEquip;
                if (((object?)that_) == null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(ArtEquip? this_, ArtEquip? that)
            {
                if (((object?)this_) == null || ((object?)that) == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(ArtEquip? this_, ArtEquip? that)
            {
                if (((object?)this_) == null || ((object?)that) == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }

        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class AttackEnemy : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<AttackEnemy>
        {
            /// <summary>
            /// Unsigned 64-bit identifier, serialized as U64. A default-constructed instance holds
            /// 0.
            /// </summary>
            [DataMember(Name = "enemy_id")]
            public ulong EnemyId;

            public AttackEnemy(
                ulong EnemyId
            )
            {
                this.EnemyId = EnemyId;
            }

            public AttackEnemy()
            {
            }

            string IReducerArgs.ReducerName => "attack_enemy";
            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<AttackEnemy>
            {
                /// <summary>
                /// The U64 serializer width matches the ulong field.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U64 EnemyIdRW = new();

                public AttackEnemy Read(BinaryReader reader)
                {
                    var ret = new AttackEnemy();
                    ret.ReadFields(reader);
                    return ret;
                }

                public void Write(BinaryWriter writer, AttackEnemy value)
                {
                    value.WriteFields(writer);
                }

                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<AttackEnemy>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                    new SpacetimeDB.BSATN.AggregateElement(nameof(EnemyId), EnemyIdRW.GetAlgebraicType(registrar))
                }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<AttackEnemy>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => $"AttackEnemy {{ EnemyId = {SpacetimeDB.BSATN.StringUtil.GenericToString(EnemyId)} }}";

            public override int GetHashCode()
            {
                // ulong.GetHashCode XORs the low and high 32-bit halves. EnemyId = 1 and EnemyId =
                // 4294967296 (2^32) both hash to 1, while Equals still tells them apart.
                return EnemyId.GetHashCode();
            }

            public bool Equals(AttackEnemy? that)
            {
                if (((object?)that) == null)
                {
                    return false;
                }
                // Plain numeric comparison; the hash only narrows candidates, and this decides
                // equality.
                return EnemyId.Equals(that.EnemyId);
            }

            public override bool Equals(object? that)
            {
                if (that == null)
                {
                    return false;
                }
                // Returns false for the other variants, even AuctionBuy or AuctionCancel with the
                // same numeric value.
                var that_ = that as AttackEnemy;
                if (((object?)that_) == null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(AttackEnemy? this_, AttackEnemy? that)
            {
                if (((object?)this_) == null || ((object?)that) == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(AttackEnemy? this_, AttackEnemy? that)
            {
                if (((object?)this_) == null || ((object?)that) == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }

        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class AttackPlayer : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<AttackPlayer>
        {
            /// <summary>
            /// Stored as given by the public constructor, so it may be null despite the
            /// non-nullable annotation.
            /// </summary>
            [DataMember(Name = "name")]
            public string Name;

            public AttackPlayer(
                string Name
            )
            {
                this.Name = Name;
            }

            public AttackPlayer()
            {
                // Empty-string default so BSATN.Read starts from a non-null Name.
                this.Name = "";
            }

            string IReducerArgs.ReducerName => "attack_player";
            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<AttackPlayer>
            {
                /// <summary>
                /// Shared string serializer for Name.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.String NameRW = new();

                public AttackPlayer Read(BinaryReader reader)
                {
                    var ret = new AttackPlayer();
                    ret.ReadFields(reader);
                    return ret;
                }

                public void Write(BinaryWriter writer, AttackPlayer value)
                {
                    value.WriteFields(writer);
                }

                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<AttackPlayer>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Name), NameRW.GetAlgebraicType(registrar))
                }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<AttackPlayer>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => $"AttackPlayer {{ Name = {SpacetimeDB.BSATN.StringUtil.GenericToString(Name)} }}";

            public override int GetHashCode()
            {
                // A null Name hashes to 0, which stays consistent with Equals.
                return Name?.GetHashCode() ?? 0;
            }

            public bool Equals(AttackPlayer? that)
            {
                if (((object?)that) == null)
                {
                    return false;
                }
                // Ordinal, case-sensitive match. Two null names are equal, and null against a
                // non-null name is not.
                return Name == null ? that.Name == null : Name.Equals(that.Name);
            }

            public override bool Equals(object? that)
            {
                if (that == null)
                {
                    return false;
                }
                var that_ = that as AttackPlayer;
                if (((object?)that_) == null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(AttackPlayer? this_, AttackPlayer? that)
            {
                if (((object?)this_) == null || ((object?)that) == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(AttackPlayer? this_, AttackPlayer? that)
            {
                if (((object?)this_) == null || ((object?)that) == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }

        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class AuctionBuy : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<AuctionBuy>
        {
            /// <summary>
            /// Lot identifier, serialized as U64. It is 0 on a default-constructed instance.
            /// </summary>
            [DataMember(Name = "lot_id")]
            public ulong LotId;

            public AuctionBuy(
                ulong LotId
            )
            {
                this.LotId = LotId;
            }

            public AuctionBuy()
            {
            }

            string IReducerArgs.ReducerName => "auction_buy";
            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<AuctionBuy>
            {
                /// <summary>
                /// The U64 serializer width matches the ulong LotId.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U64 LotIdRW = new();

                public AuctionBuy Read(BinaryReader reader)
                {
                    var ret = new AuctionBuy();
                    ret.ReadFields(reader);
                    return ret;
                }

                public void Write(BinaryWriter writer, AuctionBuy value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// One-element product named "LotId" through nameof, while DataMember uses
                /// "lot_id".
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<AuctionBuy>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                    new SpacetimeDB.BSATN.AggregateElement(nameof(LotId), LotIdRW.GetAlgebraicType(registrar))
                }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<AuctionBuy>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => $"AuctionBuy {{ LotId = {SpacetimeDB.BSATN.StringUtil.GenericToString(LotId)} }}";

            public override int GetHashCode()
            {
                // Uses the same high/low XOR folding as any ulong hash.
                return LotId.GetHashCode();
            }

            public bool Equals(AuctionBuy? that)
            {
                if (((object?)that) == null)
                {
                    return false;
                }
                return LotId.Equals(that.LotId);
            }

            public override bool Equals(object? that)
            {
                if (that == null)
                {
                    return false;
                }
                // The type check keeps AuctionBuy distinct from AuctionCancel, which has an
                // identical field layout.
                var that_ = that as AuctionBuy;
                if (((object?)that_) == null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(AuctionBuy? this_, AuctionBuy? that)
            {
                if (((object?)this_) == null || ((object?)that) == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(AuctionBuy? this_, AuctionBuy? that)
            {
                if (((object?)this_) == null || ((object?)that) == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }

        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class AuctionCancel : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<AuctionCancel>
        {
            /// <summary>
            /// Same field, type and serializer as AuctionBuy, but a separate class with its own
            /// wire name, so values of the two classes never compare equal.
            /// </summary>
            [DataMember(Name = "lot_id")]
            public ulong LotId;

            public AuctionCancel(
                ulong LotId
            )
            {
                this.LotId = LotId;
            }

            public AuctionCancel()
            {
            }

            /// <summary>
            /// Only this literal and the class name distinguish it from AuctionBuy when it is
            /// serialized or compared.
            /// </summary>
            string IReducerArgs.ReducerName => "auction_cancel";
            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<AuctionCancel>
            {
                internal static readonly SpacetimeDB.BSATN.U64 LotIdRW = new();

                public AuctionCancel Read(BinaryReader reader)
                {
                    var ret = new AuctionCancel();
                    ret.ReadFields(reader);
                    return ret;
                }

                public void Write(BinaryWriter writer, AuctionCancel value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// The schema shape is identical to AuctionBuy's, but it is registered under
                /// AuctionCancel.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<AuctionCancel>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                    new SpacetimeDB.BSATN.AggregateElement(nameof(LotId), LotIdRW.GetAlgebraicType(registrar))
                }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<AuctionCancel>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => $"AuctionCancel {{ LotId = {SpacetimeDB.BSATN.StringUtil.GenericToString(LotId)} }}";

            public override int GetHashCode()
            {
                // Hash of the single field, consistent with Equals.
                return LotId.GetHashCode();
            }

            public bool Equals(AuctionCancel? that)
            {
                if (((object?)that) == null)
                {
                    return false;
                }
                return LotId.Equals(that.LotId);
            }

            public override bool Equals(object? that)
            {
                if (that == null)
                {
                    return false;
                }
                // Rejects an AuctionBuy even when its LotId matches.
                var that_ = that as AuctionCancel;
                if (((object?)that_) == null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(AuctionCancel? this_, AuctionCancel? that)
            {
                if (((object?)this_) == null || ((object?)that) == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(AuctionCancel? this_, AuctionCancel? that)
            {
                if (((object?)this_) == null || ((object?)that) == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }

        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class AuctionList : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<AuctionList>
        {
            /// <summary>
            /// Three fields of different widths. The serializers below must match them: U64, U32,
            /// U64.
            /// </summary>
            [DataMember(Name = "inv_id")]
            public ulong InvId;
            /// <summary>
            /// Unsigned 32-bit quantity, serialized as U32.
            /// </summary>
            [DataMember(Name = "qty")]
            public uint Qty;
            /// <summary>
            /// Unsigned 64-bit price, serialized as U64.
            /// </summary>
            [DataMember(Name = "price")]
            public ulong Price;

            public AuctionList(
                ulong InvId,
                uint Qty,
                ulong Price
            )
            {
                this.InvId = InvId;
                this.Qty = Qty;
                this.Price = Price;
            }

            /// <summary>
            /// All three numbers start at 0 until ReadFields fills them.
            /// </summary>
            public AuctionList()
            {
            }

            string IReducerArgs.ReducerName => "auction_list";
            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<AuctionList>
            {
                /// <summary>
                /// One static serializer per field, in the same order as the schema elements.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U64 InvIdRW = new();
                internal static readonly SpacetimeDB.BSATN.U32 QtyRW = new();
                internal static readonly SpacetimeDB.BSATN.U64 PriceRW = new();

                public AuctionList Read(BinaryReader reader)
                {
                    var ret = new AuctionList();
                    ret.ReadFields(reader);
                    return ret;
                }

                public void Write(BinaryWriter writer, AuctionList value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Three elements in declaration order: InvId, Qty, Price.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<AuctionList>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                    new SpacetimeDB.BSATN.AggregateElement(nameof(InvId), InvIdRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Qty), QtyRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Price), PriceRW.GetAlgebraicType(registrar))
                }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<AuctionList>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            /// <summary>
            /// Joins the three fields with ", " between the escaped braces, each formatted by
            /// GenericToString.
            /// </summary>
            public override string ToString() => $"AuctionList {{ InvId = {SpacetimeDB.BSATN.StringUtil.GenericToString(InvId)}, Qty = {SpacetimeDB.BSATN.StringUtil.GenericToString(Qty)}, Price = {SpacetimeDB.BSATN.StringUtil.GenericToString(Price)} }}";

            public override int GetHashCode()
            {
                var InvIdHashCode = InvId.GetHashCode();
                var QtyHashCode = Qty.GetHashCode();
                var PriceHashCode = Price.GetHashCode();
                // XOR of the three hashes. A uint hashes to its own value, and a small ulong does
                // too. So InvId = 7, Qty = 0, Price = 7 gives 7 ^ 0 ^ 7 = 0, the same hash as an
                // all-zero instance. Swapping the InvId and Price values also leaves the hash
                // unchanged.
                return InvIdHashCode ^ QtyHashCode ^ PriceHashCode;
            }

            public bool Equals(AuctionList? that)
            {
                if (((object?)that) == null)
                {
                    return false;
                }
                var InvIdEquals = InvId.Equals(that.InvId);
                var QtyEquals = Qty.Equals(that.Qty);
                var PriceEquals = Price.Equals(that.Price);
                // True only when all three fields match. All three comparisons run before they are
                // combined.
                return InvIdEquals && QtyEquals && PriceEquals;
            }

            public override bool Equals(object? that)
            {
                if (that == null)
                {
                    return false;
                }
                // Only another AuctionList passes this type check.
                var that_ = that as AuctionList;
                if (((object?)that_) == null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(AuctionList? this_, AuctionList? that)
            {
                if (((object?)this_) == null || ((object?)that) == null)
                {
                    return object.Equals(this_, that);
                }
                // Both operands are non-null here, so the typed Equals is called directly.
                return this_.Equals(that);
            }

            public static bool operator !=(AuctionList? this_, AuctionList? that)
            {
                if (((object?)this_) == null || ((object?)that) == null)
                {
                    return !object.Equals(this_, that);
                }
                // Negation of the typed Equals, so != stays the exact opposite of ==.
                return !this_.Equals(that);
            }
        }
    }
}
