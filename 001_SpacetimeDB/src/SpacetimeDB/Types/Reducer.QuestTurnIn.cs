/*
 * Holds the string key passed to a quest_turn_in reducer call, with value equality over that key,
 * a hash that agrees with it, a readable ToString and a BSATN serializer. The nested struct
 * creates a default instance and fills it through ReadFields when reading, and calls WriteFields
 * when writing. Its type description is a one-element product named key, matching the DataMember
 * name on the field.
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
        public sealed partial class QuestTurnIn : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<QuestTurnIn>
        {
            /// <summary>
            /// Serialized and described under the lowercase name key, which the BSATN schema
            /// element also uses.
            /// </summary>
            [DataMember(Name = "key")]
            public string Key;

            /// <summary>
            /// Stores the argument as given; a null key is accepted, and the null checks in Equals
            /// and GetHashCode handle it.
            /// </summary>
            public QuestTurnIn(string Key)
            {
                this.Key = Key;
            }

            public QuestTurnIn()
            {
                this.Key = "";
            }

            /// <summary>
            /// Explicit, so it is reachable only when the instance is viewed as IReducerArgs.
            /// </summary>
            string IReducerArgs.ReducerName => "quest_turn_in";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            /// <summary>
            /// The escaped braces make the output read as QuestTurnIn { Key = ... }, with the key
            /// rendered by GenericToString.
            /// </summary>
            public override string ToString() => $"QuestTurnIn {{ Key = {SpacetimeDB.BSATN.StringUtil.GenericToString(Key)} }}";
            public override int GetHashCode()
            {
                return (Key == null ? 0 : Key.GetHashCode());
            }

            public bool Equals(QuestTurnIn that)
            {
                if (that == null)
                    return false;
                // A null key matches only a null key; otherwise the comparison is ordinal, so "Q1"
                // and "q1" are unequal.
                var KeyEquals = Key == null ? that.Key == null : Key.Equals(that.Key);
                return KeyEquals;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                    return false;
                var that_ = that as QuestTurnIn;
                if (that_ == null)
                    return false;
                return this.Equals(that_);
            }

            public static bool operator ==(QuestTurnIn this_, QuestTurnIn that)
            {
                // The object casts stop this operator from calling itself during the null test; if
                // either side is null, the result is true only when both are.
                if ((object)this_ == null || (object)that == null)
                    return object.Equals(this_, that);
                return this_.Equals(that);
            }

            public static bool operator !=(QuestTurnIn this_, QuestTurnIn that)
            {
                if ((object)this_ == null || (object)that == null)
                    return !object.Equals(this_, that);
                return !this_.Equals(that);
            }

            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<QuestTurnIn>
            {
                internal static readonly SpacetimeDB.BSATN.String KeyRW = new();

                /// <summary>
                /// Reading always starts from the default instance, whose key is empty, before
                /// ReadFields fills it in.
                /// </summary>
                public QuestTurnIn Read(System.IO.BinaryReader reader)
                {
                    var result = new QuestTurnIn();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(System.IO.BinaryWriter writer, QuestTurnIn value)
                {
                    value.WriteFields(writer);
                }

                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<QuestTurnIn>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                    new SpacetimeDB.BSATN.AggregateElement("key", KeyRW.GetAlgebraicType(registrar))
                }));
                /// <summary>
                /// The Ref returned by the public overload serves as the AlgebraicType this
                /// interface member requires.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<QuestTurnIn>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }
        }
    }
}
