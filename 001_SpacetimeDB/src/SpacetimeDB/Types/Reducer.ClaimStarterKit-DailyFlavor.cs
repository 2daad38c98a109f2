/*
 * Declares the argument types for a set of named reducer calls, each as a sealed nested subclass
 * of Reducer that can turn itself into BSATN bytes and describe its own shape as a product type.
 * The zero-argument reducers (ClaimStarterKit, ClassSeed, ClearLetters, CreatureSeed) read and
 * write no bytes, and every pair of their instances counts as equal. The reducers with fields
 * (CraftAid, CraftRecipe, CreateCharacter, DailyFlavor) hand serialization to a nested BSATN
 * struct that holds one static reader/writer per field and registers a product type listing those
 * fields. Value equality, hashing and ToString are written out field by field, with string fields
 * compared in a null-aware way.
 */
using SpacetimeDB.BSATN;

using System.Runtime.Serialization;

namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class ClaimStarterKit : Reducer, IReducerArgs, IStructuralReadWrite, System.IEquatable<ClaimStarterKit>
        {
            /// <summary>
            /// Snake-case name this argument type reports through IReducerArgs; it is a fixed
            /// literal and is separate from the C# class name.
            /// </summary>
            string IReducerArgs.ReducerName => "claim_starter_kit";
            /// <summary>
            /// The reducer has no arguments, so reading consumes no bytes and leaves the reader's
            /// position where it was.
            /// </summary>
            public void ReadFields(System.IO.BinaryReader reader)
            {
            }

            /// <summary>
            /// Writes nothing, so the encoded arguments of this reducer are zero bytes long.
            /// </summary>
            public void WriteFields(System.IO.BinaryWriter writer)
            {
            }

            /// <summary>
            /// Returns a new BSATN struct boxed as object, which lets callers that only know
            /// IStructuralReadWrite reach the typed reader/writer.
            /// </summary>
            object IStructuralReadWrite.GetSerializer() => new BSATN();

            public readonly partial struct BSATN : IReadWrite<ClaimStarterKit>
            {
                /// <summary>
                /// Builds a fresh instance without touching the reader, matching the empty
                /// ReadFields above.
                /// </summary>
                public ClaimStarterKit Read(System.IO.BinaryReader reader) => new ClaimStarterKit
                {
                };

                /// <summary>
                /// Delegates to the instance's WriteFields, which emits no bytes for this type.
                /// </summary>
                public void Write(System.IO.BinaryWriter writer, ClaimStarterKit value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Registers ClaimStarterKit with the registrar as a product type with an empty
                /// element list, the shape that matches the zero bytes written above.
                /// </summary>
                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) => registrar.RegisterType<ClaimStarterKit>(_ => new AlgebraicType.Product(new AggregateElement[]
                {
                }));
                /// <summary>
                /// Explicit interface form of GetAlgebraicType; it forwards to the public overload,
                /// whose AlgebraicType.Ref result is returned here as an AlgebraicType.
                /// </summary>
                AlgebraicType IReadWrite<ClaimStarterKit>.GetAlgebraicType(ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

            /// <summary>
            /// The doubled braces in the interpolated string are escapes, so the result is the
            /// literal text "ClaimStarterKit {  }".
            /// </summary>
            public override string ToString() => $"ClaimStarterKit {{  }}";

            /// <summary>
            /// Constant hash: with no fields, all non-null instances are equal, so they must share
            /// one hash code.
            /// </summary>
            public override int GetHashCode() => 0;
            /// <summary>
            /// The cast to object makes the null test a reference comparison and keeps it from
            /// calling the overloaded == below, which calls back into Equals.
            /// </summary>
            public bool Equals(ClaimStarterKit that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                // There are no fields to compare, so any non-null ClaimStarterKit equals this one.
                return true;
            }

            /// <summary>
            /// The object overload rejects null and, through the as cast, any other type, including
            /// other Reducer subclasses, before using the typed Equals.
            /// </summary>
            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                var that_ = that as ClaimStarterKit;
                if (((object)that_) == null)
                {
                    return false;
                }
                return Equals(that_);
            }

            /// <summary>
            /// When either side is null, object.Equals decides: two nulls give true, and one null
            /// gives false. Otherwise the typed Equals is used.
            /// </summary>
            public static bool operator ==(ClaimStarterKit this_, ClaimStarterKit that)
            {
                if (((object)this_) == null || ((object)that) == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            /// <summary>
            /// Negation of the == logic with the same null handling, so a != b is always !(a == b).
            /// </summary>
            public static bool operator !=(ClaimStarterKit this_, ClaimStarterKit that)
            {
                if (((object)this_) == null || ((object)that) == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }
    }

    public abstract partial class Reducer
    {
        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class ClassSeed : Reducer, IReducerArgs, IStructuralReadWrite, System.IEquatable<ClassSeed>
        {
            /// <summary>
            /// Name this argument type reports through IReducerArgs; like the other zero-argument
            /// types, its payload is empty.
            /// </summary>
            string IReducerArgs.ReducerName => "class_seed";
            /// <summary>
            /// No arguments to decode; the reader is left untouched.
            /// </summary>
            public void ReadFields(System.IO.BinaryReader reader)
            {
            }

            public void WriteFields(System.IO.BinaryWriter writer)
            {
            }

            object IStructuralReadWrite.GetSerializer() => new BSATN();

            public readonly partial struct BSATN : IReadWrite<ClassSeed>
            {
                /// <summary>
                /// Returns a new ClassSeed and consumes no input, because the type has no fields.
                /// </summary>
                public ClassSeed Read(System.IO.BinaryReader reader) => new ClassSeed
                {
                };

                public void Write(System.IO.BinaryWriter writer, ClassSeed value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Registers ClassSeed as an empty product type; adding a field would require
                /// changing this list, the reader and the writer together.
                /// </summary>
                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) => registrar.RegisterType<ClassSeed>(_ => new AlgebraicType.Product(new AggregateElement[]
                {
                }));
                AlgebraicType IReadWrite<ClassSeed>.GetAlgebraicType(ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

            public override string ToString() => $"ClassSeed {{  }}";

            /// <summary>
            /// All instances are equal, so every instance uses the same hash of 0.
            /// </summary>
            public override int GetHashCode() => 0;
            public bool Equals(ClassSeed that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                // Any non-null ClassSeed is equal to any other.
                return true;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                // The as cast yields null for anything that is not a ClassSeed, which turns into a
                // false result below.
                var that_ = that as ClassSeed;
                if (((object)that_) == null)
                {
                    return false;
                }
                return Equals(that_);
            }

            /// <summary>
            /// Null-safe equality: null == null is true, and an instance compared with null is
            /// false.
            /// </summary>
            public static bool operator ==(ClassSeed this_, ClassSeed that)
            {
                if (((object)this_) == null || ((object)that) == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(ClassSeed this_, ClassSeed that)
            {
                if (((object)this_) == null || ((object)that) == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }
    }

    public abstract partial class Reducer
    {
        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class ClearLetters : Reducer, IReducerArgs, IStructuralReadWrite, System.IEquatable<ClearLetters>
        {
            /// <summary>
            /// Reported reducer name for ClearLetters; the type carries no arguments.
            /// </summary>
            string IReducerArgs.ReducerName => "clear_letters";
            public void ReadFields(System.IO.BinaryReader reader)
            {
            }

            public void WriteFields(System.IO.BinaryWriter writer)
            {
            }

            /// <summary>
            /// Boxes a new BSATN struct so the serializer can be retrieved through the non-generic
            /// interface.
            /// </summary>
            object IStructuralReadWrite.GetSerializer() => new BSATN();

            public readonly partial struct BSATN : IReadWrite<ClearLetters>
            {
                public ClearLetters Read(System.IO.BinaryReader reader) => new ClearLetters
                {
                };

                public void Write(System.IO.BinaryWriter writer, ClearLetters value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Empty product type for ClearLetters, matching the zero bytes that WriteFields
                /// produces.
                /// </summary>
                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) => registrar.RegisterType<ClearLetters>(_ => new AlgebraicType.Product(new AggregateElement[]
                {
                }));
                AlgebraicType IReadWrite<ClearLetters>.GetAlgebraicType(ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

            /// <summary>
            /// Prints "ClearLetters {  }"; the doubled braces are escapes in the interpolated
            /// string.
            /// </summary>
            public override string ToString() => $"ClearLetters {{  }}";

            public override int GetHashCode() => 0;
            public bool Equals(ClearLetters that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                // Any non-null instance compares equal, and this fits the constant hash of 0
                // above.
                return true;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                var that_ = that as ClearLetters;
                if (((object)that_) == null)
                {
                    return false;
                }
                return Equals(that_);
            }

            /// <summary>
            /// Uses object.Equals when either side is null, so no member is called on a null
            /// reference.
            /// </summary>
            public static bool operator ==(ClearLetters this_, ClearLetters that)
            {
                if (((object)this_) == null || ((object)that) == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            /// <summary>
            /// Inverse of == with the same null cases.
            /// </summary>
            public static bool operator !=(ClearLetters this_, ClearLetters that)
            {
                if (((object)this_) == null || ((object)that) == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }
    }

    public partial class Reducer
    {
        [Type]
        [DataContract]
        public sealed partial class CraftAid : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<CraftAid>
        {
            /// <summary>
            /// Single byte argument, range 0–255, encoded with the U8 reader/writer below. The
            /// DataMember name gives the serialized name "tier".
            /// </summary>
            [DataMember(Name = "tier")]
            public byte Tier;

            /// <summary>
            /// Sets the field directly; the parameter shares the field's name, so this. is needed
            /// to tell them apart.
            /// </summary>
            public CraftAid(byte Tier)
            {
                this.Tier = Tier;
            }

            /// <summary>
            /// Parameterless constructor, used by the BSATN reader; Tier keeps its default of 0
            /// until ReadFields fills it in.
            /// </summary>
            public CraftAid()
            {
            }

            /// <summary>
            /// Reducer name that this argument type reports through IReducerArgs.
            /// </summary>
            string IReducerArgs.ReducerName => "craft_aid";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<global::SpacetimeDB.Types.Reducer.CraftAid>
            {
                /// <summary>
                /// One shared U8 reader/writer for the Tier field, created once per type and reused
                /// by every read, write and type registration.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U8 TierRW = new();
                /// <summary>
                /// Creates an empty CraftAid and lets the instance's ReadFields fill its fields
                /// from the reader.
                /// </summary>
                public global::SpacetimeDB.Types.Reducer.CraftAid Read(System.IO.BinaryReader reader)
                {
                    var ret = new global::SpacetimeDB.Types.Reducer.CraftAid();
                    ret.ReadFields(reader);
                    return ret;
                }

                /// <summary>
                /// Encoding is delegated to the instance's WriteFields.
                /// </summary>
                public void Write(System.IO.BinaryWriter writer, global::SpacetimeDB.Types.Reducer.CraftAid value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Registers CraftAid as a product with one element named "Tier" whose type comes
                /// from the U8 reader/writer; the element list defines the registered shape.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<global::SpacetimeDB.Types.Reducer.CraftAid>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Tier), TierRW.GetAlgebraicType(registrar)),
                }));
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<global::SpacetimeDB.Types.Reducer.CraftAid>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

            /// <summary>
            /// Formats the value through StringUtil.GenericToString, for example "CraftAid { Tier =
            /// 3 }" when Tier is 3, assuming that helper prints a byte as its number.
            /// </summary>
            public override string ToString() => $"CraftAid {{ Tier = {SpacetimeDB.BSATN.StringUtil.GenericToString(Tier)} }}";

            /// <summary>
            /// A byte hashes to its own value, so CraftAid instances with Tier 3 and Tier 5 get the
            /// hashes 3 and 5.
            /// </summary>
            public override int GetHashCode()
            {
                return Tier.GetHashCode();
            }


            /// <summary>
            /// Two CraftAid values are equal exactly when their Tier bytes match; null always gives
            /// false.
            /// </summary>
            public bool Equals(CraftAid that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                return Tier.Equals(that.Tier);
            }

            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                // The as cast filters out other types, including other reducers, so they are never
                // equal to a CraftAid.
                var that_ = that as CraftAid;
                if (((object)that_) == null)
                {
                    return false;
                }
                return Equals(that_);
            }

            /// <summary>
            /// A null on either side goes to object.Equals; two non-null values are compared by
            /// Tier.
            /// </summary>
            public static bool operator ==(CraftAid this_, CraftAid that)
            {
                if (((object)this_) == null || ((object)that) == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(CraftAid this_, CraftAid that)
            {
                if (((object)this_) == null || ((object)that) == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }
    }

    public partial class Reducer
    {
        [Type]
        [DataContract]
        public sealed partial class CraftRecipe : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<CraftRecipe>
        {
            /// <summary>
            /// String argument encoded with the BSATN String reader/writer; it can be null only if
            /// it is passed to the constructor that way.
            /// </summary>
            [DataMember(Name = "key")]
            public string Key;

            public CraftRecipe(string Key)
            {
                this.Key = Key;
            }

            /// <summary>
            /// The parameterless constructor sets Key to an empty string, so a freshly created
            /// instance never holds null before ReadFields runs.
            /// </summary>
            public CraftRecipe()
            {
                Key = "";
            }

            string IReducerArgs.ReducerName => "craft_recipe";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<global::SpacetimeDB.Types.Reducer.CraftRecipe>
            {
                /// <summary>
                /// Shared String reader/writer for Key, used by this struct's type registration.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.String KeyRW = new();
                /// <summary>
                /// Builds an instance whose Key starts as "" and then calls the instance's
                /// ReadFields to fill it from the stream.
                /// </summary>
                public global::SpacetimeDB.Types.Reducer.CraftRecipe Read(System.IO.BinaryReader reader)
                {
                    var ret = new global::SpacetimeDB.Types.Reducer.CraftRecipe();
                    ret.ReadFields(reader);
                    return ret;
                }

                public void Write(System.IO.BinaryWriter writer, global::SpacetimeDB.Types.Reducer.CraftRecipe value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Registers CraftRecipe as a one-element product, with "Key" typed by the String
                /// reader/writer.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<global::SpacetimeDB.Types.Reducer.CraftRecipe>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Key), KeyRW.GetAlgebraicType(registrar)),
                }));
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<global::SpacetimeDB.Types.Reducer.CraftRecipe>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

            /// <summary>
            /// Formats Key through GenericToString inside "CraftRecipe { Key = ... }".
            /// </summary>
            public override string ToString() => $"CraftRecipe {{ Key = {SpacetimeDB.BSATN.StringUtil.GenericToString(Key)} }}";

            /// <summary>
            /// A null Key hashes to 0 instead of throwing, so instances built with a null key can
            /// still be used in hashed collections.
            /// </summary>
            public override int GetHashCode()
            {
                return (Key != null ? Key.GetHashCode() : 0);
            }


            public bool Equals(CraftRecipe that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                // Null-aware comparison: two null keys are equal, and null against "" is not. For
                // example, Key null vs null gives true, null vs "" gives false, and "a" vs "a"
                // gives true through string.Equals.
                return ((((Key != null) && (that.Key != null) && Key.Equals(that.Key))) || ((Key == null) && (that.Key == null)));
            }

            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                // Anything that is not a CraftRecipe becomes null here and compares as unequal.
                var that_ = that as CraftRecipe;
                if (((object)that_) == null)
                {
                    return false;
                }
                return Equals(that_);
            }

            /// <summary>
            /// The casts to object keep the null checks from calling this operator again.
            /// </summary>
            public static bool operator ==(CraftRecipe this_, CraftRecipe that)
            {
                if (((object)this_) == null || ((object)that) == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            /// <summary>
            /// Same null rules as ==, with the result negated.
            /// </summary>
            public static bool operator !=(CraftRecipe this_, CraftRecipe that)
            {
                if (((object)this_) == null || ((object)that) == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }
    }

    public partial class Reducer
    {
        [Type]
        [DataContract]
        public sealed partial class CreateCharacter : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<CreateCharacter>
        {
            /// <summary>
            /// Character-creation arguments: two strings (Name, Oath), fifteen bytes and one float
            /// (Height), each with a snake_case DataMember name.
            /// </summary>
            [DataMember(Name = "name")]
            public string Name;
            [DataMember(Name = "race")]
            public byte Race;
            /// <summary>
            /// The short field names Cls, Str, Dex, Con, Intel, Wis and Cha are serialized under
            /// "cls", "str", "dex", "con", "intel", "wis" and "cha".
            /// </summary>
            [DataMember(Name = "cls")]
            public byte Cls;
            [DataMember(Name = "str")]
            public byte Str;
            [DataMember(Name = "dex")]
            public byte Dex;
            [DataMember(Name = "con")]
            public byte Con;
            [DataMember(Name = "intel")]
            public byte Intel;
            [DataMember(Name = "wis")]
            public byte Wis;
            [DataMember(Name = "cha")]
            public byte Cha;
            [DataMember(Name = "bonus_a")]
            public byte BonusA;
            [DataMember(Name = "bonus_b")]
            public byte BonusB;
            [DataMember(Name = "origin")]
            public byte Origin;
            [DataMember(Name = "oath")]
            public string Oath;
            [DataMember(Name = "hair_style")]
            public byte HairStyle;
            [DataMember(Name = "hair_color")]
            public byte HairColor;
            [DataMember(Name = "skin_tone")]
            public byte SkinTone;
            [DataMember(Name = "face_shape")]
            public byte FaceShape;
            /// <summary>
            /// The only floating-point argument, encoded as a 32-bit float (F32).
            /// </summary>
            [DataMember(Name = "height")]
            public float Height;

            /// <summary>
            /// Assigns all eighteen fields in the same order as the declarations and the registered
            /// product elements; strings are stored as given, including null.
            /// </summary>
            public CreateCharacter(string Name, byte Race, byte Cls, byte Str, byte Dex, byte Con, byte Intel, byte Wis, byte Cha, byte BonusA, byte BonusB, byte Origin, string Oath, byte HairStyle, byte HairColor, byte SkinTone, byte FaceShape, float Height)
            {
                this.Name = Name;
                this.Race = Race;
                this.Cls = Cls;
                this.Str = Str;
                this.Dex = Dex;
                this.Con = Con;
                this.Intel = Intel;
                this.Wis = Wis;
                this.Cha = Cha;
                this.BonusA = BonusA;
                this.BonusB = BonusB;
                this.Origin = Origin;
                this.Oath = Oath;
                this.HairStyle = HairStyle;
                this.HairColor = HairColor;
                this.SkinTone = SkinTone;
                this.FaceShape = FaceShape;
                this.Height = Height;
            }

            /// <summary>
            /// Only the two string fields need defaults; the byte fields and Height start at 0.
            /// </summary>
            public CreateCharacter()
            {
                Name = "";
                Oath = "";
            }

            /// <summary>
            /// Reducer name this argument type reports for character creation.
            /// </summary>
            string IReducerArgs.ReducerName => "create_character";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<global::SpacetimeDB.Types.Reducer.CreateCharacter>
            {
                /// <summary>
                /// One static reader/writer per field, declared in field order; each is shared by
                /// all CreateCharacter serializations.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.String NameRW = new();
                internal static readonly SpacetimeDB.BSATN.U8 RaceRW = new();
                internal static readonly SpacetimeDB.BSATN.U8 ClsRW = new();
                internal static readonly SpacetimeDB.BSATN.U8 StrRW = new();
                internal static readonly SpacetimeDB.BSATN.U8 DexRW = new();
                internal static readonly SpacetimeDB.BSATN.U8 ConRW = new();
                internal static readonly SpacetimeDB.BSATN.U8 IntelRW = new();
                internal static readonly SpacetimeDB.BSATN.U8 WisRW = new();
                internal static readonly SpacetimeDB.BSATN.U8 ChaRW = new();
                internal static readonly SpacetimeDB.BSATN.U8 BonusARW = new();
                internal static readonly SpacetimeDB.BSATN.U8 BonusBRW = new();
                internal static readonly SpacetimeDB.BSATN.U8 OriginRW = new();
                internal static readonly SpacetimeDB.BSATN.String OathRW = new();
                internal static readonly SpacetimeDB.BSATN.U8 HairStyleRW = new();
                internal static readonly SpacetimeDB.BSATN.U8 HairColorRW = new();
                internal static readonly SpacetimeDB.BSATN.U8 SkinToneRW = new();
                internal static readonly SpacetimeDB.BSATN.U8 FaceShapeRW = new();
                /// <summary>
                /// Height uses F32, the 4-byte floating-point reader/writer, unlike the single-byte
                /// U8 used by the other numeric fields.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.F32 HeightRW = new();
                /// <summary>
                /// Constructs an instance with empty Name and Oath, then lets the instance's
                /// ReadFields overwrite every field from the stream.
                /// </summary>
                public global::SpacetimeDB.Types.Reducer.CreateCharacter Read(System.IO.BinaryReader reader)
                {
                    var ret = new global::SpacetimeDB.Types.Reducer.CreateCharacter();
                    ret.ReadFields(reader);
                    return ret;
                }

                public void Write(System.IO.BinaryWriter writer, global::SpacetimeDB.Types.Reducer.CreateCharacter value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Registers an eighteen-element product whose names come from nameof and whose
                /// order follows the field declarations; reordering this list changes the
                /// registered shape.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<global::SpacetimeDB.Types.Reducer.CreateCharacter>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Name), NameRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Race), RaceRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Cls), ClsRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Str), StrRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Dex), DexRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Con), ConRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Intel), IntelRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Wis), WisRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Cha), ChaRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(BonusA), BonusARW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(BonusB), BonusBRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Origin), OriginRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Oath), OathRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(HairStyle), HairStyleRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(HairColor), HairColorRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(SkinTone), SkinToneRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(FaceShape), FaceShapeRW.GetAlgebraicType(registrar)),
                    new SpacetimeDB.BSATN.AggregateElement(nameof(Height), HeightRW.GetAlgebraicType(registrar)),
                }));
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<global::SpacetimeDB.Types.Reducer.CreateCharacter>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

            /// <summary>
            /// Prints every field in declaration order, each through GenericToString.
            /// </summary>
            public override string ToString() => $"CreateCharacter {{ Name = {SpacetimeDB.BSATN.StringUtil.GenericToString(Name)}, Race = {SpacetimeDB.BSATN.StringUtil.GenericToString(Race)}, Cls = {SpacetimeDB.BSATN.StringUtil.GenericToString(Cls)}, Str = {SpacetimeDB.BSATN.StringUtil.GenericToString(Str)}, Dex = {SpacetimeDB.BSATN.StringUtil.GenericToString(Dex)}, Con = {SpacetimeDB.BSATN.StringUtil.GenericToString(Con)}, Intel = {SpacetimeDB.BSATN.StringUtil.GenericToString(Intel)}, Wis = {SpacetimeDB.BSATN.StringUtil.GenericToString(Wis)}, Cha = {SpacetimeDB.BSATN.StringUtil.GenericToString(Cha)}, BonusA = {SpacetimeDB.BSATN.StringUtil.GenericToString(BonusA)}, BonusB = {SpacetimeDB.BSATN.StringUtil.GenericToString(BonusB)}, Origin = {SpacetimeDB.BSATN.StringUtil.GenericToString(Origin)}, Oath = {SpacetimeDB.BSATN.StringUtil.GenericToString(Oath)}, HairStyle = {SpacetimeDB.BSATN.StringUtil.GenericToString(HairStyle)}, HairColor = {SpacetimeDB.BSATN.StringUtil.GenericToString(HairColor)}, SkinTone = {SpacetimeDB.BSATN.StringUtil.GenericToString(SkinTone)}, FaceShape = {SpacetimeDB.BSATN.StringUtil.GenericToString(FaceShape)}, Height = {SpacetimeDB.BSATN.StringUtil.GenericToString(Height)} }}";

            public override int GetHashCode()
            {
                // Combines the field hashes with XOR, with null strings counting as 0. Byte hashes
                // are the byte values, so equal values cancel: Str = 10 and Dex = 10 contribute 10
                // ^ 10 = 0, and swapping two bytes leaves the hash unchanged. Equals still tells
                // such values apart.
                return (Name != null ? Name.GetHashCode() : 0)
                    ^ Race.GetHashCode()
                    ^ Cls.GetHashCode()
                    ^ Str.GetHashCode()
                    ^ Dex.GetHashCode()
                    ^ Con.GetHashCode()
                    ^ Intel.GetHashCode()
                    ^ Wis.GetHashCode()
                    ^ Cha.GetHashCode()
                    ^ BonusA.GetHashCode()
                    ^ BonusB.GetHashCode()
                    ^ Origin.GetHashCode()
                    ^ (Oath != null ? Oath.GetHashCode() : 0)
                    ^ HairStyle.GetHashCode()
                    ^ HairColor.GetHashCode()
                    ^ SkinTone.GetHashCode()
                    ^ FaceShape.GetHashCode()
                    ^ Height.GetHashCode();
            }


            public bool Equals(CreateCharacter that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                // Compares every field; the strings use the null-aware pattern and Height uses
                // float.Equals, which treats NaN as equal to NaN, unlike ==. The && chain stops at
                // the first field that differs.
                return ((((Name != null) && (that.Name != null) && Name.Equals(that.Name))) || ((Name == null) && (that.Name == null)))
                    && Race.Equals(that.Race)
                    && Cls.Equals(that.Cls)
                    && Str.Equals(that.Str)
                    && Dex.Equals(that.Dex)
                    && Con.Equals(that.Con)
                    && Intel.Equals(that.Intel)
                    && Wis.Equals(that.Wis)
                    && Cha.Equals(that.Cha)
                    && BonusA.Equals(that.BonusA)
                    && BonusB.Equals(that.BonusB)
                    && Origin.Equals(that.Origin)
                    && (((Oath != null) && (that.Oath != null) && Oath.Equals(that.Oath))
                        || ((Oath == null) && (that.Oath == null)))
                    && HairStyle.Equals(that.HairStyle)
                    && HairColor.Equals(that.HairColor)
                    && SkinTone.Equals(that.SkinTone)
                    && FaceShape.Equals(that.FaceShape)
                    && Height.Equals(that.Height);
            }

            /// <summary>
            /// Rejects null and non-CreateCharacter objects before the field-by-field comparison.
            /// </summary>
            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                var that_ = that as CreateCharacter;
                if (((object)that_) == null)
                {
                    return false;
                }
                return Equals(that_);
            }

            /// <summary>
            /// Either side null: the result is true only when both are null. Otherwise all eighteen
            /// fields are compared.
            /// </summary>
            public static bool operator ==(CreateCharacter this_, CreateCharacter that)
            {
                if (((object)this_) == null || ((object)that) == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(CreateCharacter this_, CreateCharacter that)
            {
                if (((object)this_) == null || ((object)that) == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }
    }

    public abstract partial class Reducer
    {
        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class CreatureSeed : Reducer, IReducerArgs, IStructuralReadWrite, System.IEquatable<CreatureSeed>
        {
            /// <summary>
            /// Reported reducer name for CreatureSeed, a reducer whose argument list is empty.
            /// </summary>
            string IReducerArgs.ReducerName => "creature_seed";
            /// <summary>
            /// Nothing to read, so the stream is not advanced.
            /// </summary>
            public void ReadFields(System.IO.BinaryReader reader)
            {
            }

            public void WriteFields(System.IO.BinaryWriter writer)
            {
            }

            object IStructuralReadWrite.GetSerializer() => new BSATN();

            public readonly partial struct BSATN : IReadWrite<CreatureSeed>
            {
                /// <summary>
                /// Returns a new instance without reading any bytes.
                /// </summary>
                public CreatureSeed Read(System.IO.BinaryReader reader) => new CreatureSeed
                {
                };

                public void Write(System.IO.BinaryWriter writer, CreatureSeed value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Registers an empty product type for CreatureSeed.
                /// </summary>
                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) => registrar.RegisterType<CreatureSeed>(_ => new AlgebraicType.Product(new AggregateElement[]
                {
                }));
                AlgebraicType IReadWrite<CreatureSeed>.GetAlgebraicType(ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

            public override string ToString() => $"CreatureSeed {{  }}";

            /// <summary>
            /// Constant hash, consistent with every non-null instance being equal.
            /// </summary>
            public override int GetHashCode() => 0;
            public bool Equals(CreatureSeed that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                // With no fields, any non-null CreatureSeed counts as equal.
                return true;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                var that_ = that as CreatureSeed;
                if (((object)that_) == null)
                {
                    return false;
                }
                return Equals(that_);
            }

            /// <summary>
            /// Null-safe: object.Equals covers the null cases, and the typed Equals covers the
            /// rest.
            /// </summary>
            public static bool operator ==(CreatureSeed this_, CreatureSeed that)
            {
                if (((object)this_) == null || ((object)that) == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(CreatureSeed this_, CreatureSeed that)
            {
                if (((object)this_) == null || ((object)that) == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }
    }

    public abstract partial class Reducer
    {
        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class DailyFlavor : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<DailyFlavor>
        {
            /// <summary>
            /// Three string arguments (Key, Title, Text) serialized as "key", "title" and "text".
            /// </summary>
            [DataMember(Name = "key")]
            public string Key;
            [DataMember(Name = "title")]
            public string Title;
            [DataMember(Name = "text")]
            public string Text;

            /// <summary>
            /// Stores the three strings as given, so any of them may be null.
            /// </summary>
            public DailyFlavor(string Key, string Title, string Text)
            {
                this.Key = Key;
                this.Title = Title;
                this.Text = Text;
            }

            /// <summary>
            /// Defaults all three strings to "" so that a fresh instance has no null fields.
            /// </summary>
            public DailyFlavor()
            {
                Key = "";
                Title = "";
                Text = "";
            }

            /// <summary>
            /// Reducer name reported through IReducerArgs for this argument type.
            /// </summary>
            string IReducerArgs.ReducerName => "daily_flavor";

            /// <summary>
            /// Returns the nested BSATN serializer boxed as object for callers that only hold an
            /// IStructuralReadWrite.
            /// </summary>
            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            /// <summary>
            /// Lists all three fields in declaration order, each formatted by GenericToString.
            /// </summary>
            public override string ToString() => $"DailyFlavor {{ Key = {SpacetimeDB.BSATN.StringUtil.GenericToString(Key)}, Title = {SpacetimeDB.BSATN.StringUtil.GenericToString(Title)}, Text = {SpacetimeDB.BSATN.StringUtil.GenericToString(Text)} }}";

            public override int GetHashCode()
            {
                // XOR of the three string hashes, with null counting as 0. Two fields holding the
                // same string cancel each other out, so Title = Text = "x" hashes the same as both
                // being null, apart from Key.
                return (Key != null ? Key.GetHashCode() : 0)
                    ^ (Title != null ? Title.GetHashCode() : 0)
                    ^ (Text != null ? Text.GetHashCode() : 0);
            }


            public bool Equals(DailyFlavor that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                // Each string uses the null-aware rule: both null gives equal, one null gives
                // unequal, and otherwise string.Equals decides. All three must match.
                return ((((Key != null) && (that.Key != null) && Key.Equals(that.Key))) || ((Key == null) && (that.Key == null)))
                    && ((((Title != null) && (that.Title != null) && Title.Equals(that.Title))) || ((Title == null) && (that.Title == null)))
                    && ((((Text != null) && (that.Text != null) && Text.Equals(that.Text))) || ((Text == null) && (that.Text == null)));
            }

            /// <summary>
            /// Object overload: null and non-DailyFlavor arguments give false, and the rest go to
            /// the typed Equals.
            /// </summary>
            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                // The as cast turns a value of any other type into null, which is rejected just
                // below.
                var that_ = that as DailyFlavor;
                if (((object)that_) == null)
                {
                    return false;
                }
                return Equals(that_);
            }

        }
    }

}
