/*
 * Packages the forge_weapon_fx reducer arguments: an unsigned 64-bit InvId and a single-byte Fx.
 * Instances compare by value on both fields and hash by XOR of the field hashes. Reading, writing
 * and the type description all go through the nested BSATN struct. It builds an empty instance for
 * ReadFields to fill, hands writing to WriteFields, and registers a two-element product of InvId
 * then Fx.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using SpacetimeDB;
using SpacetimeDB.BSATN;
using SpacetimeDB.ClientApi;

namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class ForgeWeaponFx : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<Reducer.ForgeWeaponFx>
        {
            /// <summary>
            /// Serialized under the name inv_id by data-contract serializers.
            /// </summary>
            [DataMember(Name = "inv_id")]
            public ulong InvId;
            [DataMember(Name = "fx")]
            public byte Fx;

            public ForgeWeaponFx(ulong InvId, byte Fx)
            {
                this.InvId = InvId;
                this.Fx = Fx;
            }
            /// <summary>
            /// Both fields stay 0 until ReadFields runs inside BSATN.Read.
            /// </summary>
            public ForgeWeaponFx()
            {
            }
            string IReducerArgs.ReducerName => "forge_weapon_fx";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => default(Reducer.ForgeWeaponFx.BSATN);

            public override string ToString() =>
                $"ForgeWeaponFx {{ InvId = {SpacetimeDB.BSATN.StringUtil.GenericToString(InvId)}, Fx = {SpacetimeDB.BSATN.StringUtil.GenericToString(Fx)} }}";

            public override int GetHashCode()
            {
                int invIdHash = InvId.GetHashCode();
                int fxHash = Fx.GetHashCode();
                // A ulong hashes by XORing its low and high 32 bits, and Fx hashes to its byte
                // value: InvId 5 with Fx 3 gives 5 ^ 3 = 6.
                return invIdHash ^ fxHash;
            }

            public bool Equals(Reducer.ForgeWeaponFx that)
            {
                if ((object)that == null)
                {
                    return false;
                }
                bool invIdEqual = InvId.Equals(that.InvId);
                bool fxEqual = Fx.Equals(that.Fx);
                // Both comparisons are evaluated, since & is used rather than &&; the instance is
                // equal only when both hold.
                return invIdEqual & fxEqual;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                // Objects that are not a ForgeWeaponFx come out as null here and compare unequal.
                var other = that as Reducer.ForgeWeaponFx;
                if ((object)other == null)
                {
                    return false;
                }
                return Equals(other);
            }

            public static bool operator ==(Reducer.ForgeWeaponFx this_, Reducer.ForgeWeaponFx that)
            {
                if ((object)this_ == null || (object)that == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            /// <summary>
            /// Negation of the same null-handling path used by ==.
            /// </summary>
            public static bool operator !=(Reducer.ForgeWeaponFx this_, Reducer.ForgeWeaponFx that)
            {
                if ((object)this_ == null || (object)that == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly struct BSATN : IReadWrite<Reducer.ForgeWeaponFx>
            {
                /// <summary>
                /// Field codecs, held in static fields so the default struct returned by
                /// GetSerializer carries them.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U64 InvIdRW = new();
                internal static readonly SpacetimeDB.BSATN.U8 FxRW = new();

                /// <summary>
                /// Construct an empty instance, then ReadFields fills InvId and Fx from the reader.
                /// </summary>
                public Reducer.ForgeWeaponFx Read(BinaryReader reader)
                {
                    var ret = new Reducer.ForgeWeaponFx();
                    ret.ReadFields(reader);
                    return ret;
                }

                public void Write(BinaryWriter writer, Reducer.ForgeWeaponFx value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Uses nameof, so the element names are InvId and Fx, not inv_id and fx.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) =>
                    registrar.RegisterType<Reducer.ForgeWeaponFx>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new SpacetimeDB.BSATN.AggregateElement(nameof(InvId), InvIdRW.GetAlgebraicType(registrar)),
                        new SpacetimeDB.BSATN.AggregateElement(nameof(Fx), FxRW.GetAlgebraicType(registrar))
                    }));

                /// <summary>
                /// The same registration, seen through the IReadWrite interface.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<Reducer.ForgeWeaponFx>.GetAlgebraicType(ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
        }
    }
}
