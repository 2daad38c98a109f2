/*
 * Wraps the single byte What as the argument for the forge_unlock reducer. Equality and hashing
 * depend on What alone, so two instances with the same byte are interchangeable as keys. The
 * nested BSATN struct reads by constructing an empty instance and filling it through ReadFields,
 * and writes through WriteFields. It describes the type as a one-element product of an 8-bit
 * unsigned value.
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
        public sealed partial class ForgeUnlock : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<Reducer.ForgeUnlock>
        {
            /// <summary>
            /// The wire name is what, but the C# name What is the one that appears in the
            /// registered type.
            /// </summary>
            [DataMember(Name = "what")]
            public byte What;

            public ForgeUnlock(byte What)
            {
                this.What = What;
            }
            /// <summary>
            /// Leaves What at 0 until BSATN.Read calls ReadFields.
            /// </summary>
            public ForgeUnlock()
            {
            }
            string IReducerArgs.ReducerName => "forge_unlock";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => default(Reducer.ForgeUnlock.BSATN);

            public override string ToString() =>
                $"ForgeUnlock {{ What = {SpacetimeDB.BSATN.StringUtil.GenericToString(What)} }}";

            /// <summary>
            /// byte.GetHashCode returns the value itself, so What = 7 hashes to 7.
            /// </summary>
            public override int GetHashCode() => What.GetHashCode();

            public bool Equals(Reducer.ForgeUnlock that)
            {
                if ((object)that == null)
                {
                    return false;
                }
                return What.Equals(that.What);
            }

            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                // Any argument that is not a ForgeUnlock, including other Reducer subclasses,
                // becomes null here and yields false.
                var other = that as Reducer.ForgeUnlock;
                if ((object)other == null)
                {
                    return false;
                }
                return Equals(other);
            }

            /// <summary>
            /// The null checks cast to object, so they compare references and do not re-enter this
            /// operator; null on both sides is true.
            /// </summary>
            public static bool operator ==(Reducer.ForgeUnlock this_, Reducer.ForgeUnlock that)
            {
                if ((object)this_ == null || (object)that == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(Reducer.ForgeUnlock this_, Reducer.ForgeUnlock that)
            {
                if ((object)this_ == null || (object)that == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly struct BSATN : IReadWrite<Reducer.ForgeUnlock>
            {
                /// <summary>
                /// Static, so every default BSATN value shares this codec.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U8 WhatRW = new();

                public Reducer.ForgeUnlock Read(BinaryReader reader)
                {
                    var ret = new Reducer.ForgeUnlock();
                    ret.ReadFields(reader);
                    return ret;
                }

                public void Write(BinaryWriter writer, Reducer.ForgeUnlock value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Product with one element named What, typed by the U8 codec.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) =>
                    registrar.RegisterType<Reducer.ForgeUnlock>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new SpacetimeDB.BSATN.AggregateElement(nameof(What), WhatRW.GetAlgebraicType(registrar))
                    }));

                /// <summary>
                /// Explicit interface version that returns the same reference as the public
                /// overload.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<Reducer.ForgeUnlock>.GetAlgebraicType(ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
        }
    }
}
