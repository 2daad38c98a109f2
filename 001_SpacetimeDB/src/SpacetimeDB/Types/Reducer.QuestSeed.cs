/*
 * Represents a quest_seed reducer call that takes no arguments. It encodes to zero bytes, and
 * every instance equals every other. The nested BSATN struct reads by returning a new instance
 * without touching the reader, and it registers an empty product type.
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
        public sealed partial class QuestSeed : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<QuestSeed>
        {
            string IReducerArgs.ReducerName => "quest_seed";

            /// <summary>
            /// There is nothing to read because the type has no fields, so the reader's position
            /// stays where it was.
            /// </summary>
            public void ReadFields(System.IO.BinaryReader reader)
            {
            }

            public void WriteFields(System.IO.BinaryWriter writer)
            {
            }

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => $"QuestSeed {{  }}";
            public override int GetHashCode()
            {
                // A constant hash agrees with Equals, which treats all instances as equal.
                return 0;
            }

            public bool Equals(QuestSeed that)
            {
                if (that == null)
                    return false;
                // With no fields to compare, any non-null instance equals this one.
                return true;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                    return false;
                var that_ = that as QuestSeed;
                if (that_ == null)
                    return false;
                return this.Equals(that_);
            }

            public static bool operator ==(QuestSeed this_, QuestSeed that)
            {
                if ((object)this_ == null || (object)that == null)
                    return object.Equals(this_, that);
                return this_.Equals(that);
            }

            public static bool operator !=(QuestSeed this_, QuestSeed that)
            {
                if ((object)this_ == null || (object)that == null)
                    return !object.Equals(this_, that);
                return !this_.Equals(that);
            }

            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<QuestSeed>
            {
                /// <summary>
                /// Returns a fresh instance without reading, so no bytes of the stream are
                /// consumed.
                /// </summary>
                public QuestSeed Read(System.IO.BinaryReader reader) => new();

                public void Write(System.IO.BinaryWriter writer, QuestSeed value)
                {
                    // WriteFields writes nothing, so the encoded form is empty.
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Registers a product with no elements, which is the schema for a reducer with no
                /// arguments.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<QuestSeed>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                }));
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<QuestSeed>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }
            public QuestSeed()
            {
            }
        }
    }
}
