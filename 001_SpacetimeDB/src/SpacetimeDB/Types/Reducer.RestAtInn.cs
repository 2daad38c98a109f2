/*
 * Argument record for the rest_at_inn reducer: a single NPC id string, with null-aware equality,
 * hashing and a BSATN codec. The parameterless constructor starts NpcId empty, so the codec's Read
 * can create an instance and then fill it through ReadFields. Write delegates to WriteFields.
 * GetAlgebraicType registers a one-element product built from the shared string codec.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using SpacetimeDB.BSATN;

namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        [SpacetimeDB.TypeAttribute]
        [DataContract]
        public sealed partial class RestAtInn : Reducer, IReducerArgs, IStructuralReadWrite, IEquatable<RestAtInn>
        {
            [DataMember(Name = "npc_id")]
            public string NpcId;

            /// <summary>
            /// Keeps the argument as given, null included; the equality and hash members handle a
            /// null NpcId.
            /// </summary>
            public RestAtInn(string NpcId)
            {
                this.NpcId = NpcId;
            }

            public RestAtInn()
            {
                // Gives a newly created instance a non-null NpcId before ReadFields assigns the
                // decoded value.
                NpcId = "";
            }

            string IReducerArgs.ReducerName => "rest_at_inn";

            object IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => "RestAtInn { " + "NpcId = " + SpacetimeDB.BSATN.StringUtil.GenericToString(NpcId) + " }";
            /// <summary>
            /// A null NpcId hashes to 0, and equal strings share a hash because both sides use
            /// string equality.
            /// </summary>
            public override int GetHashCode() => (NpcId != null ? NpcId.GetHashCode() : 0);

            public bool Equals(RestAtInn that)
            {
                if (that is null)
                {
                    return false;
                }
                // Null-aware ordinal comparison: a null NpcId equals only another null NpcId.
                var NpcId_equals = NpcId != null ? NpcId.Equals(that.NpcId) : that.NpcId == null;
                return NpcId_equals;
            }

            public override bool Equals(object? that)
            {
                if (that is null)
                {
                    return false;
                }
                // Values of any other type turn into null here and compare unequal.
                var that_ = that as RestAtInn;
                if (that_ is null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(RestAtInn this_, RestAtInn that)
            {
                if (this_ is null || that is null)
                {
                    // Both operands null gives true; a single null gives false.
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(RestAtInn this_, RestAtInn that)
            {
                if (this_ is null || that is null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly partial struct BSATN : IReadWrite<RestAtInn>
            {
                /// <summary>
                /// Static, so one string codec serves all BSATN values; it supplies the element
                /// type for the registered product.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.String NpcIdRW = new();

                public RestAtInn Read(BinaryReader reader)
                {
                    // Construction runs before ReadFields, so the decoded NpcId replaces the empty
                    // default.
                    var value = new RestAtInn();
                    value.ReadFields(reader);
                    return value;
                }

                public void Write(BinaryWriter writer, RestAtInn value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Registers a product with one element named NpcId after the C# member, not the
                /// npc_id DataMember name.
                /// </summary>
                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) => registrar.RegisterType<RestAtInn>(_ => new AlgebraicType.Product(new AggregateElement[]
                {
                    new(nameof(NpcId), NpcIdRW.GetAlgebraicType(registrar))
                }));
            }
        }
    }
}
