/*
 * Represents the request_welcome reducer call, which takes no arguments. Its field readers and
 * writers are empty, and the BSATN codec neither consumes nor emits bytes. The type it registers
 * is a product with no elements. Lacking state, every non-null RequestWelcome equals every other,
 * all hash to 0, and ToString gives the same text for each.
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
        public sealed partial class RequestWelcome : Reducer, IReducerArgs, IStructuralReadWrite, IEquatable<RequestWelcome>
        {
            string IReducerArgs.ReducerName => "request_welcome";

            /// <summary>
            /// Nothing to read: the type has no fields, so the reader is left untouched.
            /// </summary>
            public void ReadFields(System.IO.BinaryReader reader)
            {
            }

            public void WriteFields(System.IO.BinaryWriter writer)
            {
            }

            object IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => "RequestWelcome { " +  " }";
            /// <summary>
            /// Returning 0 for all instances agrees with Equals, which never distinguishes two
            /// non-null values.
            /// </summary>
            public override int GetHashCode() => 0;

            public bool Equals(RequestWelcome that)
            {
                if (that is null)
                {
                    return false;
                }
                // Any non-null RequestWelcome counts as equal to this one.
                return true;
            }

            public override bool Equals(object? that)
            {
                if (that is null)
                {
                    return false;
                }
                // The as cast fails for objects of any other type, so they compare unequal.
                var that_ = that as RequestWelcome;
                if (that_ is null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(RequestWelcome this_, RequestWelcome that)
            {
                if (this_ is null || that is null)
                {
                    // Both null yields true, and exactly one null yields false.
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(RequestWelcome this_, RequestWelcome that)
            {
                if (this_ is null || that is null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public RequestWelcome()
            {
            }

            public readonly partial struct BSATN : IReadWrite<RequestWelcome>
            {
                /// <summary>
                /// Does not touch the reader, so decoding consumes zero bytes and simply yields a
                /// fresh instance.
                /// </summary>
                public RequestWelcome Read(BinaryReader reader) => new RequestWelcome
                {
                };

                /// <summary>
                /// The value is encoded as zero bytes.
                /// </summary>
                public void Write(BinaryWriter writer, RequestWelcome value)
                {
                }

                /// <summary>
                /// The registered product has no elements, matching the empty Read and Write.
                /// </summary>
                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) => registrar.RegisterType<RequestWelcome>(_ => new AlgebraicType.Product(new AggregateElement[]
                {
                }));

                AlgebraicType IReadWrite<RequestWelcome>.GetAlgebraicType(ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }
        }
    }
}
