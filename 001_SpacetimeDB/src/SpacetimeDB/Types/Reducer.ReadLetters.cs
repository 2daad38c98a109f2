/*
 * Models a read_letters reducer call with no arguments, so an instance carries no data and encodes
 * to nothing. All instances are equal and hash to 0. The nested BSATN struct returns a new
 * instance on read without consuming input, and it registers an empty product type.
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
        public sealed partial class ReadLetters : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<ReadLetters>
        {
            string IReducerArgs.ReducerName => "read_letters";

            /// <summary>
            /// The type has no fields, so there is nothing to read and the stream is not advanced.
            /// </summary>
            public void ReadFields(System.IO.BinaryReader reader)
            {
            }

            public void WriteFields(System.IO.BinaryWriter writer)
            {
            }

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => $"ReadLetters {{  }}";
            public override int GetHashCode()
            {
                // Every instance hashes the same, which agrees with Equals reporting all instances
                // equal.
                return 0;
            }

            public bool Equals(ReadLetters that)
            {
                if (that == null)
                    return false;
                // Any non-null instance counts as equal, since there are no fields that could
                // differ.
                return true;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                    return false;
                var that_ = that as ReadLetters;
                if (that_ == null)
                    return false;
                // Objects of any other type fail the as cast and compare unequal.
                return this.Equals(that_);
            }

            public static bool operator ==(ReadLetters this_, ReadLetters that)
            {
                if ((object)this_ == null || (object)that == null)
                    return object.Equals(this_, that);
                return this_.Equals(that);
            }

            public static bool operator !=(ReadLetters this_, ReadLetters that)
            {
                if ((object)this_ == null || (object)that == null)
                    return !object.Equals(this_, that);
                return !this_.Equals(that);
            }

            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<ReadLetters>
            {
                /// <summary>
                /// Returns a new instance directly; no bytes are read from the reader.
                /// </summary>
                public ReadLetters Read(System.IO.BinaryReader reader) => new();

                public void Write(System.IO.BinaryWriter writer, ReadLetters value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// An element-free product, which describes a call with no arguments.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<ReadLetters>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                }));
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<ReadLetters>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }
            public ReadLetters()
            {
            }
        }
    }
}
