/*
 * Carries the single ulong argument of the house_take reducer call, with value equality, a
 * readable ToString and a BSATN reader/writer. ReducerName and GetSerializer tie each instance to
 * its reducer name and to the nested BSATN struct. Equality, hashing and both operators all come
 * down to comparing ItemId. The struct reads by creating an empty instance and passing it to
 * ReadFields, and it registers a product type whose one element is named ItemId.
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
        public sealed partial class HouseTake : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<HouseTake>
        {
            /// <summary>
            /// The data-contract name item_id applies to DataContract serialization, while the
            /// BSATN schema uses the C# name ItemId.
            /// </summary>
            [DataMember(Name = "item_id")]
            public ulong ItemId;

            public HouseTake(ulong ItemId)
            {
                this.ItemId = ItemId;
            }

            /// <summary>
            /// The parameterless constructor lets BSATN.Read create an instance before ReadFields
            /// runs, and until then ItemId is 0.
            /// </summary>
            public HouseTake()
            {
            }

            string IReducerArgs.ReducerName => "house_take";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            public override string ToString() =>
                $"{nameof(HouseTake)} {{ {nameof(ItemId)} = {SpacetimeDB.BSATN.StringUtil.GenericToString(ItemId)} }}";
            /// <summary>
            /// The hash follows only ItemId, matching Equals, so two calls with ItemId 42 get the
            /// same hash and compare equal.
            /// </summary>
            public override int GetHashCode() => ItemId.GetHashCode();

            public bool Equals(HouseTake that)
            {
                if (that is null)
                {
                    return false;
                }
                return ItemId.Equals(that.ItemId);
            }

            public override bool Equals(object that)
            {
                if (that is null)
                {
                    return false;
                }
                // The as cast turns any object that is not a HouseTake into null, so a different
                // reducer type is simply unequal.
                var that_ = that as HouseTake;
                if (that_ is null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(HouseTake this_, HouseTake that)
            {
                if (this_ is null || that is null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(HouseTake this_, HouseTake that)
            {
                if (this_ is null || that is null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<HouseTake>
            {
                internal static readonly SpacetimeDB.BSATN.U64 ItemIdRW = new();

                public HouseTake Read(BinaryReader reader)
                {
                    var result = new HouseTake();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(BinaryWriter writer, HouseTake value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// RegisterType receives a factory for the product type, whose single element pairs
                /// the name ItemId with the unsigned 64-bit type supplied by ItemIdRW.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(
                    SpacetimeDB.BSATN.ITypeRegistrar registrar
                ) =>
                    registrar.RegisterType<HouseTake>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new SpacetimeDB.BSATN.AggregateElement(
                            nameof(ItemId),
                            ItemIdRW.GetAlgebraicType(registrar)
                        )
                    }));
                /// <summary>
                /// This explicit interface member forwards to the public overload, so callers using
                /// the interface get the same registered reference.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<HouseTake>.GetAlgebraicType(
                    SpacetimeDB.BSATN.ITypeRegistrar registrar
                ) => GetAlgebraicType(registrar);
            }
        }
    }
}
