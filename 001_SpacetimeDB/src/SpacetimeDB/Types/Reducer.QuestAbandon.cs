/*
 * Carries the single string key sent with a reducer call, and lets the nested BSATN struct turn an
 * instance into bytes and back.
 */
#nullable enable

using System;
using SpacetimeDB.BSATN;
using SpacetimeDB;
using SpacetimeDB.ClientApi;

namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        public sealed partial class QuestAbandon : Reducer, IReducerArgs, IStructuralReadWrite, IEquatable<QuestAbandon>
        {
            /// <summary>
            /// Casting to object makes the null test compare references, so this operator never
            /// calls itself; if either side is null, the result is true unless both are null.
            /// </summary>
            public static bool operator !=(QuestAbandon this_, QuestAbandon that)
            {
                if ((object)this_ == null || (object)that == null)
                    return !object.Equals(this_, that);
                return !this_.Equals(that);
            }

            public readonly partial struct BSATN : IReadWrite<QuestAbandon>
            {
                internal static readonly SpacetimeDB.BSATN.String KeyRW = new();

                /// <summary>
                /// Builds a default instance first and then lets ReadFields fill it from the
                /// reader.
                /// </summary>
                public QuestAbandon Read(System.IO.BinaryReader reader)
                {
                    var result = new QuestAbandon();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(System.IO.BinaryWriter writer, QuestAbandon value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Describes the type as a product with one element named key, typed by the string
                /// serializer held in KeyRW.
                /// </summary>
                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) => registrar.RegisterType<QuestAbandon>(_ => new AlgebraicType.Product(new AggregateElement[]
                {
                    new("key", KeyRW.GetAlgebraicType(registrar)),
                }));

                AlgebraicType IReadWrite<QuestAbandon>.GetAlgebraicType(ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
        }
    }
}
