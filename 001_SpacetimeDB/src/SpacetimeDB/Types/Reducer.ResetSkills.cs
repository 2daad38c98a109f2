/*
 * Argument record for the reset_skills reducer: one NPC id string, with null-aware value equality,
 * hashing and a BSATN codec. A parameterless constructor sets NpcId to an empty string, so the
 * codec's Read can create an instance before ReadFields fills it. Write goes through WriteFields.
 * GetAlgebraicType registers a single-element product built from the shared string codec.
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
        public sealed partial class ResetSkills : Reducer, IReducerArgs, IStructuralReadWrite, IEquatable<ResetSkills>
        {
            [DataMember(Name = "npc_id")]
            public string NpcId;

            /// <summary>
            /// Stores the argument as given, null included; Equals and GetHashCode both tolerate a
            /// null NpcId.
            /// </summary>
            public ResetSkills(string NpcId)
            {
                this.NpcId = NpcId;
            }

            /// <summary>
            /// The empty string keeps a freshly constructed instance from holding a null NpcId
            /// before deserialisation assigns it.
            /// </summary>
            public ResetSkills()
            {
                NpcId = "";
            }

            string IReducerArgs.ReducerName => "reset_skills";

            object IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => "ResetSkills { " + "NpcId = " + SpacetimeDB.BSATN.StringUtil.GenericToString(NpcId) + " }";
            /// <summary>
            /// A null NpcId hashes to 0, consistent with two null NpcIds being equal.
            /// </summary>
            public override int GetHashCode() => (NpcId != null ? NpcId.GetHashCode() : 0);

            public bool Equals(ResetSkills that)
            {
                if (that is null)
                {
                    return false;
                }
                // Ordinal comparison via string.Equals. When this NpcId is null, equality holds
                // only if the other is null too.
                var NpcId_equals = NpcId != null ? NpcId.Equals(that.NpcId) : that.NpcId == null;
                return NpcId_equals;
            }

            public override bool Equals(object? that)
            {
                if (that is null)
                {
                    return false;
                }
                // Anything that is not a ResetSkills becomes null through as and compares unequal.
                var that_ = that as ResetSkills;
                if (that_ is null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(ResetSkills this_, ResetSkills that)
            {
                if (this_ is null || that is null)
                {
                    // Both null gives true, and one null gives false, without calling Equals on a
                    // null reference.
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(ResetSkills this_, ResetSkills that)
            {
                if (this_ is null || that is null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly partial struct BSATN : IReadWrite<ResetSkills>
            {
                /// <summary>
                /// A static string codec shared by all BSATN values, used only to describe the
                /// element type below.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.String NpcIdRW = new();

                public ResetSkills Read(BinaryReader reader)
                {
                    var value = new ResetSkills();
                    value.ReadFields(reader);
                    return value;
                }

                public void Write(BinaryWriter writer, ResetSkills value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Registers a product with one element named NpcId after the C# member rather than
                /// the npc_id DataMember name.
                /// </summary>
                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) => registrar.RegisterType<ResetSkills>(_ => new AlgebraicType.Product(new AggregateElement[]
                {
                    new(nameof(NpcId), NpcIdRW.GetAlgebraicType(registrar))
                }));

                /// <summary>
                /// The interface form forwards to the public method and returns its result.
                /// </summary>
                AlgebraicType IReadWrite<ResetSkills>.GetAlgebraicType(ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }
        }
    }
}
