/*
 * Represents the arguments for the forget_profession reducer: one byte, Prof. Equality, hashing
 * and ToString all depend only on that byte, so any two instances with the same Prof are equal.
 * The nested BSATN struct serializes through the instance's ReadFields and WriteFields. It
 * registers the type as a product with a single 8-bit unsigned element.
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
        public sealed partial class ForgetProfession : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<Reducer.ForgetProfession>
        {
            /// <summary>
            /// DataMember maps the field to the name prof for data-contract serialization.
            /// </summary>
            [DataMember(Name = "prof")]
            public byte Prof;

            public ForgetProfession(byte Prof)
            {
                this.Prof = Prof;
            }
            /// <summary>
            /// Prof defaults to 0; BSATN.Read relies on this constructor and sets the field
            /// afterwards through ReadFields.
            /// </summary>
            public ForgetProfession()
            {
            }
            string IReducerArgs.ReducerName => "forget_profession";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => default(Reducer.ForgetProfession.BSATN);

            public override string ToString() =>
                $"ForgetProfession {{ Prof = {SpacetimeDB.BSATN.StringUtil.GenericToString(Prof)} }}";

            /// <summary>
            /// Prof = 2 hashes to 2, since a byte hashes to its own value.
            /// </summary>
            public override int GetHashCode() => Prof.GetHashCode();

            public bool Equals(Reducer.ForgetProfession that)
            {
                if ((object)that == null)
                {
                    return false;
                }
                return Prof.Equals(that.Prof);
            }

            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                // Objects that are not a ForgetProfession become null here and return false rather
                // than throwing.
                var other = that as Reducer.ForgetProfession;
                if ((object)other == null)
                {
                    return false;
                }
                return Equals(other);
            }

            public static bool operator ==(Reducer.ForgetProfession this_, Reducer.ForgetProfession that)
            {
                if ((object)this_ == null || (object)that == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            /// <summary>
            /// Casts to object so the null test compares references and cannot call this operator
            /// again.
            /// </summary>
            public static bool operator !=(Reducer.ForgetProfession this_, Reducer.ForgetProfession that)
            {
                if ((object)this_ == null || (object)that == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly struct BSATN : IReadWrite<Reducer.ForgetProfession>
            {
                /// <summary>
                /// The codec lives in a static field, so default(BSATN) needs no setup.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U8 ProfRW = new();

                public Reducer.ForgetProfession Read(BinaryReader reader)
                {
                    var ret = new Reducer.ForgetProfession();
                    ret.ReadFields(reader);
                    return ret;
                }

                public void Write(BinaryWriter writer, Reducer.ForgetProfession value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// One element, named Prof through nameof, with the U8 codec's type.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) =>
                    registrar.RegisterType<Reducer.ForgetProfession>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new SpacetimeDB.BSATN.AggregateElement(nameof(Prof), ProfRW.GetAlgebraicType(registrar))
                    }));

                /// <summary>
                /// Explicit interface entry point; forwards to the public overload.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<Reducer.ForgetProfession>.GetAlgebraicType(ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
        }
    }
}
