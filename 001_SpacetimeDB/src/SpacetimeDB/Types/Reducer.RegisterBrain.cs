/*
 * Describes a register_brain reducer call that takes no arguments. It has no fields, serializes to
 * zero bytes, and treats every instance as equal to every other. The nested BSATN struct returns a
 * new instance on read without touching the stream, writes nothing, and registers an empty product
 * type.
 */
#nullable enable

using System;
using System.IO;
using SpacetimeDB.ClientApi;
using System.Runtime.Serialization;

namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        [Type]
        [DataContract]
        public sealed partial class RegisterBrain : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<RegisterBrain>
        {
            string IReducerArgs.ReducerName => "register_brain";

            /// <summary>
            /// No fields exist, so reading consumes nothing from the reader.
            /// </summary>
            public void ReadFields(System.IO.BinaryReader reader)
            {
            }

            public void WriteFields(System.IO.BinaryWriter writer)
            {
            }

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => $"RegisterBrain {{  }}";
            public override int GetHashCode()
            {
                // A fixed hash of 0 agrees with Equals, which reports all instances equal.
                return 0;
            }

            public bool Equals(RegisterBrain that)
            {
                if (that == null)
                    return false;
                // Since nothing can differ between instances, any non-null argument is equal.
                return true;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                    return false;
                var that_ = that as RegisterBrain;
                if (that_ == null)
                    return false;
                return this.Equals(that_);
            }

            public static bool operator ==(RegisterBrain this_, RegisterBrain that)
            {
                // The object casts keep this operator from calling itself during the null test.
                if ((object)this_ == null || (object)that == null)
                    return object.Equals(this_, that);
                return this_.Equals(that);
            }

            public static bool operator !=(RegisterBrain this_, RegisterBrain that)
            {
                if ((object)this_ == null || (object)that == null)
                    return !object.Equals(this_, that);
                return !this_.Equals(that);
            }

            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<RegisterBrain>
            {
                /// <summary>
                /// Produces a new instance without reading, leaving the reader's position
                /// unchanged.
                /// </summary>
                public RegisterBrain Read(System.IO.BinaryReader reader) => new();

                public void Write(System.IO.BinaryWriter writer, RegisterBrain value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Registers a product with no elements, the schema for a call without arguments.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<RegisterBrain>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                }));
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<RegisterBrain>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }
            public RegisterBrain()
            {
            }
        }
    }
}
