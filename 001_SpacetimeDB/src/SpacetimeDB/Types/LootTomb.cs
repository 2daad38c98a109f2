/*
 * Carries the single ulong argument of the loot_tomb reducer call, TombId, with value equality, a
 * ToString and a BSATN reader/writer. Equals, GetHashCode and both operators all depend only on
 * TombId, so two calls with the same TombId are interchangeable as dictionary keys. The nested
 * BSATN struct builds instances with the parameterless constructor and ReadFields, writes through
 * WriteFields, and registers a product type with one unsigned 64-bit element named TombId.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using SpacetimeDB;
using SpacetimeDB.ClientApi;

namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class LootTomb : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<LootTomb>
        {
            /// <summary>
            /// The data-contract name tomb_id applies to DataContract serialization, while the
            /// BSATN element is named TombId.
            /// </summary>
            [DataMember(Name = "tomb_id")]
            public ulong TombId;

            public LootTomb(ulong TombId)
            {
                this.TombId = TombId;
            }

            /// <summary>
            /// BSATN.Read starts from this constructor, which leaves TombId at 0 until ReadFields
            /// runs.
            /// </summary>
            public LootTomb()
            {
            }

            string IReducerArgs.ReducerName => "loot_tomb";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            public override string ToString() =>
                $"{nameof(LootTomb)} {{ {nameof(TombId)} = {SpacetimeDB.BSATN.StringUtil.GenericToString(TombId)} }}";
            /// <summary>
            /// The hash comes only from TombId, matching Equals, so TombId 7 in two separate
            /// instances gives equal hashes.
            /// </summary>
            public override int GetHashCode() => TombId.GetHashCode();

            public bool Equals(LootTomb that)
            {
                if (that is null)
                {
                    return false;
                }
                return TombId.Equals(that.TombId);
            }

            public override bool Equals(object that)
            {
                if (that is null)
                {
                    return false;
                }
                // Any object that is not a LootTomb turns into null here and compares unequal.
                var that_ = that as LootTomb;
                if (that_ is null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(LootTomb this_, LootTomb that)
            {
                // A null operand goes to object.Equals, so null == null is true and null ==
                // instance is false.
                if (this_ is null || that is null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(LootTomb this_, LootTomb that)
            {
                if (this_ is null || that is null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<LootTomb>
            {
                /// <summary>
                /// This static U64 reader/writer is shared by every BSATN value, and the struct
                /// carries no state of its own.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U64 TombIdRW = new();

                public LootTomb Read(BinaryReader reader)
                {
                    var result = new LootTomb();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(BinaryWriter writer, LootTomb value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// The factory handed to RegisterType builds a one-element product that pairs the
                /// name TombId with the type from TombIdRW.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(
                    SpacetimeDB.BSATN.ITypeRegistrar registrar
                ) =>
                    registrar.RegisterType<LootTomb>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new SpacetimeDB.BSATN.AggregateElement(
                            nameof(TombId),
                            TombIdRW.GetAlgebraicType(registrar)
                        )
                    }));
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<LootTomb>.GetAlgebraicType(
                    SpacetimeDB.BSATN.ITypeRegistrar registrar
                ) => GetAlgebraicType(registrar);
            }
        }
    }
}
