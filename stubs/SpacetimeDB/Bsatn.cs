// Stand-in for the SpacetimeDB C# client SDK: BSATN, the binary encoding of rows, reducer arguments and messages.
// Little-endian numbers, bool as one byte, string as u32 length + UTF-8, byte[] and lists as u32 count + items,
// Identity as its 32 bytes, and a [SpacetimeDB.Type] class as its public fields in declaration order (what the
// SDK's code generator writes out for each type).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace SpacetimeDB.BSATN
{
    public interface IStructuralReadWrite
    {
        object GetSerializer();
    }

    public interface IReadWrite<T>
    {
        T Read(BinaryReader reader);
        void Write(BinaryWriter writer, T value);
        AlgebraicType GetAlgebraicType(ITypeRegistrar registrar);
    }

    public interface ITypeRegistrar
    {
        AlgebraicType.Ref RegisterType<T>(Func<AlgebraicType.Ref, AlgebraicType> make);
    }

    /// <summary>
    /// The SDK's AlgebraicType is a tagged enum with sum, array and one variant per scalar type;
    /// this stub has only Ref, Product and a Builtin that carries the scalar's name.
    /// </summary>
    public abstract record AlgebraicType
    {
        public sealed record Ref(int Index) : AlgebraicType;
        public sealed record Product(AggregateElement[] Elements) : AlgebraicType;
        public sealed record Builtin(string Name) : AlgebraicType;
    }

    public sealed record AggregateElement(string Name, AlgebraicType Type);

    public static class StringUtil
    {
        public static string GenericToString<T>(T value) => value switch
        {
            null => "null",
            string s => "\"" + s + "\"",
            _ => value.ToString() ?? "",
        };
    }

    public readonly struct U8 : IReadWrite<byte>
    {
        public byte Read(BinaryReader reader) => reader.ReadByte();
        public void Write(BinaryWriter writer, byte value) => writer.Write(value);
        public AlgebraicType GetAlgebraicType(ITypeRegistrar registrar) => new AlgebraicType.Builtin("u8");
    }

    public readonly struct U32 : IReadWrite<uint>
    {
        public uint Read(BinaryReader reader) => reader.ReadUInt32();
        public void Write(BinaryWriter writer, uint value) => writer.Write(value);
        public AlgebraicType GetAlgebraicType(ITypeRegistrar registrar) => new AlgebraicType.Builtin("u32");
    }

    public readonly struct U64 : IReadWrite<ulong>
    {
        public ulong Read(BinaryReader reader) => reader.ReadUInt64();
        public void Write(BinaryWriter writer, ulong value) => writer.Write(value);
        public AlgebraicType GetAlgebraicType(ITypeRegistrar registrar) => new AlgebraicType.Builtin("u64");
    }

    public readonly struct I32 : IReadWrite<int>
    {
        public int Read(BinaryReader reader) => reader.ReadInt32();
        public void Write(BinaryWriter writer, int value) => writer.Write(value);
        public AlgebraicType GetAlgebraicType(ITypeRegistrar registrar) => new AlgebraicType.Builtin("i32");
    }

    public readonly struct I64 : IReadWrite<long>
    {
        public long Read(BinaryReader reader) => reader.ReadInt64();
        public void Write(BinaryWriter writer, long value) => writer.Write(value);
        public AlgebraicType GetAlgebraicType(ITypeRegistrar registrar) => new AlgebraicType.Builtin("i64");
    }

    public readonly struct F32 : IReadWrite<float>
    {
        public float Read(BinaryReader reader) => reader.ReadSingle();
        public void Write(BinaryWriter writer, float value) => writer.Write(value);
        public AlgebraicType GetAlgebraicType(ITypeRegistrar registrar) => new AlgebraicType.Builtin("f32");
    }

    public readonly struct Bool : IReadWrite<bool>
    {
        public bool Read(BinaryReader reader) => reader.ReadByte() != 0;
        public void Write(BinaryWriter writer, bool value) => writer.Write((byte)(value ? 1 : 0));
        public AlgebraicType GetAlgebraicType(ITypeRegistrar registrar) => new AlgebraicType.Builtin("bool");
    }

    public readonly struct String : IReadWrite<string>
    {
        public string Read(BinaryReader reader) => Encoding.UTF8.GetString(reader.ReadBytes((int)reader.ReadUInt32()));
        public void Write(BinaryWriter writer, string value)
        {
            var bytes = Encoding.UTF8.GetBytes(value ?? "");
            writer.Write((uint)bytes.Length);
            writer.Write(bytes);
        }
        public AlgebraicType GetAlgebraicType(ITypeRegistrar registrar) => new AlgebraicType.Builtin("string");
    }

    /// <summary>Encodes and decodes any value of the shapes above by its runtime type.</summary>
    public static class Codec
    {
        static readonly ConcurrentDictionary<Type, FieldInfo[]> fieldCache = new();

        /// <summary>The public instance fields of a type, in declaration order.</summary>
        public static FieldInfo[] Fields(Type type) => fieldCache.GetOrAdd(type, t =>
            t.GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => f.MetadataToken).ToArray());

        public static byte[] Encode(object value)
        {
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream)) Write(writer, value.GetType(), value);
            return stream.ToArray();
        }

        public static T Decode<T>(byte[] data) => (T)Decode(typeof(T), data);

        public static object Decode(Type type, byte[] data)
        {
            using var reader = new BinaryReader(new MemoryStream(data));
            return Read(reader, type);
        }

        public static void WriteFields(object value, BinaryWriter writer)
        {
            foreach (var field in Fields(value.GetType())) Write(writer, field.FieldType, field.GetValue(value));
        }

        public static void ReadFields(object value, BinaryReader reader)
        {
            foreach (var field in Fields(value.GetType())) field.SetValue(value, Read(reader, field.FieldType));
        }

        public static void Write(BinaryWriter writer, Type type, object? value)
        {
            switch (value)
            {
                case byte v: writer.Write(v); return;
                case uint v: writer.Write(v); return;
                case ulong v: writer.Write(v); return;
                case int v: writer.Write(v); return;
                case long v: writer.Write(v); return;
                case float v: writer.Write(v); return;
                case bool v: new Bool().Write(writer, v); return;
                case Identity v: new Identity.BSATN().Write(writer, v); return;
                case ConnectionId v: writer.Write(v.Bytes); return;
                case byte[] v: writer.Write((uint)v.Length); writer.Write(v); return;
            }
            if (type == typeof(string)) { new String().Write(writer, (string)value!); return; }
            if (TaggedEnumBase.IsTagged(type))
            {
                var tagged = (TaggedEnumBase)value!;
                writer.Write((byte)tagged.Tag);
                Write(writer, TaggedEnumBase.VariantTypes(type)[tagged.Tag], tagged.Variant);
                return;
            }
            var element = ElementType(type);
            if (element != null)
            {
                var list = (IList)value!;
                writer.Write((uint)list.Count);
                foreach (var item in list) Write(writer, element, item);
                return;
            }
            if (value == null) throw new InvalidOperationException($"null {type.Name} can't be encoded");
            WriteFields(value, writer);
        }

        public static object Read(BinaryReader reader, Type type)
        {
            if (type == typeof(byte)) return reader.ReadByte();
            if (type == typeof(uint)) return reader.ReadUInt32();
            if (type == typeof(ulong)) return reader.ReadUInt64();
            if (type == typeof(int)) return reader.ReadInt32();
            if (type == typeof(long)) return reader.ReadInt64();
            if (type == typeof(float)) return reader.ReadSingle();
            if (type == typeof(bool)) return new Bool().Read(reader);
            if (type == typeof(string)) return new String().Read(reader);
            if (type == typeof(Identity)) return new Identity.BSATN().Read(reader);
            if (type == typeof(ConnectionId)) return new ConnectionId(reader.ReadBytes(16));
            if (type == typeof(byte[])) return reader.ReadBytes((int)reader.ReadUInt32());
            if (TaggedEnumBase.IsTagged(type))
            {
                var tagged = (TaggedEnumBase)Activator.CreateInstance(type)!;
                tagged.Tag = reader.ReadByte();
                tagged.Variant = Read(reader, TaggedEnumBase.VariantTypes(type)[tagged.Tag]);
                return tagged;
            }
            var element = ElementType(type);
            if (element != null)
            {
                int count = (int)reader.ReadUInt32();
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element))!;
                for (int i = 0; i < count; i++) list.Add(Read(reader, element));
                if (!type.IsArray) return list;
                var array = Array.CreateInstance(element, count);
                list.CopyTo(array, 0);
                return array;
            }
            var obj = RuntimeHelpers.GetUninitializedObject(type);
            var ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, Type.EmptyTypes);
            ctor?.Invoke(obj, null);
            ReadFields(obj, reader);
            return obj;
        }

        static Type? ElementType(Type type) =>
            type.IsArray ? type.GetElementType()
            : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0]
            : null;
    }
}

namespace SpacetimeDB
{
    /// <summary>What the SDK's generator writes for each [SpacetimeDB.Type] class without its own ReadFields/WriteFields.</summary>
    public static class GeneratedFields
    {
        public static void ReadFields(this BSATN.IStructuralReadWrite value, BinaryReader reader) =>
            BSATN.Codec.ReadFields(value, reader);

        public static void WriteFields(this BSATN.IStructuralReadWrite value, BinaryWriter writer) =>
            BSATN.Codec.WriteFields(value, writer);
    }

    /// <summary>Untyped view of a tagged enum: which variant (Tag) and its value.</summary>
    public abstract record TaggedEnumBase
    {
        public int Tag { get; internal set; }
        public object? Variant { get; internal set; }

        internal static bool IsTagged(Type type) => typeof(TaggedEnumBase).IsAssignableFrom(type);

        /// <summary>The variant types, in tag order, from the tuple that names them.</summary>
        internal static Type[] VariantTypes(Type type)
        {
            while (!(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(TaggedEnum<>))) type = type.BaseType!;
            var types = new List<Type>();
            for (var tuple = type.GetGenericArguments()[0]; ; )
            {
                var args = tuple.GetGenericArguments();
                types.AddRange(args.Take(Math.Min(args.Length, 7)));
                if (args.Length < 8) return types.ToArray();
                tuple = args[7];
            }
        }
    }

    /// <summary>A sum type: one of the tuple's element types, chosen by Tag.</summary>
    public abstract record TaggedEnum<Variants> : TaggedEnumBase where Variants : struct, ITuple
    {
        /// <summary>
        /// The SDK's generator gives each variant its own nested record to construct and match on;
        /// here a value is wrapped by finding its exact runtime type among the tuple's types, so a
        /// type listed twice always gets the first tag.
        /// </summary>
        public static TSelf Of<TSelf>(object variant) where TSelf : TaggedEnum<Variants>, new()
        {
            int tag = Array.IndexOf(VariantTypes(typeof(TSelf)), variant.GetType());
            if (tag < 0) throw new ArgumentException($"{variant.GetType().Name} is not a variant of {typeof(TSelf).Name}");
            return new TSelf { Tag = tag, Variant = variant };
        }
    }
}
