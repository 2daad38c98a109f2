/*
 * Gives RenamePet reducer arguments value semantics and a binary codec. Equality, hashing and the
 * text form all depend only on Name, and a null Name equals only another null Name. GetSerializer
 * hands out the nested BSATN struct. Its Read creates an empty instance and lets ReadFields fill
 * it, and Write delegates to WriteFields. GetAlgebraicType registers a one-element product type
 * built from the shared NameRW string codec.
 */
using System;
using System.IO;
using SpacetimeDB.BSATN;

namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        public sealed partial class RenamePet : Reducer, IReducerArgs, IStructuralReadWrite, IEquatable<RenamePet>
        {
            object IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => "RenamePet { " + "Name = " + SpacetimeDB.BSATN.StringUtil.GenericToString(Name) + " }";
            /// <summary>
            /// A null Name hashes to 0, which matches Equals treating two null Names as equal.
            /// </summary>
            public override int GetHashCode() => (Name != null ? Name.GetHashCode() : 0);

            public bool Equals(RenamePet that)
            {
                if (that is null)
                {
                    return false;
                }
                // Uses ordinal string.Equals. When this Name is null, the result is true only if
                // the other Name is also null.
                var Name_equals = Name != null ? Name.Equals(that.Name) : that.Name == null;
                return Name_equals;
            }

            public override bool Equals(object? that)
            {
                if (that is null)
                {
                    return false;
                }
                var that_ = that as RenamePet;
                if (that_ is null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(RenamePet this_, RenamePet that)
            {
                if (this_ is null || that is null)
                {
                    // At least one side is null here, so object.Equals gives true only when both
                    // are null. A single null gives false without calling Equals on a null
                    // reference.
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(RenamePet this_, RenamePet that)
            {
                if (this_ is null || that is null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly partial struct BSATN : IReadWrite<RenamePet>
            {
                /// <summary>
                /// Static, so every BSATN value shares one string codec. The struct holds no state
                /// of its own, which is why GetSerializer can return a fresh one on each call.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.String NameRW = new();

                public RenamePet Read(BinaryReader reader)
                {
                    var value = new RenamePet();
                    // The instance exists before any bytes are read, so ReadFields assigns fields
                    // onto an already constructed object.
                    value.ReadFields(reader);
                    return value;
                }

                public void Write(BinaryWriter writer, RenamePet value)
                {
                    value.WriteFields(writer);
                }

                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) => registrar.RegisterType<RenamePet>(_ => new AlgebraicType.Product(new AggregateElement[]
                {
                    new(nameof(Name), NameRW.GetAlgebraicType(registrar))
                }));

                AlgebraicType IReadWrite<RenamePet>.GetAlgebraicType(ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }
        }
    }
}
