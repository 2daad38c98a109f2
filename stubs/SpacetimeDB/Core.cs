// Stand-in for the SpacetimeDB C# client SDK: the core value types and attributes the generated bindings name.
using System;

namespace SpacetimeDB
{
    /// <summary>Marks a type the SDK serialises as BSATN (here: its public fields in declaration order).</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum, AllowMultiple = true)]
    public sealed class TypeAttribute : Attribute { }

    /// <summary>A 32-byte identity; equal by value, printed as 64 hex digits.</summary>
    public readonly struct Identity : IEquatable<Identity>
    {
        readonly byte[] bytes;

        public Identity(byte[] bytes)
        {
            if (bytes == null || bytes.Length != 32) throw new ArgumentException("An identity is 32 bytes");
            this.bytes = (byte[])bytes.Clone();
        }

        internal byte[] Bytes => bytes ?? new byte[32];

        public bool Equals(Identity other) => Bytes.AsSpan().SequenceEqual(other.Bytes);
        public override bool Equals(object? obj) => obj is Identity other && Equals(other);
        public override int GetHashCode() => BitConverter.ToInt32(Bytes, 0);
        public static bool operator ==(Identity a, Identity b) => a.Equals(b);
        public static bool operator !=(Identity a, Identity b) => !a.Equals(b);
        public override string ToString() => Convert.ToHexString(Bytes).ToLowerInvariant();

        public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<Identity>
        {
            public Identity Read(System.IO.BinaryReader reader) => new Identity(reader.ReadBytes(32));
            public void Write(System.IO.BinaryWriter writer, Identity value) => writer.Write(value.Bytes);
            public SpacetimeDB.BSATN.AlgebraicType GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                new SpacetimeDB.BSATN.AlgebraicType.Builtin("identity");
        }
    }

    /// <summary>A 16-byte id of one connection.</summary>
    public readonly struct ConnectionId : IEquatable<ConnectionId>
    {
        readonly byte[] bytes;
        public ConnectionId(byte[] bytes) => this.bytes = (byte[])bytes.Clone();
        internal byte[] Bytes => bytes ?? new byte[16];
        public bool Equals(ConnectionId other) => Bytes.AsSpan().SequenceEqual(other.Bytes);
        public override bool Equals(object? obj) => obj is ConnectionId other && Equals(other);
        public override int GetHashCode() => BitConverter.ToInt32(Bytes, 0);
        public override string ToString() => Convert.ToHexString(Bytes).ToLowerInvariant();
    }

    // Wide numeric types: named by using-aliases in the bindings, never used as values.
    public readonly struct U128 { }
    public readonly struct U256 { }
    public readonly struct I128 { }
    public readonly struct I256 { }

    /// <summary>A reducer's argument record: the server knows it by ReducerName.</summary>
    public interface IReducerArgs : SpacetimeDB.BSATN.IStructuralReadWrite
    {
        string ReducerName { get; }
    }
}
