/*
 * Defines the client-side argument classes for server reducers, one sealed class per reducer, each
 * nested in the abstract Reducer and giving its wire name through IReducerArgs.ReducerName. Each
 * class pairs public fields with a nested readonly BSATN struct. Read builds an empty instance and
 * lets ReadFields fill it, Write hands the value to WriteFields, and GetAlgebraicType registers a
 * product type whose elements follow the field order. Equality is by field value, and the
 * operators cast to object before null tests so they never re-enter themselves. Heartbeat32 and
 * HouseRest have no fields, so they read and write nothing and all their instances compare equal.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using SpacetimeDB.BSATN;

namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        [TypeAttribute]
[DataContractAttribute]
public sealed partial class GmSetCode : Reducer, IReducerArgs, IStructuralReadWrite, IEquatable<GmSetCode>
{
    /// <summary>The code to set (u32 raw).</summary>
    [DataMemberAttribute(Name = "code")]
    public uint Code;
    
    /// <summary>
    /// Sets the single payload field. The parameterless constructor below leaves Code at 0 until
    /// deserialization overwrites it.
    /// </summary>
    public GmSetCode(
        uint Code
    )
    {
        this.Code = Code;
    }
    
    /// <summary>
    /// BSATN.Read needs this constructor: it creates a blank instance first and only then lets
    /// ReadFields assign Code.
    /// </summary>
    public GmSetCode() { }
    /// <summary>
    /// Fixed per class and separate from the C# type name, so renaming the class would leave the
    /// name sent for this reducer unchanged.
    /// </summary>
    string IReducerArgs.ReducerName => "gm_set_code";
    /// <summary>
    /// Returns a new BSATN struct on each call. The struct keeps its serializers in static fields,
    /// so no per-call state is created or lost.
    /// </summary>
    object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
    /// <summary>
    /// The doubled braces are escapes that produce literal braces in the interpolated string. Only
    /// the field value goes through GenericToString.
    /// </summary>
    public override string ToString() => $"GmSetCode {{ Code = {SpacetimeDB.BSATN.StringUtil.GenericToString(Code)} }}";
    
    /// <summary>
    /// Hashes only Code, the same field Equals compares, so equal instances always produce equal
    /// hash codes.
    /// </summary>
    public override int GetHashCode()
    {
        return Code.GetHashCode();
    }
    
    public bool Equals(GmSetCode that)
    {
        // The cast to object forces a plain reference test. Writing that == null here would call
        // the overloaded operator, which calls back into Equals.
        if (((object)that) == null)
        {
            return false;
        }
        return Code.Equals(that.Code);
    }
    
    /// <summary>
    /// The as-cast yields null for any other runtime type, so the method returns false. Because the
    /// class is sealed, no subtype can pass the cast.
    /// </summary>
    public override bool Equals(object that)
    {
        if (that == null)
        {
            return false;
        }
        var that_ = that as GmSetCode;
        if (((object)that_) == null)
        {
            return false;
        }
        return Equals(that_);
    }
    
    public static bool operator ==(GmSetCode this_, GmSetCode that)
    {
        // If either side is null, object.Equals returns true only when both are null. For example,
        // null == null is true and x == null is false, and no member of a null instance is
        // touched.
        if (((object)this_) == null || ((object)that) == null)
        {
            return object.Equals(this_, that);
        }
        return this_.Equals(that);
    }
    
    public static bool operator !=(GmSetCode this_, GmSetCode that)
    {
        // Negates each branch of ==, so the two operators can never disagree for the same pair of
        // operands.
        if (((object)this_) == null || ((object)that) == null)
        {
            return !object.Equals(this_, that);
        }
        return !this_.Equals(that);
    }
    
    /// <summary>
    /// Stateless readonly struct that serves as the IReadWrite for GmSetCode. Every copy shares the
    /// same static per-field serializer.
    /// </summary>
    public readonly struct BSATN : IReadWrite<GmSetCode>
    {
        /// <summary>
        /// U32 serializer matching the uint field. Here it is used only to describe Code's type
        /// during registration.
        /// </summary>
        internal static readonly SpacetimeDB.BSATN.U32 CodeRW = new();
        
        public GmSetCode Read(BinaryReader reader)
        {
            // Construct first, then populate: ReadFields consumes the bytes for each field from
            // the reader's current position.
            var result = new GmSetCode();
            result.ReadFields(reader);
            return result;
        }
        
        public void Write(BinaryWriter writer, GmSetCode value)
        {
            // All encoding is left to the value's own WriteFields. Passing a null value would
            // throw NullReferenceException on this call.
            value.WriteFields(writer);
        }
        
        /// <summary>
        /// Registers a one-element product type. nameof yields the C# name Code rather than the
        /// data-member name code, so the two spellings differ in case. The factory ignores its
        /// argument and takes element types from the static serializers.
        /// </summary>
        public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<GmSetCode>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]{
            new SpacetimeDB.BSATN.AggregateElement(nameof(Code), CodeRW.GetAlgebraicType(registrar)),
        }));
        
        /// <summary>
        /// The explicit interface member forwards to the public overload, so callers through
        /// IReadWrite receive the same registered reference, converted to AlgebraicType.
        /// </summary>
        SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<GmSetCode>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
    }
}
[TypeAttribute]
[DataContractAttribute]
public sealed partial class GmSetHour : Reducer, IReducerArgs, IStructuralReadWrite, IEquatable<GmSetHour>
{
    /// <summary>The hour to set (u8).</summary>
    [DataMemberAttribute(Name = "hour")]
    public byte Hour;
    
    /// <summary>
    /// Hour is a byte, so any value from 0 to 255 is accepted here without a range check.
    /// </summary>
    public GmSetHour(
        byte Hour
    )
    {
        this.Hour = Hour;
    }
    
    /// <summary>
    /// Leaves Hour at 0 until ReadFields assigns it during BSATN.Read.
    /// </summary>
    public GmSetHour() { }
    /// <summary>
    /// Constant per class. It does not depend on Hour.
    /// </summary>
    string IReducerArgs.ReducerName => "gm_set_hour";
    object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
    public override string ToString() => $"GmSetHour {{ Hour = {SpacetimeDB.BSATN.StringUtil.GenericToString(Hour)} }}";
    
    public override int GetHashCode()
    {
        // A byte's hash is its own value, so Hour 7 hashes to 7. This stays consistent with Equals
        // comparing Hour alone.
        return Hour.GetHashCode();
    }
    
    public bool Equals(GmSetHour that)
    {
        if (((object)that) == null)
        {
            return false;
        }
        // Field-by-field value comparison. Two distinct instances holding the same Hour are equal.
        return Hour.Equals(that.Hour);
    }
    
    public override bool Equals(object that)
    {
        if (that == null)
        {
            return false;
        }
        var that_ = that as GmSetHour;
        if (((object)that_) == null)
        {
            return false;
        }
        // Reached only after the cast succeeds, so the typed overload never sees a null or foreign
        // object.
        return Equals(that_);
    }
    
    public static bool operator ==(GmSetHour this_, GmSetHour that)
    {
        if (((object)this_) == null || ((object)that) == null)
        {
            // Handles the null cases without dereferencing either operand.
            return object.Equals(this_, that);
        }
        return this_.Equals(that);
    }
    
    public static bool operator !=(GmSetHour this_, GmSetHour that)
    {
        if (((object)this_) == null || ((object)that) == null)
        {
            return !object.Equals(this_, that);
        }
        return !this_.Equals(that);
    }
    
    public readonly struct BSATN : IReadWrite<GmSetHour>
    {
        /// <summary>
        /// U8 serializer matching the byte field. It supplies Hour's element type at registration.
        /// </summary>
        internal static readonly SpacetimeDB.BSATN.U8 HourRW = new();
        
        public GmSetHour Read(BinaryReader reader)
        {
            // Follows the same two-step construct-then-fill pattern as the other Read methods.
            var result = new GmSetHour();
            result.ReadFields(reader);
            return result;
        }
        
        public void Write(BinaryWriter writer, GmSetHour value)
        {
            value.WriteFields(writer);
        }
        
        /// <summary>
        /// Produces a product with a single element named Hour, typed by HourRW.
        /// </summary>
        public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<GmSetHour>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]{
            new SpacetimeDB.BSATN.AggregateElement(nameof(Hour), HourRW.GetAlgebraicType(registrar)),
        }));
        
        SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<GmSetHour>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
    }
}
[TypeAttribute]
[DataContractAttribute]
public sealed partial class GmSetLevel : Reducer, IReducerArgs, IStructuralReadWrite, IEquatable<GmSetLevel>
{
    /// <summary>Level to set (u32 raw).</summary>
    [DataMemberAttribute(Name = "level")]
    public uint Level;
    
    /// <summary>
    /// Stores the raw uint level. Any value from 0 to uint.MaxValue passes through unchecked.
    /// </summary>
    public GmSetLevel(
        uint Level
    )
    {
        this.Level = Level;
    }
    
    /// <summary>
    /// Required so Read can create an instance before any field bytes are consumed.
    /// </summary>
    public GmSetLevel() { }
    /// <summary>
    /// Wire name for this reducer, distinct from the one on GmSummonAll even though both carry a
    /// single uint Level.
    /// </summary>
    string IReducerArgs.ReducerName => "gm_set_level";
    object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
    public override string ToString() => $"GmSetLevel {{ Level = {SpacetimeDB.BSATN.StringUtil.GenericToString(Level)} }}";
    
    public override int GetHashCode()
    {
        return Level.GetHashCode();
    }
    
    public bool Equals(GmSetLevel that)
    {
        if (((object)that) == null)
        {
            return false;
        }
        // Compares Level only. Reference identity plays no part, so separately constructed copies
        // with the same Level are equal.
        return Level.Equals(that.Level);
    }
    
    public override bool Equals(object that)
    {
        if (that == null)
        {
            return false;
        }
        // GmSetLevel and GmSummonAll have the same field layout, yet a GmSummonAll with Level 5
        // fails this cast. A GmSetLevel with Level 5 therefore reports it unequal.
        var that_ = that as GmSetLevel;
        if (((object)that_) == null)
        {
            return false;
        }
        return Equals(that_);
    }
    
    public static bool operator ==(GmSetLevel this_, GmSetLevel that)
    {
        if (((object)this_) == null || ((object)that) == null)
        {
            return object.Equals(this_, that);
        }
        return this_.Equals(that);
    }
    
    public static bool operator !=(GmSetLevel this_, GmSetLevel that)
    {
        if (((object)this_) == null || ((object)that) == null)
        {
            return !object.Equals(this_, that);
        }
        return !this_.Equals(that);
    }
    
    public readonly struct BSATN : IReadWrite<GmSetLevel>
    {
        /// <summary>
        /// U32 serializer for the uint Level field, shared by all copies of this struct.
        /// </summary>
        internal static readonly SpacetimeDB.BSATN.U32 LevelRW = new();
        
        public GmSetLevel Read(BinaryReader reader)
        {
            var result = new GmSetLevel();
            result.ReadFields(reader);
            return result;
        }
        
        public void Write(BinaryWriter writer, GmSetLevel value)
        {
            value.WriteFields(writer);
        }
        
        /// <summary>
        /// Registers GmSetLevel under its own type key, even though its single element has the same
        /// name and type as GmSummonAll's.
        /// </summary>
        public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<GmSetLevel>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]{
            new SpacetimeDB.BSATN.AggregateElement(nameof(Level), LevelRW.GetAlgebraicType(registrar)),
        }));
        
        SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<GmSetLevel>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
    }
}
[TypeAttribute]
[DataContractAttribute]
public sealed partial class GmSetWeather : Reducer, IReducerArgs, IStructuralReadWrite, IEquatable<GmSetWeather>
{
    /// <summary>The weather to set (u8).</summary>
    [DataMemberAttribute(Name = "weather")]
    public byte Weather;
    
    /// <summary>
    /// Weather is a byte, so its range is 0 to 255, and no validation happens here.
    /// </summary>
    public GmSetWeather(
        byte Weather
    )
    {
        this.Weather = Weather;
    }
    
    /// <summary>
    /// Default state is Weather 0 until Read fills the field.
    /// </summary>
    public GmSetWeather() { }
    string IReducerArgs.ReducerName => "gm_set_weather";
    object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
    public override string ToString() => $"GmSetWeather {{ Weather = {SpacetimeDB.BSATN.StringUtil.GenericToString(Weather)} }}";
    
    public override int GetHashCode()
    {
        // Uses the byte's value as its hash, matching what Equals compares.
        return Weather.GetHashCode();
    }
    
    public bool Equals(GmSetWeather that)
    {
        if (((object)that) == null)
        {
            return false;
        }
        return Weather.Equals(that.Weather);
    }
    
    public override bool Equals(object that)
    {
        if (that == null)
        {
            return false;
        }
        // A non-null object of another type yields null here, and the method returns false.
        var that_ = that as GmSetWeather;
        if (((object)that_) == null)
        {
            return false;
        }
        return Equals(that_);
    }
    
    public static bool operator ==(GmSetWeather this_, GmSetWeather that)
    {
        if (((object)this_) == null || ((object)that) == null)
        {
            return object.Equals(this_, that);
        }
        return this_.Equals(that);
    }
    
    public static bool operator !=(GmSetWeather this_, GmSetWeather that)
    {
        if (((object)this_) == null || ((object)that) == null)
        {
            return !object.Equals(this_, that);
        }
        return !this_.Equals(that);
    }
    
    public readonly struct BSATN : IReadWrite<GmSetWeather>
    {
        /// <summary>
        /// U8 serializer for the byte Weather field.
        /// </summary>
        internal static readonly SpacetimeDB.BSATN.U8 WeatherRW = new();
        
        public GmSetWeather Read(BinaryReader reader)
        {
            // New instance first, then ReadFields advances the reader past this type's bytes.
            var result = new GmSetWeather();
            result.ReadFields(reader);
            return result;
        }
        
        public void Write(BinaryWriter writer, GmSetWeather value)
        {
            // Writes nothing itself. Output order is whatever WriteFields emits.
            value.WriteFields(writer);
        }
        
        public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<GmSetWeather>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]{
            new SpacetimeDB.BSATN.AggregateElement(nameof(Weather), WeatherRW.GetAlgebraicType(registrar)),
        }));
        
        SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<GmSetWeather>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
    }
}
[TypeAttribute]
[DataContractAttribute]
public sealed partial class GmSummonAll : Reducer, IReducerArgs, IStructuralReadWrite, IEquatable<GmSummonAll>
{
    /// <summary>The level to set.</summary>
    [DataMemberAttribute(Name = "level")]
    public uint Level;
    
    /// <summary>
    /// Level is the only argument this reducer carries.
    /// </summary>
    public GmSummonAll(
        uint Level
    )
    {
        this.Level = Level;
    }
    
    /// <summary>
    /// Parameterless constructor used by BSATN.Read, with Level starting at 0.
    /// </summary>
    public GmSummonAll() { }
    string IReducerArgs.ReducerName => "gm_summon_all";
    object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
    public override string ToString() => $"GmSummonAll {{ Level = {SpacetimeDB.BSATN.StringUtil.GenericToString(Level)} }}";
    
    public override int GetHashCode()
    {
        // Hash equals the uint's value cast to int, so Level 3000000000 produces a negative hash.
        // That is still valid because Equals compares the uint directly.
        return Level.GetHashCode();
    }
    
    public bool Equals(GmSummonAll that)
    {
        if (((object)that) == null)
        {
            return false;
        }
        // Plain value comparison of Level.
        return Level.Equals(that.Level);
    }
    
    public override bool Equals(object that)
    {
        if (that == null)
        {
            return false;
        }
        // Rejects any other reducer type, including GmSetLevel, whose field layout is identical.
        var that_ = that as GmSummonAll;
        if (((object)that_) == null)
        {
            return false;
        }
        return Equals(that_);
    }
    
    public static bool operator ==(GmSummonAll this_, GmSummonAll that)
    {
        if (((object)this_) == null || ((object)that) == null)
        {
            return object.Equals(this_, that);
        }
        return this_.Equals(that);
    }
    
    public static bool operator !=(GmSummonAll this_, GmSummonAll that)
    {
        if (((object)this_) == null || ((object)that) == null)
        {
            return !object.Equals(this_, that);
        }
        return !this_.Equals(that);
    }
    
    public readonly struct BSATN : IReadWrite<GmSummonAll>
    {
        /// <summary>
        /// U32 serializer for the uint field, also used in registration.
        /// </summary>
        internal static readonly SpacetimeDB.BSATN.U32 LevelRW = new();
        
        public GmSummonAll Read(BinaryReader reader)
        {
            var result = new GmSummonAll();
            result.ReadFields(reader);
            return result;
        }
        
        public void Write(BinaryWriter writer, GmSummonAll value)
        {
            value.WriteFields(writer);
        }
        
        /// <summary>
        /// The single element is named after the C# field Level.
        /// </summary>
        public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<GmSummonAll>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]{
            new SpacetimeDB.BSATN.AggregateElement(nameof(Level), LevelRW.GetAlgebraicType(registrar)),
        }));
        
        SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<GmSummonAll>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
    }
}
[TypeAttribute]
[DataContractAttribute]
public sealed partial class GmSummonCreature : Reducer, IReducerArgs, IStructuralReadWrite, IEquatable<GmSummonCreature>
{
    /// <summary>
    /// Species is the only reference-typed field in this file, so it alone needs null handling in
    /// hashing and equality. The other fields are value types and cannot be null.
    /// </summary>
    [DataMemberAttribute(Name = "species")]
    public string Species;
    [DataMemberAttribute(Name = "level")]
    public uint Level;
    [DataMemberAttribute(Name = "rank")]
    public byte Rank;
    
    /// <summary>
    /// The caller's Species is stored as given, and null is accepted here.
    /// </summary>
    public GmSummonCreature(
        string Species,
        uint Level,
        byte Rank
    )
    {
        this.Species = Species;
        this.Level = Level;
        this.Rank = Rank;
    }
    
    /// <summary>
    /// Unlike the other parameterless constructors, this one gives Species a non-null starting
    /// value before ReadFields runs.
    /// </summary>
    public GmSummonCreature() { Species = ""; }
    string IReducerArgs.ReducerName => "gm_summon_creature";
    object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
    public override string ToString() => $"GmSummonCreature {{ Species = {SpacetimeDB.BSATN.StringUtil.GenericToString(Species)}, Level = {SpacetimeDB.BSATN.StringUtil.GenericToString(Level)}, Rank = {SpacetimeDB.BSATN.StringUtil.GenericToString(Rank)} }}";
    
    public override int GetHashCode()
    {
        
        // A null Species contributes 0, so hashing never dereferences a null string.
        int hashCode = (Species == null) ? 0 : Species.GetHashCode();
        
        
        
        // Combines the three hashes with XOR. With a null Species, Level 2 and Rank 2 hash to 0 ^
        // 2 ^ 2 = 0, the same as Level 0 and Rank 0. Equals still tells them apart because it
        // compares each field.
        return hashCode ^ Level.GetHashCode()
^Rank.GetHashCode()
;
    }
    
    public bool Equals(GmSummonCreature that)
    {
        if (((object)that) == null)
        {
            return false;
        }
        // string.Equals is ordinal and case-sensitive, and a null Species matches only a null
        // Species. The && chain stops at the first field that differs.
        return
(Species == null ? that.Species == null : Species.Equals(that.Species))
&& Level.Equals(that.Level)
&& Rank.Equals(that.Rank)
;
    }
    
    public override bool Equals(object that)
    {
        if (that == null)
        {
            return false;
        }
        // Any object that is not a GmSummonCreature fails the cast and returns false.
        var that_ = that as GmSummonCreature;
        if (((object)that_) == null)
        {
            return false;
        }
        return Equals(that_);
    }
    
    public static bool operator ==(GmSummonCreature this_, GmSummonCreature that)
    {
        if (((object)this_) == null || ((object)that) == null)
        {
            return object.Equals(this_, that);
        }
        return this_.Equals(that);
    }
    
    public static bool operator !=(GmSummonCreature this_, GmSummonCreature that)
    {
        if (((object)this_) == null || ((object)that) == null)
        {
            return !object.Equals(this_, that);
        }
        return !this_.Equals(that);
    }
    
    public readonly struct BSATN : IReadWrite<GmSummonCreature>
    {
        /// <summary>
        /// Serializer for the string Species. With the two below it, one static serializer per
        /// field, in declaration order.
        /// </summary>
        internal static readonly SpacetimeDB.BSATN.String SpeciesRW = new();
        internal static readonly SpacetimeDB.BSATN.U32 LevelRW = new();
        internal static readonly SpacetimeDB.BSATN.U8 RankRW = new();
        
        public GmSummonCreature Read(BinaryReader reader)
        {
            // Species already holds the constructor's value here and is replaced when ReadFields
            // runs.
            var result = new GmSummonCreature();
            result.ReadFields(reader);
            return result;
        }
        
        public void Write(BinaryWriter writer, GmSummonCreature value)
        {
            value.WriteFields(writer);
        }
        
        /// <summary>
        /// Element order is Species, Level, Rank, matching the order the fields are declared in the
        /// class.
        /// </summary>
        public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<GmSummonCreature>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]{
            new SpacetimeDB.BSATN.AggregateElement(nameof(Species), SpeciesRW.GetAlgebraicType(registrar)),
            new SpacetimeDB.BSATN.AggregateElement(nameof(Level), LevelRW.GetAlgebraicType(registrar)),
            new SpacetimeDB.BSATN.AggregateElement(nameof(Rank), RankRW.GetAlgebraicType(registrar)),
        }));
        
        SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<GmSummonCreature>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
    }
}
/// <summary>
/// Not partial, so the class supplies its own ReadFields and WriteFields. Both have empty bodies,
/// so a Heartbeat32 reads and writes zero bytes.
/// </summary>
[TypeAttribute]
[DataContractAttribute]
public sealed class Heartbeat32 : Reducer, IReducerArgs, IStructuralReadWrite, IEquatable<Heartbeat32>
{
    /// <summary>
    /// The wire name uses an underscore before the digits, while the class name does not.
    /// </summary>
    string IReducerArgs.ReducerName => "heartbeat_32";
    /// <summary>
    /// Consumes nothing, leaving the reader at the same position for whatever follows.
    /// </summary>
    public void ReadFields(System.IO.BinaryReader reader)
{
}

/// <summary>
/// Emits nothing, so a serialized Heartbeat32 adds no bytes to the writer.
/// </summary>
public void WriteFields(System.IO.BinaryWriter writer)
{
}

    object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
    /// <summary>
    /// No interpolation holes, so the result is always the same literal text with empty braces.
    /// </summary>
    public override string ToString() => $"Heartbeat32 {{  }}";
    
    public override int GetHashCode()
    {
        // A constant hash is consistent with Equals, which treats every non-null Heartbeat32 as
        // equal to every other.
        return 0;
    }
    
    public bool Equals(Heartbeat32 that)
    {
        if (((object)that) == null)
        {
            return false;
        }
        // There are no fields to compare, so any non-null instance is equal.
        return true;
    }
    
    public override bool Equals(object that)
    {
        if (that == null)
        {
            return false;
        }
        var that_ = that as Heartbeat32;
        if (((object)that_) == null)
        {
            return false;
        }
        return Equals(that_);
    }
    
    public static bool operator ==(Heartbeat32 this_, Heartbeat32 that)
    {
        if (((object)this_) == null || ((object)that) == null)
        {
            return object.Equals(this_, that);
        }
        return this_.Equals(that);
    }
    
    public static bool operator !=(Heartbeat32 this_, Heartbeat32 that)
    {
        if (((object)this_) == null || ((object)that) == null)
        {
            return !object.Equals(this_, that);
        }
        return !this_.Equals(that);
    }
    
    public readonly struct BSATN : IReadWrite<Heartbeat32>
    {
        public Heartbeat32 Read(BinaryReader reader)
        {
            // Uses the implicit public parameterless constructor, since the class declares none.
            var result = new Heartbeat32();
            result.ReadFields(reader);
            return result;
        }
        
        public void Write(BinaryWriter writer, Heartbeat32 value)
        {
            value.WriteFields(writer);
        }
        
        /// <summary>
        /// Registers a product type with an empty element array.
        /// </summary>
        public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<Heartbeat32>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]{
            }));
        
        SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<Heartbeat32>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
    }
}
[TypeAttribute]
[DataContractAttribute]
public sealed partial class HeraldChallenge : Reducer, IReducerArgs, IStructuralReadWrite, IEquatable<HeraldChallenge>
{
    /// <summary>
    /// Herald is a single byte, with a range of 0 to 255.
    /// </summary>
    [DataMemberAttribute(Name = "herald")]
    public byte Herald;
    
    public HeraldChallenge(
        byte Herald
    )
    {
        // Stores the given byte unchanged.
        this.Herald = Herald;
    }
    
    /// <summary>
    /// Leaves Herald at 0 until Read fills it.
    /// </summary>
    public HeraldChallenge() { }
    /// <summary>
    /// Constant wire name for this reducer.
    /// </summary>
    string IReducerArgs.ReducerName => "herald_challenge";
    object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
    public override string ToString() => $"HeraldChallenge {{ Herald = {SpacetimeDB.BSATN.StringUtil.GenericToString(Herald)} }}";
    
    public override int GetHashCode()
    {
        // The byte's value is its hash, so Herald 12 hashes to 12.
        return Herald.GetHashCode();
    }
    
    public bool Equals(HeraldChallenge that)
    {
        if (((object)that) == null)
        {
            return false;
        }
        // Equal exactly when the two Herald bytes match.
        return Herald.Equals(that.Herald);
    }
    
    public override bool Equals(object that)
    {
        if (that == null)
        {
            return false;
        }
        // Objects of other types fail the cast and compare unequal.
        var that_ = that as HeraldChallenge;
        if (((object)that_) == null)
        {
            return false;
        }
        return Equals(that_);
    }
    
    public static bool operator ==(HeraldChallenge this_, HeraldChallenge that)
    {
        if (((object)this_) == null || ((object)that) == null)
        {
            return object.Equals(this_, that);
        }
        return this_.Equals(that);
    }
    
    public static bool operator !=(HeraldChallenge this_, HeraldChallenge that)
    {
        if (((object)this_) == null || ((object)that) == null)
        {
            return !object.Equals(this_, that);
        }
        return !this_.Equals(that);
    }
    
    public readonly struct BSATN : IReadWrite<HeraldChallenge>
    {
        /// <summary>
        /// U8 serializer matching the byte field Herald.
        /// </summary>
        internal static readonly SpacetimeDB.BSATN.U8 HeraldRW = new();
        
        public HeraldChallenge Read(BinaryReader reader)
        {
            // Same construct-then-fill sequence as the other reducers.
            var result = new HeraldChallenge();
            result.ReadFields(reader);
            return result;
        }
        
        public void Write(BinaryWriter writer, HeraldChallenge value)
        {
            value.WriteFields(writer);
        }
        
        /// <summary>
        /// Single-element product whose element name is Herald, from nameof.
        /// </summary>
        public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<HeraldChallenge>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]{
            new SpacetimeDB.BSATN.AggregateElement(nameof(Herald), HeraldRW.GetAlgebraicType(registrar)),
        }));
        
        SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<HeraldChallenge>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
    }
}
/// <summary>
/// Another field-less reducer. Like Heartbeat32, it is not partial, and its empty ReadFields and
/// WriteFields move no bytes.
/// </summary>
[TypeAttribute]
[DataContractAttribute]
public sealed class HouseRest : Reducer, IReducerArgs, IStructuralReadWrite, IEquatable<HouseRest>
{
    /// <summary>
    /// Constant wire name. It is the only data that distinguishes this reducer from Heartbeat32.
    /// </summary>
    string IReducerArgs.ReducerName => "house_rest";
    /// <summary>
    /// The empty body leaves the reader untouched.
    /// </summary>
    public void ReadFields(System.IO.BinaryReader reader)
{
}

/// <summary>
/// The empty body leaves the writer untouched.
/// </summary>
public void WriteFields(System.IO.BinaryWriter writer)
{
}

    object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
    public override string ToString() => $"HouseRest {{  }}";
    
    public override int GetHashCode()
    {
        // Returns 0 for every instance, matching Equals, which returns true for any non-null
        // HouseRest.
        return 0;
    }
    
    public bool Equals(HouseRest that)
    {
        if (((object)that) == null)
        {
            return false;
        }
        // Reached only for a non-null argument. With no fields, the answer is always true.
        return true;
    }
    
    public override bool Equals(object that)
    {
        if (that == null)
        {
            return false;
        }
        // Even though Heartbeat32 also has no fields, a Heartbeat32 fails this cast, so the two
        // types never compare equal.
        var that_ = that as HouseRest;
        if (((object)that_) == null)
        {
            return false;
        }
        return Equals(that_);
    }
    
    public static bool operator ==(HouseRest this_, HouseRest that)
    {
        if (((object)this_) == null || ((object)that) == null)
        {
            return object.Equals(this_, that);
        }
        return this_.Equals(that);
    }
    
    public static bool operator !=(HouseRest this_, HouseRest that)
    {
        if (((object)this_) == null || ((object)that) == null)
        {
            return !object.Equals(this_, that);
        }
        return !this_.Equals(that);
    }
    
    public readonly struct BSATN : IReadWrite<HouseRest>
    {
        public HouseRest Read(BinaryReader reader)
        {
            // Created through the implicit default constructor, then passed to the empty
            // ReadFields.
            var result = new HouseRest();
            result.ReadFields(reader);
            return result;
        }
        
        public void Write(BinaryWriter writer, HouseRest value)
        {
            value.WriteFields(writer);
        }
        
        /// <summary>
        /// Registers an empty product, the same shape as Heartbeat32's but under its own type key.
        /// </summary>
        public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<HouseRest>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]{
            }));
        
        SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<HouseRest>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
    }
}
[TypeAttribute]
[DataContractAttribute]
public sealed partial class HouseStore : Reducer, IReducerArgs, IStructuralReadWrite, IEquatable<HouseStore>
{
    /// <summary>
    /// InvId is a 64-bit unsigned value carried in the ulong field.
    /// </summary>
    [DataMemberAttribute(Name = "inv_id")]
    public ulong InvId;
    /// <summary>
    /// Qty is a uint, so quantities run from 0 to uint.MaxValue with no check in this class.
    /// </summary>
    [DataMemberAttribute(Name = "qty")]
    public uint Qty;
    
    /// <summary>
    /// Assigns both fields directly, in declaration order.
    /// </summary>
    public HouseStore(
        ulong InvId,
        uint Qty
    )
    {
        this.InvId = InvId;
        this.Qty = Qty;
    }
    
    /// <summary>
    /// Leaves InvId and Qty at 0.
    /// </summary>
    public HouseStore() { }
    /// <summary>
    /// Constant wire name. Neither field affects it.
    /// </summary>
    string IReducerArgs.ReducerName => "house_store";
    object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
    /// <summary>
    /// Lists both fields in declaration order inside literal braces produced by the doubled-brace
    /// escapes.
    /// </summary>
    public override string ToString() => $"HouseStore {{ InvId = {SpacetimeDB.BSATN.StringUtil.GenericToString(InvId)}, Qty = {SpacetimeDB.BSATN.StringUtil.GenericToString(Qty)} }}";
}
    }
}
