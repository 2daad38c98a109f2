/*
 * Wraps the one string key argument of a raise_skill reducer call, giving it value equality, a
 * matching hash, text output and a BSATN serializer. Equality and hashing both depend only on Key,
 * with null handled on each side. The nested struct reads into a default instance through
 * ReadFields, writes through WriteFields, and registers a one-element product type named key.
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
        public sealed partial class RaiseSkill : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<RaiseSkill>
        {
            /// <summary>
            /// The name key is shared by the DataMember attribute and the schema element built in
            /// GetAlgebraicType.
            /// </summary>
            [DataMember(Name = "key")]
            public string Key;

            public RaiseSkill(string Key)
            {
                this.Key = Key;
            }

            /// <summary>
            /// Uses an empty string so that a default instance never holds a null key.
            /// </summary>
            public RaiseSkill()
            {
                this.Key = "";
            }

            /// <summary>
            /// Explicit, so callers need an IReducerArgs reference to read the name.
            /// </summary>
            string IReducerArgs.ReducerName => "raise_skill";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => $"RaiseSkill {{ Key = {SpacetimeDB.BSATN.StringUtil.GenericToString(Key)} }}";
            public override int GetHashCode()
            {
                // A null key gives 0; otherwise this uses the string's own hash, so equal keys
                // always give equal hashes.
                return (Key == null ? 0 : Key.GetHashCode());
            }

            public bool Equals(RaiseSkill that)
            {
                if (that == null)
                    return false;
                // A null key equals only a null key; non-null keys are compared ordinally and with
                // case sensitivity.
                var KeyEquals = Key == null ? that.Key == null : Key.Equals(that.Key);
                return KeyEquals;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                    return false;
                var that_ = that as RaiseSkill;
                if (that_ == null)
                    return false;
                return this.Equals(that_);
            }

            public static bool operator ==(RaiseSkill this_, RaiseSkill that)
            {
                // Comparing against null as object avoids recursion into this operator; with a
                // null operand, the result is true only if both operands are null.
                if ((object)this_ == null || (object)that == null)
                    return object.Equals(this_, that);
                return this_.Equals(that);
            }

            public static bool operator !=(RaiseSkill this_, RaiseSkill that)
            {
                if ((object)this_ == null || (object)that == null)
                    return !object.Equals(this_, that);
                return !this_.Equals(that);
            }

            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<RaiseSkill>
            {
                internal static readonly SpacetimeDB.BSATN.String KeyRW = new();

                /// <summary>
                /// Creates an instance with an empty key and lets ReadFields overwrite it from the
                /// reader.
                /// </summary>
                public RaiseSkill Read(System.IO.BinaryReader reader)
                {
                    var result = new RaiseSkill();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(System.IO.BinaryWriter writer, RaiseSkill value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Builds a product type with a single element, key, whose type comes from the
                /// string serializer KeyRW.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<RaiseSkill>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                    new SpacetimeDB.BSATN.AggregateElement("key", KeyRW.GetAlgebraicType(registrar))
                }));
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<RaiseSkill>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }
        }
    }
}
