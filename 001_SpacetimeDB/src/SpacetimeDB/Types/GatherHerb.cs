/*
 * Defines the gather_herb reducer's argument, a single unsigned 64-bit NodeId. Two instances are
 * equal exactly when their NodeId values match, and the hash comes straight from NodeId. The
 * nested BSATN struct reads by creating an empty instance and letting ReadFields fill it, and
 * writes through WriteFields. It registers a one-element product type.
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
        public sealed partial class GatherHerb : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<Reducer.GatherHerb>
        {
            /// <summary>
            /// The wire name is node_id under data-contract serialization.
            /// </summary>
            [DataMember(Name = "node_id")]
            public ulong NodeId;

            public GatherHerb(ulong NodeId)
            {
                this.NodeId = NodeId;
            }
            /// <summary>
            /// NodeId stays 0 until ReadFields populates it during BSATN.Read.
            /// </summary>
            public GatherHerb()
            {
            }
            string IReducerArgs.ReducerName => "gather_herb";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => default(Reducer.GatherHerb.BSATN);

            public override string ToString() =>
                $"GatherHerb {{ NodeId = {SpacetimeDB.BSATN.StringUtil.GenericToString(NodeId)} }}";

            /// <summary>
            /// A ulong hashes as its low 32 bits XOR its high 32 bits, so NodeId 0x1_0000_0001
            /// hashes to 1 ^ 1 = 0.
            /// </summary>
            public override int GetHashCode() => NodeId.GetHashCode();

            public bool Equals(Reducer.GatherHerb that)
            {
                if ((object)that == null)
                {
                    return false;
                }
                return NodeId.Equals(that.NodeId);
            }

            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                // Any other type, including another Reducer subclass, becomes null here and
                // compares false.
                var other = that as Reducer.GatherHerb;
                if ((object)other == null)
                {
                    return false;
                }
                return Equals(other);
            }

            /// <summary>
            /// If either operand is null, the result defers to object.Equals, which is true only
            /// when both are null.
            /// </summary>
            public static bool operator ==(Reducer.GatherHerb this_, Reducer.GatherHerb that)
            {
                if ((object)this_ == null || (object)that == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(Reducer.GatherHerb this_, Reducer.GatherHerb that)
            {
                if ((object)this_ == null || (object)that == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly struct BSATN : IReadWrite<Reducer.GatherHerb>
            {
                /// <summary>
                /// Static codec shared by every default(BSATN) value.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U64 NodeIdRW = new();

                public Reducer.GatherHerb Read(BinaryReader reader)
                {
                    var ret = new Reducer.GatherHerb();
                    ret.ReadFields(reader);
                    return ret;
                }

                /// <summary>
                /// Writing is the instance's own job; this struct only forwards to WriteFields.
                /// </summary>
                public void Write(BinaryWriter writer, Reducer.GatherHerb value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Registers one element, NodeId, typed by the U64 codec.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) =>
                    registrar.RegisterType<Reducer.GatherHerb>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new SpacetimeDB.BSATN.AggregateElement(nameof(NodeId), NodeIdRW.GetAlgebraicType(registrar))
                    }));

                /// <summary>
                /// The interface form returns the same registration as the public method.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<Reducer.GatherHerb>.GetAlgebraicType(ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
        }
    }
}
