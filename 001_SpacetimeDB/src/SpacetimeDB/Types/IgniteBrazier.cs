/*
 * Carries the two byte arguments of the ignite_brazier reducer call, Brazier and Element, with
 * value equality, a ToString that prints both, and a BSATN reader/writer. Equals needs both bytes
 * to match, and GetHashCode XORs them, so the two stay consistent. The == and != operators let
 * object.Equals handle null operands and use Equals otherwise. The nested BSATN struct encodes
 * both fields as U8. It reads by filling a fresh instance through ReadFields, and it registers a
 * product listing Brazier before Element.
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
        public sealed partial class IgniteBrazier : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<IgniteBrazier>
        {
            /// <summary>
            /// Both fields are single bytes, so each argument ranges from 0 to 255, and the BSATN
            /// schema encodes them as U8.
            /// </summary>
            [DataMember(Name = "brazier")]
            public byte Brazier;
            [DataMember(Name = "element")]
            public byte Element;

            /// <summary>
            /// The arguments come in the order Brazier then Element, which matches the order of the
            /// elements in the registered product.
            /// </summary>
            public IgniteBrazier(byte Brazier, byte Element)
            {
                this.Brazier = Brazier;
                this.Element = Element;
            }

            /// <summary>
            /// BSATN.Read uses this constructor to get an instance with both bytes at 0 before
            /// ReadFields runs.
            /// </summary>
            public IgniteBrazier()
            {
            }

            string IReducerArgs.ReducerName => "ignite_brazier";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            public override string ToString() =>
                $"{nameof(IgniteBrazier)} {{ {nameof(Brazier)} = {SpacetimeDB.BSATN.StringUtil.GenericToString(Brazier)}, {nameof(Element)} = {SpacetimeDB.BSATN.StringUtil.GenericToString(Element)} }}";
            public override int GetHashCode()
            {
                // A byte hashes to its own value, so the XOR stays within 0 to 255 and ignores
                // field order. Brazier 3 with Element 5 and Brazier 5 with Element 3 both hash to
                // 3 ^ 5 = 6, and only Equals tells them apart.
                var hashCode = Brazier.GetHashCode();
                hashCode = hashCode ^ Element.GetHashCode();
                return hashCode;
            }

            public bool Equals(IgniteBrazier that)
            {
                if (that is null)
                {
                    return false;
                }
                // Both fields must match, and the comparison stops at Brazier when that field
                // already differs.
                return Brazier.Equals(that.Brazier) && Element.Equals(that.Element);
            }

            public override bool Equals(object that)
            {
                if (that is null)
                {
                    return false;
                }
                var that_ = that as IgniteBrazier;
                if (that_ is null)
                {
                    return false;
                }
                return Equals(that_);
            }

            /// <summary>
            /// A null on either side goes to object.Equals, so null == null is true and null ==
            /// instance is false, with no instance method called.
            /// </summary>
            public static bool operator ==(IgniteBrazier this_, IgniteBrazier that)
            {
                if (this_ is null || that is null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(IgniteBrazier this_, IgniteBrazier that)
            {
                if (this_ is null || that is null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<IgniteBrazier>
            {
                internal static readonly SpacetimeDB.BSATN.U8 BrazierRW = new();
                internal static readonly SpacetimeDB.BSATN.U8 ElementRW = new();

                public IgniteBrazier Read(BinaryReader reader)
                {
                    var result = new IgniteBrazier();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(BinaryWriter writer, IgniteBrazier value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// The factory builds a two-element product, and each element takes its type from
                /// the matching static U8 reader/writer.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(
                    SpacetimeDB.BSATN.ITypeRegistrar registrar
                ) =>
                    registrar.RegisterType<IgniteBrazier>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new SpacetimeDB.BSATN.AggregateElement(
                            nameof(Brazier),
                            BrazierRW.GetAlgebraicType(registrar)
                        ),
                        new SpacetimeDB.BSATN.AggregateElement(
                            nameof(Element),
                            ElementRW.GetAlgebraicType(registrar)
                        )
                    }));
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<IgniteBrazier>.GetAlgebraicType(
                    SpacetimeDB.BSATN.ITypeRegistrar registrar
                ) => GetAlgebraicType(registrar);
            }
        }
    }
}
