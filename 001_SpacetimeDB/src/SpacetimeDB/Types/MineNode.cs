/*
 * Carries the single ulong argument of the mine_node reducer call, NodeId, with value equality, a
 * ToString and a BSATN reader/writer. Equality, the hash and the == and != operators all come down
 * to NodeId, and null operands are settled by object.Equals. The nested BSATN struct reads by
 * creating an empty instance and passing it to ReadFields, writes through WriteFields, and
 * registers a product type with one unsigned 64-bit element named NodeId.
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
        public sealed partial class MineNode : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<MineNode>
        {
            /// <summary>
            /// The data-contract name node_id serves DataContract serialization, while the BSATN
            /// element keeps the C# name NodeId.
            /// </summary>
            [DataMember(Name = "node_id")]
            public ulong NodeId;

            public MineNode(ulong NodeId)
            {
                this.NodeId = NodeId;
            }

            /// <summary>
            /// This parameterless constructor is used by BSATN.Read, and NodeId stays 0 until
            /// ReadFields runs.
            /// </summary>
            public MineNode()
            {
            }

            string IReducerArgs.ReducerName => "mine_node";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            public override string ToString() =>
                $"{nameof(MineNode)} {{ {nameof(NodeId)} = {SpacetimeDB.BSATN.StringUtil.GenericToString(NodeId)} }}";
            /// <summary>
            /// Hashing only NodeId matches Equals, so NodeId 12 hashes the same in every instance
            /// that holds it.
            /// </summary>
            public override int GetHashCode() => NodeId.GetHashCode();

            public bool Equals(MineNode that)
            {
                if (that is null)
                {
                    return false;
                }
                return NodeId.Equals(that.NodeId);
            }

            public override bool Equals(object that)
            {
                if (that is null)
                {
                    return false;
                }
                // The as cast turns a non-MineNode into null, and such an object is reported as
                // unequal.
                var that_ = that as MineNode;
                if (that_ is null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(MineNode this_, MineNode that)
            {
                // If either side is null, object.Equals decides, and only two nulls count as
                // equal.
                if (this_ is null || that is null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(MineNode this_, MineNode that)
            {
                if (this_ is null || that is null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<MineNode>
            {
                /// <summary>
                /// This U64 reader/writer is static, so every BSATN struct value uses the same one.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U64 NodeIdRW = new();

                public MineNode Read(BinaryReader reader)
                {
                    var result = new MineNode();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(BinaryWriter writer, MineNode value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// The registrar gets a factory for a one-element product whose element pairs the
                /// name NodeId with the type from NodeIdRW.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(
                    SpacetimeDB.BSATN.ITypeRegistrar registrar
                ) =>
                    registrar.RegisterType<MineNode>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new SpacetimeDB.BSATN.AggregateElement(
                            nameof(NodeId),
                            NodeIdRW.GetAlgebraicType(registrar)
                        )
                    }));
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<MineNode>.GetAlgebraicType(
                    SpacetimeDB.BSATN.ITypeRegistrar registrar
                ) => GetAlgebraicType(registrar);
            }
        }
    }
}
