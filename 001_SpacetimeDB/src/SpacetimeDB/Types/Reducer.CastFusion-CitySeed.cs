/*
 * Defines the argument records for several reducer calls as nested subclasses of Reducer. Each
 * record pairs public fields with a nested BSATN struct, which reads an instance from a
 * BinaryReader, hands writing to the instance's WriteFields and registers the record's shape as a
 * product type with an ITypeRegistrar. On each record, IStructuralReadWrite.GetSerializer returns
 * a fresh BSATN struct, which links an instance to its codec, and IReducerArgs.ReducerName
 * supplies the snake_case name that labels the call. Read and the registered product list the
 * fields in the same sequence, so that order must never change on one side alone. Each record also
 * defines value equality, a hash built by XOR of its fields and a ToString built from
 * StringUtil.GenericToString.
 */
using System;


using System.Runtime.Serialization;

using SpacetimeDB.ClientApi;

namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        public sealed partial class CastFusion : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<CastFusion>
        {

            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<CastFusion>
            {
                /// <summary>
                /// For CastFusion the registered product has an empty element list, so its recorded
                /// shape has no fields at all. The typeRef argument the registrar passes to the
                /// factory is not used.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<CastFusion>(typeRef => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                    }));

                /// <summary>
                /// Explicit IReadWrite implementation that forwards to the public method, so
                /// callers going through the interface get the same registered reference, typed as
                /// the base AlgebraicType.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<CastFusion>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
        }

        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class CastSpell : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<CastSpell>
        {

            /// <summary>
            /// Stateless codec for CastSpell: it holds no instance data, so a default struct value
            /// works exactly like any other.
            /// </summary>
            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<CastSpell>
            {
                /// <summary>
                /// Shared per-field codecs, static and readonly, so every Read and every
                /// registration reuses one instance. Form and Element use the unsigned 8-bit codec
                /// and TargetEnemy the unsigned 64-bit one, matching the byte and ulong field
                /// types.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U8 FormRW = new();

                internal static readonly SpacetimeDB.BSATN.U8 ElementRW = new();

                internal static readonly SpacetimeDB.BSATN.U64 TargetEnemyRW = new();

                /// <summary>
                /// The object initializer runs its assignments top to bottom, so the reader is
                /// consumed as Form, then Element, then TargetEnemy. Reordering these lines changes
                /// which encoded value lands in which field.
                /// </summary>
                public CastSpell Read(System.IO.BinaryReader reader) => new CastSpell
                {
                    Form = FormRW.Read(reader),

                    Element = ElementRW.Read(reader),

                    TargetEnemy = TargetEnemyRW.Read(reader),

                };

                /// <summary>
                /// Writing is handed to the instance's WriteFields, so the output layout is decided
                /// there rather than in this struct.
                /// </summary>
                public void Write(System.IO.BinaryWriter writer, CastSpell value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Registers CastSpell as a product of three named elements whose types come from
                /// the same codecs Read uses, so the described shape and the decoding stay in step.
                /// nameof ties element names to the C# field names, not to the DataMember names.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<CastSpell>(typeRef => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
        new(nameof(Form), FormRW.GetAlgebraicType(registrar)),

        new(nameof(Element), ElementRW.GetAlgebraicType(registrar)),

        new(nameof(TargetEnemy), TargetEnemyRW.GetAlgebraicType(registrar)),

                    }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<CastSpell>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
            /// <summary>
            /// DataMember names give the snake_case keys used by DataContract serialization; these
            /// are separate from the nameof-based element names in the registered product.
            /// </summary>
            [DataMember(Name = "form")]
            public byte Form;
            [DataMember(Name = "element")]
            public byte Element;
            [DataMember(Name = "target_enemy")]
            public ulong TargetEnemy;

            /// <summary>
            /// Parameter names match the field names, so the this. qualifier is what makes each
            /// line assign the field rather than the parameter to itself.
            /// </summary>
            public CastSpell(
                byte Form,
                byte Element,
                ulong TargetEnemy
            )
            {
                this.Form = Form;
                this.Element = Element;
                this.TargetEnemy = TargetEnemy;
            }

            /// <summary>
            /// Leaves every field at zero. Read starts from this state, then overwrites every field
            /// through its initializer.
            /// </summary>
            public CastSpell()
            {
            }

            /// <summary>
            /// Explicit implementation, so the name is reachable only through an IReducerArgs
            /// reference, not on a CastSpell variable.
            /// </summary>
            string IReducerArgs.ReducerName => "cast_spell";

            /// <summary>
            /// Returns a new boxed BSATN struct on each call; because the struct carries no state,
            /// every returned serializer behaves identically.
            /// </summary>
            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            /// <summary>
            /// Each field is formatted by GenericToString; the doubled braces in the interpolated
            /// string emit literal braces around the field list.
            /// </summary>
            public override string ToString() => $"CastSpell {{ Form = {SpacetimeDB.BSATN.StringUtil.GenericToString(this.Form)}, Element = {SpacetimeDB.BSATN.StringUtil.GenericToString(this.Element)}, TargetEnemy = {SpacetimeDB.BSATN.StringUtil.GenericToString(this.TargetEnemy)} }}";

            /// <summary>
            /// XOR of the field hashes. A byte hashes to its own value, so Form 3 with Element 3
            /// cancels to 0 and the result equals the hash of TargetEnemy alone.
            /// </summary>
            public override int GetHashCode() => this.Form.GetHashCode() ^ this.Element.GetHashCode() ^ this.TargetEnemy.GetHashCode();

            /// <summary>
            /// Compares every field pairwise; a null argument yields false instead of throwing.
            /// </summary>
            public bool Equals(CastSpell that) => that is not null && this.Form.Equals(that.Form) && this.Element.Equals(that.Element) && this.TargetEnemy.Equals(that.TargetEnemy);

            /// <summary>
            /// The type pattern rejects null and objects of other types before any field comparison
            /// runs.
            /// </summary>
            public override bool Equals(object that) => (that is CastSpell other) && Equals(other);

            /// <summary>
            /// When either side is null, object.Equals returns true only if both are null.
            /// Otherwise the typed Equals compares fields, so two separately built instances with
            /// the same values are ==.
            /// </summary>
            public static bool operator ==(CastSpell this_, CastSpell that) => this_ is null || that is null ? object.Equals(this_, that) : this_.Equals(that);

            /// <summary>
            /// Negates each branch of ==, so the two operators always give opposite answers for the
            /// same pair.
            /// </summary>
            public static bool operator !=(CastSpell this_, CastSpell that) => this_ is null || that is null ? !object.Equals(this_, that) : !this_.Equals(that);

        }

        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class ChangeLook : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<ChangeLook>
        {

            /// <summary>
            /// Codec for ChangeLook; unlike CastSpell, it reads a string before its two byte
            /// fields.
            /// </summary>
            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<ChangeLook>
            {
                /// <summary>
                /// String codec for NpcId; the two fields after it use the unsigned 8-bit codec.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.String NpcIdRW = new();

                internal static readonly SpacetimeDB.BSATN.U8 HairStyleRW = new();

                internal static readonly SpacetimeDB.BSATN.U8 HairColorRW = new();

                /// <summary>
                /// Reads NpcId first, then HairStyle, then HairColor, the same order the registered
                /// product below lists them.
                /// </summary>
                public ChangeLook Read(System.IO.BinaryReader reader) => new ChangeLook
                {
                    NpcId = NpcIdRW.Read(reader),

                    HairStyle = HairStyleRW.Read(reader),

                    HairColor = HairColorRW.Read(reader),

                };

                public void Write(System.IO.BinaryWriter writer, ChangeLook value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Element order here matches Read: the string element comes first, followed by the
                /// two byte elements.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<ChangeLook>(typeRef => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
        new(nameof(NpcId), NpcIdRW.GetAlgebraicType(registrar)),

        new(nameof(HairStyle), HairStyleRW.GetAlgebraicType(registrar)),

        new(nameof(HairColor), HairColorRW.GetAlgebraicType(registrar)),

                    }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<ChangeLook>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
            /// <summary>
            /// NpcId is this record's only reference-typed field, so it is the only one that can be
            /// null, and hashing and equality guard it separately.
            /// </summary>
            [DataMember(Name = "npc_id")]
            public string NpcId;
            [DataMember(Name = "hair_style")]
            public byte HairStyle;
            [DataMember(Name = "hair_color")]
            public byte HairColor;

            /// <summary>
            /// Passes NpcId through unchanged, so null is accepted here even though the
            /// parameterless constructor avoids it.
            /// </summary>
            public ChangeLook(
                string NpcId,
                byte HairStyle,
                byte HairColor
            )
            {
                this.NpcId = NpcId;
                this.HairStyle = HairStyle;
                this.HairColor = HairColor;
            }

            /// <summary>
            /// Starts NpcId as an empty string rather than null, so a default-built instance never
            /// takes the null branches in hashing and equality.
            /// </summary>
            public ChangeLook()
            {
                this.NpcId = "";
            }

            string IReducerArgs.ReducerName => "change_look";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            public override string ToString() => $"ChangeLook {{ NpcId = {SpacetimeDB.BSATN.StringUtil.GenericToString(this.NpcId)}, HairStyle = {SpacetimeDB.BSATN.StringUtil.GenericToString(this.HairStyle)}, HairColor = {SpacetimeDB.BSATN.StringUtil.GenericToString(this.HairColor)} }}";

            /// <summary>
            /// A null NpcId contributes 0 to the XOR. For example, a null NpcId with HairStyle 5
            /// and HairColor 5 gives 0 ^ 5 ^ 5 = 0.
            /// </summary>
            public override int GetHashCode() => (this.NpcId == null ? 0 : this.NpcId.GetHashCode()) ^ this.HairStyle.GetHashCode() ^ this.HairColor.GetHashCode();

            /// <summary>
            /// Two null NpcIds count as equal and a null on only one side counts as unequal.
            /// Non-null ids compare with string.Equals(string), which is ordinal and
            /// case-sensitive.
            /// </summary>
            public bool Equals(ChangeLook that) => that is not null && (this.NpcId == null ? that.NpcId == null : this.NpcId.Equals(that.NpcId)) && this.HairStyle.Equals(that.HairStyle) && this.HairColor.Equals(that.HairColor);

            public override bool Equals(object that) => (that is ChangeLook other) && Equals(other);

            public static bool operator ==(ChangeLook this_, ChangeLook that) => this_ is null || that is null ? object.Equals(this_, that) : this_.Equals(that);

            public static bool operator !=(ChangeLook this_, ChangeLook that) => this_ is null || that is null ? !object.Equals(this_, that) : !this_.Equals(that);

        }

        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class ChooseLegendGift : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<ChooseLegendGift>
        {

            /// <summary>
            /// Codec for a record with one byte field, so decoding reads a single Gift value and
            /// nothing else.
            /// </summary>
            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<ChooseLegendGift>
            {
                internal static readonly SpacetimeDB.BSATN.U8 GiftRW = new();

                public ChooseLegendGift Read(System.IO.BinaryReader reader) => new ChooseLegendGift
                {
                    Gift = GiftRW.Read(reader),

                };

                public void Write(System.IO.BinaryWriter writer, ChooseLegendGift value)
                {
                    value.WriteFields(writer);
                }

                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<ChooseLegendGift>(typeRef => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
        new(nameof(Gift), GiftRW.GetAlgebraicType(registrar)),

                    }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<ChooseLegendGift>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
            /// <summary>
            /// The single argument of this reducer; the parameterless constructor leaves it at 0.
            /// </summary>
            [DataMember(Name = "gift")]
            public byte Gift;

            public ChooseLegendGift(
                byte Gift
            )
            {
                this.Gift = Gift;
            }

            public ChooseLegendGift()
            {
            }

            string IReducerArgs.ReducerName => "choose_legend_gift";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            public override string ToString() => $"ChooseLegendGift {{ Gift = {SpacetimeDB.BSATN.StringUtil.GenericToString(this.Gift)} }}";

            /// <summary>
            /// With one byte field the hash is simply the Gift value; for example, Gift 7 hashes to
            /// 7.
            /// </summary>
            public override int GetHashCode() => this.Gift.GetHashCode();

            /// <summary>
            /// Equality reduces to comparing the one Gift byte, after rejecting null.
            /// </summary>
            public bool Equals(ChooseLegendGift that) => that is not null && this.Gift.Equals(that.Gift);

            public override bool Equals(object that) => (that is ChooseLegendGift other) && Equals(other);

            public static bool operator ==(ChooseLegendGift this_, ChooseLegendGift that) => this_ is null || that is null ? object.Equals(this_, that) : this_.Equals(that);

            public static bool operator !=(ChooseLegendGift this_, ChooseLegendGift that) => this_ is null || that is null ? !object.Equals(this_, that) : !this_.Equals(that);

        }

        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class ChoosePath : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<ChoosePath>
        {

            /// <summary>
            /// Codec for two byte fields, read and registered as Slot and then Index.
            /// </summary>
            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<ChoosePath>
            {
                internal static readonly SpacetimeDB.BSATN.U8 SlotRW = new();

                internal static readonly SpacetimeDB.BSATN.U8 IndexRW = new();

                /// <summary>
                /// Slot is consumed before Index; swapping the two initializer lines would swap the
                /// decoded values.
                /// </summary>
                public ChoosePath Read(System.IO.BinaryReader reader) => new ChoosePath
                {
                    Slot = SlotRW.Read(reader),

                    Index = IndexRW.Read(reader),

                };

                public void Write(System.IO.BinaryWriter writer, ChoosePath value)
                {
                    value.WriteFields(writer);
                }

                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<ChoosePath>(typeRef => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
        new(nameof(Slot), SlotRW.GetAlgebraicType(registrar)),

        new(nameof(Index), IndexRW.GetAlgebraicType(registrar)),

                    }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<ChoosePath>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
            [DataMember(Name = "slot")]
            public byte Slot;
            [DataMember(Name = "index")]
            public byte Index;

            public ChoosePath(
                byte Slot,
                byte Index
            )
            {
                this.Slot = Slot;
                this.Index = Index;
            }

            public ChoosePath()
            {
            }

            string IReducerArgs.ReducerName => "choose_path";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            public override string ToString() => $"ChoosePath {{ Slot = {SpacetimeDB.BSATN.StringUtil.GenericToString(this.Slot)}, Index = {SpacetimeDB.BSATN.StringUtil.GenericToString(this.Index)} }}";

            /// <summary>
            /// XOR is symmetric, so Slot 1 with Index 2 and Slot 2 with Index 1 both hash to 3.
            /// Equals still tells them apart because it compares each field with its own
            /// counterpart.
            /// </summary>
            public override int GetHashCode() => this.Slot.GetHashCode() ^ this.Index.GetHashCode();

            public bool Equals(ChoosePath that) => that is not null && this.Slot.Equals(that.Slot) && this.Index.Equals(that.Index);

            public override bool Equals(object that) => (that is ChoosePath other) && Equals(other);

            public static bool operator ==(ChoosePath this_, ChoosePath that) => this_ is null || that is null ? object.Equals(this_, that) : this_.Equals(that);

            public static bool operator !=(ChoosePath this_, ChoosePath that) => this_ is null || that is null ? !object.Equals(this_, that) : !this_.Equals(that);

        }

        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class ChooseProfession : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<ChooseProfession>
        {

            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<ChooseProfession>
            {
                /// <summary>
                /// Codec for Prof. ChooseSpec declares its own ProfRW, since each BSATN struct
                /// keeps separate static codecs.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U8 ProfRW = new();

                public ChooseProfession Read(System.IO.BinaryReader reader) => new ChooseProfession
                {
                    Prof = ProfRW.Read(reader),

                };

                public void Write(System.IO.BinaryWriter writer, ChooseProfession value)
                {
                    value.WriteFields(writer);
                }

                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<ChooseProfession>(typeRef => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
        new(nameof(Prof), ProfRW.GetAlgebraicType(registrar)),

                    }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<ChooseProfession>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
            [DataMember(Name = "prof")]
            public byte Prof;

            public ChooseProfession(
                byte Prof
            )
            {
                this.Prof = Prof;
            }

            public ChooseProfession()
            {
            }

            string IReducerArgs.ReducerName => "choose_profession";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            public override string ToString() => $"ChooseProfession {{ Prof = {SpacetimeDB.BSATN.StringUtil.GenericToString(this.Prof)} }}";

            /// <summary>
            /// With a single byte field the hash is the Prof value itself.
            /// </summary>
            public override int GetHashCode() => this.Prof.GetHashCode();

            public bool Equals(ChooseProfession that) => that is not null && this.Prof.Equals(that.Prof);

            public override bool Equals(object that) => (that is ChooseProfession other) && Equals(other);

            public static bool operator ==(ChooseProfession this_, ChooseProfession that) => this_ is null || that is null ? object.Equals(this_, that) : this_.Equals(that);

            public static bool operator !=(ChooseProfession this_, ChooseProfession that) => this_ is null || that is null ? !object.Equals(this_, that) : !this_.Equals(that);

        }

        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class ChooseSpec : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<ChooseSpec>
        {

            /// <summary>
            /// Codec for three byte fields, decoded and registered as Prof, Level, Choice.
            /// </summary>
            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<ChooseSpec>
            {
                internal static readonly SpacetimeDB.BSATN.U8 ProfRW = new();

                internal static readonly SpacetimeDB.BSATN.U8 LevelRW = new();

                internal static readonly SpacetimeDB.BSATN.U8 ChoiceRW = new();

                /// <summary>
                /// Reads Prof, then Level, then Choice; this order must match the element list in
                /// GetAlgebraicType below.
                /// </summary>
                public ChooseSpec Read(System.IO.BinaryReader reader) => new ChooseSpec
                {
                    Prof = ProfRW.Read(reader),

                    Level = LevelRW.Read(reader),

                    Choice = ChoiceRW.Read(reader),

                };

                public void Write(System.IO.BinaryWriter writer, ChooseSpec value)
                {
                    value.WriteFields(writer);
                }

                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<ChooseSpec>(typeRef => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
        new(nameof(Prof), ProfRW.GetAlgebraicType(registrar)),

        new(nameof(Level), LevelRW.GetAlgebraicType(registrar)),

        new(nameof(Choice), ChoiceRW.GetAlgebraicType(registrar)),

                    }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<ChooseSpec>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
            [DataMember(Name = "prof")]
            public byte Prof;
            [DataMember(Name = "level")]
            public byte Level;
            [DataMember(Name = "choice")]
            public byte Choice;

            public ChooseSpec(
                byte Prof,
                byte Level,
                byte Choice
            )
            {
                this.Prof = Prof;
                this.Level = Level;
                this.Choice = Choice;
            }

            public ChooseSpec()
            {
            }

            string IReducerArgs.ReducerName => "choose_spec";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            public override string ToString() => $"ChooseSpec {{ Prof = {SpacetimeDB.BSATN.StringUtil.GenericToString(this.Prof)}, Level = {SpacetimeDB.BSATN.StringUtil.GenericToString(this.Level)}, Choice = {SpacetimeDB.BSATN.StringUtil.GenericToString(this.Choice)} }}";

            /// <summary>
            /// Three-way XOR: Prof 1, Level 2 and Choice 3 give 1 ^ 2 ^ 3 = 0, the same hash as an
            /// all-zero default instance. Equals still separates the two.
            /// </summary>
            public override int GetHashCode() => this.Prof.GetHashCode() ^ this.Level.GetHashCode() ^ this.Choice.GetHashCode();

            public bool Equals(ChooseSpec that) => that is not null && this.Prof.Equals(that.Prof) && this.Level.Equals(that.Level) && this.Choice.Equals(that.Choice);

            public override bool Equals(object that) => (that is ChooseSpec other) && Equals(other);

            public static bool operator ==(ChooseSpec this_, ChooseSpec that) => this_ is null || that is null ? object.Equals(this_, that) : this_.Equals(that);

            public static bool operator !=(ChooseSpec this_, ChooseSpec that) => this_ is null || that is null ? !object.Equals(this_, that) : !this_.Equals(that);

        }

        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class ChooseTalent : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<ChooseTalent>
        {

            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<ChooseTalent>
            {
                /// <summary>
                /// String codec for Key, this record's only field.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.String KeyRW = new();

                /// <summary>
                /// Decoding consumes one string and nothing else.
                /// </summary>
                public ChooseTalent Read(System.IO.BinaryReader reader) => new ChooseTalent
                {
                    Key = KeyRW.Read(reader),

                };

                public void Write(System.IO.BinaryWriter writer, ChooseTalent value)
                {
                    value.WriteFields(writer);
                }

                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<ChooseTalent>(typeRef => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
        new(nameof(Key), KeyRW.GetAlgebraicType(registrar)),

                    }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<ChooseTalent>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
            [DataMember(Name = "key")]
            public string Key;

            public ChooseTalent(
                string Key
            )
            {
                this.Key = Key;
            }

            /// <summary>
            /// Starts Key as an empty string rather than null, so a default instance never takes
            /// the null branches below.
            /// </summary>
            public ChooseTalent()
            {
                this.Key = "";
            }

            string IReducerArgs.ReducerName => "choose_talent";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            public override string ToString() => $"ChooseTalent {{ Key = {SpacetimeDB.BSATN.StringUtil.GenericToString(this.Key)} }}";

            /// <summary>
            /// A null Key hashes to 0; otherwise the hash is the string's own hash code.
            /// </summary>
            public override int GetHashCode() => this.Key == null ? 0 : this.Key.GetHashCode();

            /// <summary>
            /// Null-safe comparison: two null Keys are equal, a null on one side only is unequal,
            /// and non-null keys compare ordinally.
            /// </summary>
            public bool Equals(ChooseTalent that) => that is not null && (this.Key == null ? that.Key == null : this.Key.Equals(that.Key));

            public override bool Equals(object that) => (that is ChooseTalent other) && Equals(other);

            public static bool operator ==(ChooseTalent this_, ChooseTalent that) => this_ is null || that is null ? object.Equals(this_, that) : this_.Equals(that);

            public static bool operator !=(ChooseTalent this_, ChooseTalent that) => this_ is null || that is null ? !object.Equals(this_, that) : !this_.Equals(that);

        }

        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class CitySeed : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<CitySeed>
        {
            /// <summary>
            /// Reducer name for a record that carries no argument fields.
            /// </summary>
            string IReducerArgs.ReducerName => "city_seed";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            /// <summary>
            /// With no fields, the formatted text is just the type name followed by an empty pair
            /// of braces.
            /// </summary>
            public override string ToString() => $"CitySeed {{  }}";

            /// <summary>
            /// A constant hash is consistent with Equals, which treats every non-null CitySeed as
            /// equal to any other.
            /// </summary>
            public override int GetHashCode() => 0;

            /// <summary>
            /// There are no fields to compare, so any non-null instance equals this one.
            /// </summary>
            public bool Equals(CitySeed that) => that is not null;

            public override bool Equals(object that) => (that is CitySeed other) && Equals(other);

            /// <summary>
            /// Two CitySeed instances are therefore == unless exactly one of them is null.
            /// </summary>
            public static bool operator ==(CitySeed this_, CitySeed that) => this_ is null || that is null ? object.Equals(this_, that) : this_.Equals(that);

            public static bool operator !=(CitySeed this_, CitySeed that) => this_ is null || that is null ? !object.Equals(this_, that) : !this_.Equals(that);
            public CitySeed()
            {
            }
            /// <summary>
            /// Codec for a record with no fields: Read takes nothing from the reader and the
            /// registered product has no elements.
            /// </summary>
            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<CitySeed>
            {
                /// <summary>
                /// Returns a new instance without reading from the stream, so the reader position
                /// stays where it was.
                /// </summary>
                public CitySeed Read(System.IO.BinaryReader reader) => new CitySeed
                {
                };

                public void Write(System.IO.BinaryWriter writer, CitySeed value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Empty product, matching Read's zero-field layout.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<CitySeed>(typeRef => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                    }));

                /// <summary>
                /// Forwards to the public registration method, as in the other codecs.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<CitySeed>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
        }
    }
}
