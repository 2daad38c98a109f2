/*
 * Represents the request_respawn reducer call, which carries no arguments. ReadFields and
 * WriteFields do nothing, the BSATN codec reads and writes no bytes, and the registered algebraic
 * type is an empty product. Because there is no state, Equals returns true for any non-null
 * RequestRespawn and every instance hashes to 0.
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
        public sealed partial class RequestRespawn : Reducer, IReducerArgs, IStructuralReadWrite, IEquatable<RequestRespawn>
        {
            string IReducerArgs.ReducerName => "request_respawn";

            /// <summary>
            /// Empty because there are no fields, so nothing is consumed from the reader.
            /// </summary>
            public void ReadFields(System.IO.BinaryReader reader)
            {
            }

            public void WriteFields(System.IO.BinaryWriter writer)
            {
            }

            object IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => "RequestRespawn { " +  " }";
            /// <summary>
            /// A constant hash stays consistent with Equals, which treats all non-null instances as
            /// equal.
            /// </summary>
            public override int GetHashCode() => 0;

            public bool Equals(RequestRespawn that)
            {
                if (that is null)
                {
                    return false;
                }
                // No fields to compare, so any two non-null instances are equal.
                return true;
            }

            public override bool Equals(object? that)
            {
                if (that is null)
                {
                    return false;
                }
                var that_ = that as RequestRespawn;
                if (that_ is null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(RequestRespawn this_, RequestRespawn that)
            {
                if (this_ is null || that is null)
                {
                    // null == null is true, and comparing null with an instance is false.
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(RequestRespawn this_, RequestRespawn that)
            {
                if (this_ is null || that is null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public RequestRespawn()
            {
            }

            public readonly partial struct BSATN : IReadWrite<RequestRespawn>
            {
                /// <summary>
                /// Ignores the reader and returns a new instance, leaving the stream position
                /// unchanged.
                /// </summary>
                public RequestRespawn Read(BinaryReader reader) => new RequestRespawn
                {
                };

                /// <summary>
                /// Writes nothing, so the encoded form of this value has zero bytes.
                /// </summary>
                public void Write(BinaryWriter writer, RequestRespawn value)
                {
                }

                /// <summary>
                /// An empty product type: the registered definition has no elements.
                /// </summary>
                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) => registrar.RegisterType<RequestRespawn>(_ => new AlgebraicType.Product(new AggregateElement[]
                {
                }));

                AlgebraicType IReadWrite<RequestRespawn>.GetAlgebraicType(ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }
        }
    }
}
