/*
 * Holds the single string key sent with a quest_accept reducer call, and gives it value equality,
 * hashing, text output and a BSATN serializer. The serializer's Read creates a default instance
 * and hands the reader to ReadFields, while Write passes the writer to WriteFields.
 * GetAlgebraicType registers a one-element product that describes the same key field under the
 * name used by the DataMember attribute.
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
        public sealed partial class QuestAccept : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<QuestAccept>
        {
            [DataMember(Name = "key")]
            public string Key;

            public QuestAccept(string Key)
            {
                this.Key = Key;
            }

            /// <summary>
            /// Key starts as an empty string rather than null, so a default instance compares equal
            /// to one built with an empty key.
            /// </summary>
            public QuestAccept()
            {
                this.Key = "";
            }

            /// <summary>
            /// Implemented explicitly, so the name can only be read through an IReducerArgs
            /// reference.
            /// </summary>
            string IReducerArgs.ReducerName => "quest_accept";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => $"QuestAccept {{ Key = {SpacetimeDB.BSATN.StringUtil.GenericToString(Key)} }}";
            public override int GetHashCode()
            {
                // A null key hashes to 0, which agrees with Equals treating two null keys as
                // equal.
                return (Key == null ? 0 : Key.GetHashCode());
            }

            public bool Equals(QuestAccept that)
            {
                if (that == null)
                    return false;
                // String.Equals is ordinal and case-sensitive, so keys that differ only in case
                // are unequal; a null key equals only another null key.
                var KeyEquals = Key == null ? that.Key == null : Key.Equals(that.Key);
                return KeyEquals;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                    return false;
                var that_ = that as QuestAccept;
                if (that_ == null)
                    return false;
                return this.Equals(that_);
            }

            public static bool operator ==(QuestAccept this_, QuestAccept that)
            {
                // Casting to object keeps the null test from re-entering this operator; when a
                // side is null, the result is true only if both sides are null.
                if ((object)this_ == null || (object)that == null)
                    return object.Equals(this_, that);
                return this_.Equals(that);
            }

            public static bool operator !=(QuestAccept this_, QuestAccept that)
            {
                if ((object)this_ == null || (object)that == null)
                    return !object.Equals(this_, that);
                return !this_.Equals(that);
            }

            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<QuestAccept>
            {
                internal static readonly SpacetimeDB.BSATN.String KeyRW = new();

                public QuestAccept Read(System.IO.BinaryReader reader)
                {
                    var result = new QuestAccept();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(System.IO.BinaryWriter writer, QuestAccept value)
                {
                    value.WriteFields(writer);
                }

                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<QuestAccept>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                    new SpacetimeDB.BSATN.AggregateElement("key", KeyRW.GetAlgebraicType(registrar))
                }));
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<QuestAccept>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }
        }
    }
}
