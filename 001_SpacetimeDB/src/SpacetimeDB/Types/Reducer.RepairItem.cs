/*
 * Holds the arguments for the repair_item reducer, an NPC id string and an inventory id, with
 * value equality, hashing and a BSATN codec. Equals, GetHashCode and ToString each combine both
 * fields. The nested BSATN struct reads by constructing an empty instance and calling ReadFields,
 * and writes through WriteFields. It registers a two-element product type from the shared string
 * and u64 codecs, with NpcId first.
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
        public sealed partial class RepairItem : Reducer, IReducerArgs, IStructuralReadWrite, IEquatable<RepairItem>
        {
            [DataMember(Name = "npc_id")]
            public string NpcId;

            [DataMember(Name = "inv_id")]
            public ulong InvId;

            public RepairItem(string NpcId, ulong InvId)
            {
                this.NpcId = NpcId;
                this.InvId = InvId;
            }

            public RepairItem()
            {
                // Starts NpcId as an empty string, so an instance built for deserialisation has a
                // non-null NpcId before ReadFields runs. The other constructor stores whatever it
                // is given, including null.
                NpcId = "";
            }

            string IReducerArgs.ReducerName => "repair_item";

            object IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => "RepairItem { " + "NpcId = " + SpacetimeDB.BSATN.StringUtil.GenericToString(NpcId) + ", " + "InvId = " + SpacetimeDB.BSATN.StringUtil.GenericToString(InvId) + " }";
            public override int GetHashCode()
            {
                // A null NpcId contributes 0, and InvId's hash is XORed in. With NpcId null and
                // InvId 3 the hash is 0 ^ 3 = 3, since a ulong that fits in 32 bits hashes to
                // itself.
                var hashResult = (NpcId != null ? NpcId.GetHashCode() : 0);
                hashResult ^= InvId.GetHashCode();
                return hashResult;
            }

            public bool Equals(RepairItem that)
            {
                if (that is null)
                {
                    return false;
                }
                // Null-aware ordinal comparison: a null NpcId matches only another null NpcId.
                var NpcId_equals = NpcId != null ? NpcId.Equals(that.NpcId) : that.NpcId == null;
                var InvId_equals = InvId.Equals(that.InvId);
                // Both fields must match, so ("a", 3) and ("a", 4) compare unequal even though
                // NpcId agrees.
                return NpcId_equals && InvId_equals;
            }

            public override bool Equals(object? that)
            {
                if (that is null)
                {
                    return false;
                }
                // The as cast yields null for any object that is not a RepairItem, so an argument
                // object of another reducer with the same values is never equal.
                var that_ = that as RepairItem;
                if (that_ is null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(RepairItem this_, RepairItem that)
            {
                if (this_ is null || that is null)
                {
                    // Reached only when at least one operand is null, so the result is true only
                    // when both are null.
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(RepairItem this_, RepairItem that)
            {
                if (this_ is null || that is null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly partial struct BSATN : IReadWrite<RepairItem>
            {
                internal static readonly SpacetimeDB.BSATN.String NpcIdRW = new();
                /// <summary>
                /// Static codecs are shared by every BSATN value. Their order matches the element
                /// order registered below.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U64 InvIdRW = new();

                public RepairItem Read(BinaryReader reader)
                {
                    var value = new RepairItem();
                    value.ReadFields(reader);
                    return value;
                }

                public void Write(BinaryWriter writer, RepairItem value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// The product lists NpcId then InvId. Element names are the C# member names, not
                /// the DataMember names npc_id and inv_id.
                /// </summary>
                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) => registrar.RegisterType<RepairItem>(_ => new AlgebraicType.Product(new AggregateElement[]
                {
                    new(nameof(NpcId), NpcIdRW.GetAlgebraicType(registrar)),
                    new(nameof(InvId), InvIdRW.GetAlgebraicType(registrar))
                }));

                AlgebraicType IReadWrite<RepairItem>.GetAlgebraicType(ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }
        }
    }
}
