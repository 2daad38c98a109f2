/*
 * Defines the argument classes for several reducer calls, each nested in the abstract Reducer and
 * holding the values one call carries. The nested readonly BSATN structs turn these objects into
 * bytes and back: Read builds an empty instance with the parameterless constructor and fills it
 * through ReadFields, Write hands the instance to WriteFields, and GetAlgebraicType registers a
 * product type with one named element per field. IStructuralReadWrite.GetSerializer returns a
 * fresh BSATN, and IReducerArgs.ReducerName gives the fixed name string of each call. Equality is
 * by value: Equals, GetHashCode and the == and != operators compare the same fields, and
 * Equals(object) returns false for an instance of a different reducer class.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using SpacetimeDB;
using SpacetimeDB.BSATN;

namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        public sealed partial class SetName : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<Reducer.SetName>
        {
            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<SetName>
            {
                /// <summary>
                /// Registers SetName with the registrar and returns the reference it hands back.
                /// The factory ignores its argument and builds a product with no elements, so the
                /// registered type describes no fields at all.
                /// </summary>
                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) =>
                    registrar.RegisterType<SetName>(_ => new AlgebraicType.Product(new AggregateElement[]
                    {
                    }));

                /// <summary>
                /// IReadWrite requires a method that returns the base AlgebraicType, so this
                /// explicit member forwards to the public overload. Callers that hold the struct
                /// directly still get the narrower AlgebraicType.Ref.
                /// </summary>
                AlgebraicType SpacetimeDB.BSATN.IReadWrite<SetName>.GetAlgebraicType(ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
        }

        [SpacetimeDB.TypeAttribute]
        [DataContract]
        public sealed partial class SetStyle : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<Reducer.SetStyle>
        {
            /// <summary>
            /// The DataMember names are the snake_case forms used by DataContract serialization,
            /// and they are the same strings given as element names in GetAlgebraicType below.
            /// </summary>
            [DataMember(Name = "female")]
            public bool Female;
            [DataMember(Name = "beard")]
            public bool Beard;
            [DataMember(Name = "hood_up")]
            public bool HoodUp;
            /// <summary>
            /// A byte, so any value from 0 to 255 fits; the U8 reader-writer in BSATN describes it.
            /// </summary>
            [DataMember(Name = "outfit")]
            public byte Outfit;

            /// <summary>
            /// Copies each argument into the field of the same name, and `this.` tells the field
            /// apart from the parameter that shadows it. No value is checked, so every combination
            /// of flags and every Outfit byte is accepted.
            /// </summary>
            public SetStyle(
                bool Female,
                bool Beard,
                bool HoodUp,
                byte Outfit
            )
            {
                this.Female = Female;
                this.Beard = Beard;
                this.HoodUp = HoodUp;
                this.Outfit = Outfit;
            }

            /// <summary>
            /// Leaves all three flags false and Outfit at 0. BSATN.Read calls this constructor
            /// before it fills the fields, so the class has to keep a public parameterless
            /// constructor.
            /// </summary>
            public SetStyle()
            {
            }

            /// <summary>
            /// Implemented explicitly, so the name is reachable only through IReducerArgs. The
            /// literal "set_style" is fixed here and does not change if the class is renamed.
            /// </summary>
            string IReducerArgs.ReducerName => "set_style";

            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<Reducer.SetStyle>
            {
                /// <summary>
                /// Static and readonly, so one reader-writer per field is shared by every BSATN
                /// value. The struct itself holds no state, which makes `new BSATN()` cheap.
                /// Internal access lets other code in the assembly reach these instances.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.Bool FemaleRW = new();
                internal static readonly SpacetimeDB.BSATN.Bool BeardRW = new();
                internal static readonly SpacetimeDB.BSATN.Bool HoodUpRW = new();
                internal static readonly SpacetimeDB.BSATN.U8 OutfitRW = new();

                /// <summary>
                /// Each call returns a new object. It is built with the parameterless constructor
                /// and then ReadFields takes this reducer's fields from the reader, which advances
                /// the stream past them.
                /// </summary>
                public Reducer.SetStyle Read(System.IO.BinaryReader reader)
                {
                    var result = new Reducer.SetStyle();
                    result.ReadFields(reader);
                    return result;
                }

                /// <summary>
                /// All the work is delegated to the instance. A null value throws when WriteFields
                /// is called on it.
                /// </summary>
                public void Write(System.IO.BinaryWriter writer, Reducer.SetStyle value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Lists the elements in declaration order (female, beard, hood_up, outfit), each
                /// typed by its matching static reader-writer. The registrar is passed down so that
                /// those element types can register themselves too.
                /// </summary>
                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) =>
                    registrar.RegisterType<Reducer.SetStyle>(_ => new AlgebraicType.Product(new AggregateElement[]
                    {
                        new("female", FemaleRW.GetAlgebraicType(registrar)),
                        new("beard", BeardRW.GetAlgebraicType(registrar)),
                        new("hood_up", HoodUpRW.GetAlgebraicType(registrar)),
                        new("outfit", OutfitRW.GetAlgebraicType(registrar)),
                    }));

                /// <summary>
                /// Uses the same forwarding as SetName: the interface gets the base type, and the
                /// public method keeps the Ref return.
                /// </summary>
                AlgebraicType SpacetimeDB.BSATN.IReadWrite<Reducer.SetStyle>.GetAlgebraicType(ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }

            /// <summary>
            /// Returns a new default BSATN boxed as object. The interface exposes no generic type,
            /// so callers have to cast the result to use it.
            /// </summary>
            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            /// <summary>
            /// The doubled braces in the interpolated string produce literal braces. Each field
            /// value is formatted through StringUtil.GenericToString.
            /// </summary>
            public override string ToString() => $"SetStyle {{ Female = {SpacetimeDB.BSATN.StringUtil.GenericToString(Female)}, Beard = {SpacetimeDB.BSATN.StringUtil.GenericToString(Beard)}, HoodUp = {SpacetimeDB.BSATN.StringUtil.GenericToString(HoodUp)}, Outfit = {SpacetimeDB.BSATN.StringUtil.GenericToString(Outfit)} }}";

            /// <summary>
            /// Boolean hashes are 1 for true and 0 for false, and a byte hashes to its own value.
            /// For example, Female true, Beard true, HoodUp false and Outfit 3 give 1^1^0^3 = 3.
            /// Instances that are equal always share a hash, because the same four fields feed both
            /// this method and Equals.
            /// </summary>
            public override int GetHashCode()
            {
                return Female.GetHashCode() ^ Beard.GetHashCode() ^ HoodUp.GetHashCode() ^ Outfit.GetHashCode();
            }

            /// <summary>
            /// The cast to object makes the null test a plain reference comparison. Without it, the
            /// overloaded == below would run and call back into Equals. A null argument returns
            /// false; otherwise all four fields must match.
            /// </summary>
            public bool Equals(Reducer.SetStyle that)
            {
                if (((object?)that) == null) {
                    return false;
                }
                return Female.Equals(that.Female) && Beard.Equals(that.Beard) && HoodUp.Equals(that.HoodUp) && Outfit.Equals(that.Outfit);
            }

            /// <summary>
            /// Returns false for null and for any object that is not a SetStyle, including other
            /// Reducer subclasses, because `as` yields null for them. Any SetStyle goes on to the
            /// typed overload.
            /// </summary>
            public override bool Equals(object? that)
            {
                if (that == null) {
                    return false;
                }
                var that_ = that as Reducer.SetStyle;
                if (that_ == null) {
                    return false;
                }
                return Equals(that_);
            }

            /// <summary>
            /// When either side is null, object.Equals returns true only if both are null. The
            /// casts to object keep these null tests from re-entering this operator. Two non-null
            /// operands use the typed Equals.
            /// </summary>
            public static bool operator ==(Reducer.SetStyle? this_, Reducer.SetStyle? that)
            {
                if (((object?)this_) == null || ((object?)that) == null) {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            /// <summary>
            /// Negates exactly the logic of ==, so for every pair of operands the two operators
            /// give opposite results.
            /// </summary>
            public static bool operator !=(Reducer.SetStyle? this_, Reducer.SetStyle? that)
            {
                if (((object?)this_) == null || ((object?)that) == null) {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }

        [SpacetimeDB.TypeAttribute]
        [DataContract]
        public sealed partial class SetupWorldV2 : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<Reducer.SetupWorldV2>
        {
            /// <summary>
            /// The name is written out in full rather than built from the class name: SetupWorldV2
            /// becomes "setup_world_v_2", with an underscore before the digit.
            /// </summary>
            string IReducerArgs.ReducerName => "setup_world_v_2";

            /// <summary>
            /// There are no fields, so nothing is read and the reader's position stays where it
            /// was. Read still calls this method, keeping the same path as the classes that do have
            /// fields.
            /// </summary>
            public void ReadFields(System.IO.BinaryReader reader)
            {
            }

            /// <summary>
            /// Writes no bytes.
            /// </summary>
            public void WriteFields(System.IO.BinaryWriter writer)
            {
            }

            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<Reducer.SetupWorldV2>
            {
                /// <summary>
                /// Returns a new instance on every call, although every instance compares equal to
                /// every other.
                /// </summary>
                public Reducer.SetupWorldV2 Read(System.IO.BinaryReader reader)
                {
                    var result = new Reducer.SetupWorldV2();
                    result.ReadFields(reader);
                    return result;
                }

                /// <summary>
                /// Delegates to the empty WriteFields, so nothing reaches the writer.
                /// </summary>
                public void Write(System.IO.BinaryWriter writer, Reducer.SetupWorldV2 value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Builds an empty product, the same shape as SetName, because the class declares
                /// no fields.
                /// </summary>
                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) =>
                    registrar.RegisterType<Reducer.SetupWorldV2>(_ => new AlgebraicType.Product(new AggregateElement[]
                    {
                    }));

                /// <summary>
                /// Forwards to the public overload to satisfy the interface's base-type return.
                /// </summary>
                AlgebraicType SpacetimeDB.BSATN.IReadWrite<Reducer.SetupWorldV2>.GetAlgebraicType(ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }

            /// <summary>
            /// Returns a fresh boxed serializer, as in the other reducer classes.
            /// </summary>
            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            /// <summary>
            /// Prints "SetupWorldV2 {  }" with two spaces between the literal braces.
            /// </summary>
            public override string ToString() => $"SetupWorldV2 {{  }}";


            /// <summary>
            /// A constant hash is required here. Equals treats every non-null instance as equal, so
            /// all instances must report the same hash code.
            /// </summary>
            public override int GetHashCode()
            {
                
                return 0;
            }

            /// <summary>
            /// With no fields to compare, any non-null argument is equal.
            /// </summary>
            public bool Equals(Reducer.SetupWorldV2 that)
            {
                if (((object?)that) == null) {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Rejects null and other types, then defers to the typed overload.
            /// </summary>
            public override bool Equals(object? that)
            {
                if (that == null) {
                    return false;
                }
                var that_ = that as Reducer.SetupWorldV2;
                if (that_ == null) {
                    return false;
                }
                return Equals(that_);
            }

            /// <summary>
            /// Follows the same null handling as the other == operators. Two nulls are equal, one
            /// null is unequal, and two instances are always equal.
            /// </summary>
            public static bool operator ==(Reducer.SetupWorldV2? this_, Reducer.SetupWorldV2? that)
            {
                if (((object?)this_) == null || ((object?)that) == null) {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            /// <summary>
            /// Gives the exact negation of ==.
            /// </summary>
            public static bool operator !=(Reducer.SetupWorldV2? this_, Reducer.SetupWorldV2? that)
            {
                if (((object?)this_) == null || ((object?)that) == null) {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }

        [SpacetimeDB.TypeAttribute]
        [DataContract]
        public sealed partial class SetupWorldV3 : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<Reducer.SetupWorldV3>
        {
            /// <summary>
            /// The name string follows the same pattern as V2: "setup_world_v_3".
            /// </summary>
            string IReducerArgs.ReducerName => "setup_world_v_3";

            /// <summary>
            /// No fields, so no bytes are consumed.
            /// </summary>
            public void ReadFields(System.IO.BinaryReader reader)
            {
            }

            public void WriteFields(System.IO.BinaryWriter writer)
            {
            }

            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<Reducer.SetupWorldV3>
            {
                /// <summary>
                /// Builds a new empty instance and leaves the reader's position unchanged.
                /// </summary>
                public Reducer.SetupWorldV3 Read(System.IO.BinaryReader reader)
                {
                    var result = new Reducer.SetupWorldV3();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(System.IO.BinaryWriter writer, Reducer.SetupWorldV3 value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// An empty product, because nothing is declared to serialize.
                /// </summary>
                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) =>
                    registrar.RegisterType<Reducer.SetupWorldV3>(_ => new AlgebraicType.Product(new AggregateElement[]
                    {
                    }));

                AlgebraicType SpacetimeDB.BSATN.IReadWrite<Reducer.SetupWorldV3>.GetAlgebraicType(ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => $"SetupWorldV3 {{  }}";


            /// <summary>
            /// Returns 0 for every instance, which agrees with Equals returning true for any two
            /// non-null instances.
            /// </summary>
            public override int GetHashCode()
            {
                
                return 0;
            }

            /// <summary>
            /// Any non-null SetupWorldV3 is equal to this one.
            /// </summary>
            public bool Equals(Reducer.SetupWorldV3 that)
            {
                if (((object?)that) == null) {
                    return false;
                }
                return true;
            }

            public override bool Equals(object? that)
            {
                if (that == null) {
                    return false;
                }
                var that_ = that as Reducer.SetupWorldV3;
                if (that_ == null) {
                    return false;
                }
                return Equals(that_);
            }

            /// <summary>
            /// Two nulls compare equal, and a null against an instance compares unequal.
            /// </summary>
            public static bool operator ==(Reducer.SetupWorldV3? this_, Reducer.SetupWorldV3? that)
            {
                if (((object?)this_) == null || ((object?)that) == null) {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(Reducer.SetupWorldV3? this_, Reducer.SetupWorldV3? that)
            {
                if (((object?)this_) == null || ((object?)that) == null) {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }

        [SpacetimeDB.TypeAttribute]
        [DataContract]
        public sealed partial class SetupWorldV4 : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<Reducer.SetupWorldV4>
        {
            /// <summary>
            /// The literal is "setup_world_v_4", with the underscore before the digit as in the
            /// other SetupWorld names.
            /// </summary>
            string IReducerArgs.ReducerName => "setup_world_v_4";

            /// <summary>
            /// Empty, because the class carries no data.
            /// </summary>
            public void ReadFields(System.IO.BinaryReader reader)
            {
            }

            public void WriteFields(System.IO.BinaryWriter writer)
            {
            }

            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<Reducer.SetupWorldV4>
            {
                /// <summary>
                /// Reads no bytes and returns a fresh instance.
                /// </summary>
                public Reducer.SetupWorldV4 Read(System.IO.BinaryReader reader)
                {
                    var result = new Reducer.SetupWorldV4();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(System.IO.BinaryWriter writer, Reducer.SetupWorldV4 value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Registers a product type with no elements.
                /// </summary>
                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) =>
                    registrar.RegisterType<Reducer.SetupWorldV4>(_ => new AlgebraicType.Product(new AggregateElement[]
                    {
                    }));

                AlgebraicType SpacetimeDB.BSATN.IReadWrite<Reducer.SetupWorldV4>.GetAlgebraicType(ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => $"SetupWorldV4 {{  }}";


            /// <summary>
            /// A constant hash that is consistent with the field-less equality below.
            /// </summary>
            public override int GetHashCode()
            {
                
                return 0;
            }

            /// <summary>
            /// Only a null argument makes this false.
            /// </summary>
            public bool Equals(Reducer.SetupWorldV4 that)
            {
                if (((object?)that) == null) {
                    return false;
                }
                return true;
            }

            public override bool Equals(object? that)
            {
                if (that == null) {
                    return false;
                }
                var that_ = that as Reducer.SetupWorldV4;
                if (that_ == null) {
                    return false;
                }
                return Equals(that_);
            }

            /// <summary>
            /// Uses the same null rules as the other equality operators in this class family.
            /// </summary>
            public static bool operator ==(Reducer.SetupWorldV4? this_, Reducer.SetupWorldV4? that)
            {
                if (((object?)this_) == null || ((object?)that) == null) {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(Reducer.SetupWorldV4? this_, Reducer.SetupWorldV4? that)
            {
                if (((object?)this_) == null || ((object?)that) == null) {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }

        [SpacetimeDB.TypeAttribute]
        [DataContract]
        public sealed partial class SetupWorldV5 : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<Reducer.SetupWorldV5>
        {
            /// <summary>
            /// The literal is "setup_world_v_5".
            /// </summary>
            string IReducerArgs.ReducerName => "setup_world_v_5";

            public void ReadFields(System.IO.BinaryReader reader)
            {
            }

            public void WriteFields(System.IO.BinaryWriter writer)
            {
            }

            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<Reducer.SetupWorldV5>
            {
                /// <summary>
                /// Returns a new empty instance without touching the stream.
                /// </summary>
                public Reducer.SetupWorldV5 Read(System.IO.BinaryReader reader)
                {
                    var result = new Reducer.SetupWorldV5();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(System.IO.BinaryWriter writer, Reducer.SetupWorldV5 value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// The element list is empty because the class declares no fields.
                /// </summary>
                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) =>
                    registrar.RegisterType<Reducer.SetupWorldV5>(_ => new AlgebraicType.Product(new AggregateElement[]
                    {
                    }));

                AlgebraicType SpacetimeDB.BSATN.IReadWrite<Reducer.SetupWorldV5>.GetAlgebraicType(ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => $"SetupWorldV5 {{  }}";


            /// <summary>
            /// Every instance shares hash 0 because every non-null instance is equal.
            /// </summary>
            public override int GetHashCode()
            {
                
                return 0;
            }

            /// <summary>
            /// Returns true for any non-null SetupWorldV5.
            /// </summary>
            public bool Equals(Reducer.SetupWorldV5 that)
            {
                if (((object?)that) == null) {
                    return false;
                }
                return true;
            }

            public override bool Equals(object? that)
            {
                if (that == null) {
                    return false;
                }
                var that_ = that as Reducer.SetupWorldV5;
                if (that_ == null) {
                    return false;
                }
                return Equals(that_);
            }

            /// <summary>
            /// Returns true for two nulls, false for a null against an instance, and true for any
            /// two instances.
            /// </summary>
            public static bool operator ==(Reducer.SetupWorldV5? this_, Reducer.SetupWorldV5? that)
            {
                if (((object?)this_) == null || ((object?)that) == null) {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(Reducer.SetupWorldV5? this_, Reducer.SetupWorldV5? that)
            {
                if (((object?)this_) == null || ((object?)that) == null) {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }

        [SpacetimeDB.TypeAttribute]
        [DataContract]
        public sealed partial class SetupWorldV6 : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<Reducer.SetupWorldV6>
        {
            /// <summary>
            /// The literal is "setup_world_v_6".
            /// </summary>
            string IReducerArgs.ReducerName => "setup_world_v_6";

            public void ReadFields(System.IO.BinaryReader reader)
            {
            }

            public void WriteFields(System.IO.BinaryWriter writer)
            {
            }

            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<Reducer.SetupWorldV6>
            {
                /// <summary>
                /// Consumes nothing from the reader.
                /// </summary>
                public Reducer.SetupWorldV6 Read(System.IO.BinaryReader reader)
                {
                    var result = new Reducer.SetupWorldV6();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(System.IO.BinaryWriter writer, Reducer.SetupWorldV6 value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Registers an empty product.
                /// </summary>
                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) =>
                    registrar.RegisterType<Reducer.SetupWorldV6>(_ => new AlgebraicType.Product(new AggregateElement[]
                    {
                    }));

                AlgebraicType SpacetimeDB.BSATN.IReadWrite<Reducer.SetupWorldV6>.GetAlgebraicType(ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => $"SetupWorldV6 {{  }}";


            /// <summary>
            /// A constant hash, matching the field-less Equals.
            /// </summary>
            public override int GetHashCode()
            {
                
                return 0;
            }

            /// <summary>
            /// Only a null argument is unequal.
            /// </summary>
            public bool Equals(Reducer.SetupWorldV6 that)
            {
                if (((object?)that) == null) {
                    return false;
                }
                return true;
            }

            public override bool Equals(object? that)
            {
                if (that == null) {
                    return false;
                }
                var that_ = that as Reducer.SetupWorldV6;
                if (that_ == null) {
                    return false;
                }
                return Equals(that_);
            }

            /// <summary>
            /// Two instances are always equal, and two nulls are equal.
            /// </summary>
            public static bool operator ==(Reducer.SetupWorldV6? this_, Reducer.SetupWorldV6? that)
            {
                if (((object?)this_) == null || ((object?)that) == null) {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(Reducer.SetupWorldV6? this_, Reducer.SetupWorldV6? that)
            {
                if (((object?)this_) == null || ((object?)that) == null) {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }

        [SpacetimeDB.TypeAttribute]
        [DataContract]
        public sealed partial class SpendStatPoint : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<Reducer.SpendStatPoint>
        {
            /// <summary>
            /// A byte from 0 to 255, with no range checked here.
            /// </summary>
            [DataMember(Name = "stat")]
            public byte Stat;

            /// <summary>
            /// Stores the argument as given.
            /// </summary>
            public SpendStatPoint(
                byte Stat
            )
            {
                this.Stat = Stat;
            }

            /// <summary>
            /// Leaves Stat at 0 until ReadFields or a caller assigns it.
            /// </summary>
            public SpendStatPoint()
            {
            }

            /// <summary>
            /// The fixed name is "spend_stat_point".
            /// </summary>
            string IReducerArgs.ReducerName => "spend_stat_point";

            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<Reducer.SpendStatPoint>
            {
                /// <summary>
                /// The single shared reader-writer, typed U8 to match the byte field.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U8 StatRW = new();

                /// <summary>
                /// Builds a default instance, then lets ReadFields take the stat from the reader.
                /// </summary>
                public Reducer.SpendStatPoint Read(System.IO.BinaryReader reader)
                {
                    var result = new Reducer.SpendStatPoint();
                    result.ReadFields(reader);
                    return result;
                }

                /// <summary>
                /// A null value throws when WriteFields is called on it.
                /// </summary>
                public void Write(System.IO.BinaryWriter writer, Reducer.SpendStatPoint value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Registers a product type with one element named "stat", the same name as the
                /// DataMember.
                /// </summary>
                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) =>
                    registrar.RegisterType<Reducer.SpendStatPoint>(_ => new AlgebraicType.Product(new AggregateElement[]
                    {
                        new("stat", StatRW.GetAlgebraicType(registrar)),
                    }));

                AlgebraicType SpacetimeDB.BSATN.IReadWrite<Reducer.SpendStatPoint>.GetAlgebraicType(ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }

            /// <summary>
            /// Boxes a new serializer for callers that use the non-generic interface.
            /// </summary>
            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => $"SpendStatPoint {{ Stat = {SpacetimeDB.BSATN.StringUtil.GenericToString(Stat)} }}";

            /// <summary>
            /// A byte hashes to its own value, so Stat 7 gives 7, and distinct stats always give
            /// distinct hashes.
            /// </summary>
            public override int GetHashCode()
            {
                return Stat.GetHashCode();
            }

            /// <summary>
            /// A null argument returns false; otherwise the single byte is compared.
            /// </summary>
            public bool Equals(Reducer.SpendStatPoint that)
            {
                if (((object?)that) == null) {
                    return false;
                }
                return Stat.Equals(that.Stat);
            }

            public override bool Equals(object? that)
            {
                if (that == null) {
                    return false;
                }
                var that_ = that as Reducer.SpendStatPoint;
                if (that_ == null) {
                    return false;
                }
                return Equals(that_);
            }

            /// <summary>
            /// When either side is null, object.Equals decides, which is true only for two nulls.
            /// </summary>
            public static bool operator ==(Reducer.SpendStatPoint? this_, Reducer.SpendStatPoint? that)
            {
                if (((object?)this_) == null || ((object?)that) == null) {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            /// <summary>
            /// Always the opposite of ==.
            /// </summary>
            public static bool operator !=(Reducer.SpendStatPoint? this_, Reducer.SpendStatPoint? that)
            {
                if (((object?)this_) == null || ((object?)that) == null) {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }

        [SpacetimeDB.TypeAttribute]
        [DataContract]
        public sealed partial class TalkToNpc : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<Reducer.TalkToNpc>
        {
            /// <summary>
            /// Both strings default to empty through the parameterless constructor but can be set
            /// to null. GetHashCode and Equals allow for that case.
            /// </summary>
            [DataMember(Name = "npc")]
            public string Npc;
            [DataMember(Name = "text")]
            public string Text;

            /// <summary>
            /// Stores both strings without checking them, so null or empty values are kept as
            /// given.
            /// </summary>
            public TalkToNpc(
                string Npc,
                string Text
            )
            {
                this.Npc = Npc;
                this.Text = Text;
            }

            /// <summary>
            /// Starts both fields as empty strings, so a default instance holds no nulls before
            /// ReadFields runs.
            /// </summary>
            public TalkToNpc()
            {
                Npc = "";
                Text = "";
            }

            /// <summary>
            /// The fixed name is "talk_to_npc".
            /// </summary>
            string IReducerArgs.ReducerName => "talk_to_npc";

            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<Reducer.TalkToNpc>
            {
                /// <summary>
                /// String reader-writers shared by all BSATN values, one for each text field.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.String NpcRW = new();
                internal static readonly SpacetimeDB.BSATN.String TextRW = new();

                /// <summary>
                /// Builds an instance whose strings start empty, then replaces them with the values
                /// ReadFields decodes.
                /// </summary>
                public Reducer.TalkToNpc Read(System.IO.BinaryReader reader)
                {
                    var result = new Reducer.TalkToNpc();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(System.IO.BinaryWriter writer, Reducer.TalkToNpc value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Registers a product type with the elements "npc" then "text", in declaration
                /// order.
                /// </summary>
                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) =>
                    registrar.RegisterType<Reducer.TalkToNpc>(_ => new AlgebraicType.Product(new AggregateElement[]
                    {
                        new("npc", NpcRW.GetAlgebraicType(registrar)),
                        new("text", TextRW.GetAlgebraicType(registrar)),
                    }));

                AlgebraicType SpacetimeDB.BSATN.IReadWrite<Reducer.TalkToNpc>.GetAlgebraicType(ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            /// <summary>
            /// Both strings are formatted through GenericToString inside escaped literal braces.
            /// </summary>
            public override string ToString() => $"TalkToNpc {{ Npc = {SpacetimeDB.BSATN.StringUtil.GenericToString(Npc)}, Text = {SpacetimeDB.BSATN.StringUtil.GenericToString(Text)} }}";

            /// <summary>
            /// A null field contributes 0 to the hash. For example, Npc null and Text "" give 0 ^
            /// "".GetHashCode(). Two instances that Equals accepts always produce the same value.
            /// </summary>
            public override int GetHashCode()
            {
                return (Npc == null ? 0 : Npc.GetHashCode()) ^ (Text == null ? 0 : Text.GetHashCode());
            }

            /// <summary>
            /// Each field is null-aware: two nulls match, a null against a string does not, and two
            /// strings are compared with string.Equals, which is ordinal and case-sensitive, so
            /// "Bob" and "bob" differ.
            /// </summary>
            public bool Equals(Reducer.TalkToNpc that)
            {
                if (((object?)that) == null) {
                    return false;
                }
                return (Npc == null ? that.Npc == null : Npc.Equals(that.Npc)) && (Text == null ? that.Text == null : Text.Equals(that.Text));
            }

            /// <summary>
            /// Rejects null and any object that is not a TalkToNpc before calling the typed
            /// comparison.
            /// </summary>
            public override bool Equals(object? that)
            {
                if (that == null) {
                    return false;
                }
                var that_ = that as Reducer.TalkToNpc;
                if (that_ == null) {
                    return false;
                }
                return Equals(that_);
            }

            /// <summary>
            /// Keeps null operands out of the typed Equals, so comparing against null never
            /// dereferences null.
            /// </summary>
            public static bool operator ==(Reducer.TalkToNpc? this_, Reducer.TalkToNpc? that)
            {
                if (((object?)this_) == null || ((object?)that) == null) {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(Reducer.TalkToNpc? this_, Reducer.TalkToNpc? that)
            {
                if (((object?)this_) == null || ((object?)that) == null) {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }

        [SpacetimeDB.TypeAttribute]
        [DataContract]
        public sealed partial class TradeAnswer : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<Reducer.TradeAnswer>
        {
            /// <summary>
            /// A 64-bit unsigned offer id, so any value up to ulong.MaxValue is stored.
            /// </summary>
            [DataMember(Name = "offer_id")]
            public ulong OfferId;
            [DataMember(Name = "accept")]
            public bool Accept;

            /// <summary>
            /// Copies the offer id and the choice as given.
            /// </summary>
            public TradeAnswer(
                ulong OfferId,
                bool Accept
            )
            {
                this.OfferId = OfferId;
                this.Accept = Accept;
            }

            /// <summary>
            /// Leaves OfferId at 0 and Accept false.
            /// </summary>
            public TradeAnswer()
            {
            }

            /// <summary>
            /// The fixed name is "trade_answer".
            /// </summary>
            string IReducerArgs.ReducerName => "trade_answer";

            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<Reducer.TradeAnswer>
            {
                /// <summary>
                /// A U64 reader-writer for the id and a Bool reader-writer for the choice, shared
                /// through static readonly fields.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U64 OfferIdRW = new();
                internal static readonly SpacetimeDB.BSATN.Bool AcceptRW = new();
            }

            /// <summary>
            /// Returns a new boxed BSATN value.
            /// </summary>
            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            /// <summary>
            /// Formats both fields through GenericToString.
            /// </summary>
            public override string ToString() => $"TradeAnswer {{ OfferId = {SpacetimeDB.BSATN.StringUtil.GenericToString(OfferId)}, Accept = {SpacetimeDB.BSATN.StringUtil.GenericToString(Accept)} }}";

            /// <summary>
            /// The ulong hash folds the high and low 32 bits together with XOR, and a bool adds 1
            /// or 0. For example, OfferId 5 with Accept true gives 5 ^ 1 = 4.
            /// </summary>
            public override int GetHashCode()
            {
                return OfferId.GetHashCode() ^ Accept.GetHashCode();
            }

            /// <summary>
            /// A null argument returns false. Otherwise the id and the choice must both match, so
            /// an accept and a decline of the same offer are unequal.
            /// </summary>
            public bool Equals(Reducer.TradeAnswer that)
            {
                if (((object?)that) == null) {
                    return false;
                }
                return OfferId.Equals(that.OfferId) && Accept.Equals(that.Accept);
            }

            /// <summary>
            /// Returns false for null and for other reducer classes, because the `as` cast yields
            /// null for them.
            /// </summary>
            public override bool Equals(object? that)
            {
                if (that == null) {
                    return false;
                }
                var that_ = that as Reducer.TradeAnswer;
                if (that_ == null) {
                    return false;
                }
                return Equals(that_);
            }

            /// <summary>
            /// When either side is null, the result is true only for two nulls; otherwise the typed
            /// Equals decides.
            /// </summary>
            public static bool operator ==(Reducer.TradeAnswer? this_, Reducer.TradeAnswer? that)
            {
                if (((object?)this_) == null || ((object?)that) == null) {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            /// <summary>
            /// The negation of ==, using the same null handling.
            /// </summary>
            public static bool operator !=(Reducer.TradeAnswer? this_, Reducer.TradeAnswer? that)
            {
                if (((object?)this_) == null || ((object?)that) == null) {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }
        }
    }
}
