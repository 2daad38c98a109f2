/*
 * Represents the reset_talents reducer call, which has no arguments. The field readers and writers
 * are empty, the BSATN codec reads and writes nothing, and the registered type is an empty
 * product. With no state to compare, Equals returns true for any non-null ResetTalents, every
 * instance hashes to 0, and ToString prints the same text for all.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using SpacetimeDB.BSATN;

namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        [SpacetimeDB.TypeAttribute]
        [DataContract]
        public sealed partial class ResetTalents : Reducer, IReducerArgs, IStructuralReadWrite, IEquatable<ResetTalents>
        {
            string IReducerArgs.ReducerName => "reset_talents";

            /// <summary>
            /// No fields, so nothing is taken from the reader.
            /// </summary>
            public void ReadFields(System.IO.BinaryReader reader)
            {
            }

            public void WriteFields(System.IO.BinaryWriter writer)
            {
            }

            object IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => "ResetTalents { " +  " }";
            /// <summary>
            /// A constant hash matches Equals, under which every non-null instance is equal.
            /// </summary>
            public override int GetHashCode() => 0;

            public bool Equals(ResetTalents that)
            {
                if (that is null)
                {
                    return false;
                }
                // Reached only for a non-null argument; there are no fields that could differ.
                return true;
            }

            public override bool Equals(object? that)
            {
                if (that is null)
                {
                    return false;
                }
                // Objects of other types fail the cast and so are never equal to a ResetTalents.
                var that_ = that as ResetTalents;
                if (that_ is null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(ResetTalents this_, ResetTalents that)
            {
                if (this_ is null || that is null)
                {
                    // Decided by object.Equals when either side is null: true only for two nulls.
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(ResetTalents this_, ResetTalents that)
            {
                if (this_ is null || that is null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public ResetTalents()
            {
            }

            public readonly partial struct BSATN : IReadWrite<ResetTalents>
            {
                /// <summary>
                /// Returns a new instance without reading, so the stream position does not move.
                /// </summary>
                public ResetTalents Read(BinaryReader reader) => new ResetTalents
                {
                };

                /// <summary>
                /// The encoding of this value is empty.
                /// </summary>
                public void Write(BinaryWriter writer, ResetTalents value)
                {
                }

                /// <summary>
                /// An empty product, matching the zero-byte encoding.
                /// </summary>
                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) => registrar.RegisterType<ResetTalents>(_ => new AlgebraicType.Product(new AggregateElement[]
                {
                }));

                AlgebraicType IReadWrite<ResetTalents>.GetAlgebraicType(ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }
        }
    }
}
