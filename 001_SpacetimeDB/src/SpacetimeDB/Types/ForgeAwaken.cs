/*
 * Holds the arguments for the forge_awaken reducer: an unsigned 64-bit InvId and a string Name,
 * each tagged with a snake_case DataMember name. Value equality compares both fields, and a null
 * Name equals only another null Name. The hash XORs the two field hashes. The nested BSATN struct
 * moves instances into and out of a binary stream through ReadFields and WriteFields, and
 * describes the layout to a type registrar as a two-element product.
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
        public sealed partial class ForgeAwaken : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<Reducer.ForgeAwaken>
        {
            [DataMember(Name = "inv_id")]
            public ulong InvId;
            [DataMember(Name = "name")]
            public string Name;

            public ForgeAwaken(ulong InvId, string Name)
            {
                this.InvId = InvId;
                this.Name = Name;
            }
            /// <summary>
            /// BSATN.Read uses this constructor before ReadFields fills the fields; Name starts as
            /// an empty string rather than null.
            /// </summary>
            public ForgeAwaken()
            {
                this.Name = "";
            }
            string IReducerArgs.ReducerName => "forge_awaken";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => default(Reducer.ForgeAwaken.BSATN);

            public override string ToString() =>
                $"ForgeAwaken {{ InvId = {SpacetimeDB.BSATN.StringUtil.GenericToString(InvId)}, Name = {SpacetimeDB.BSATN.StringUtil.GenericToString(Name)} }}";

            /// <summary>
            /// XOR of the field hashes; a null Name contributes 0, so it hashes the same as InvId
            /// alone.
            /// </summary>
            public override int GetHashCode()
            {
                int invIdHash = InvId.GetHashCode();
                int nameHash = Name == null ? 0 : Name.GetHashCode();
                return invIdHash ^ nameHash;
            }

            public bool Equals(Reducer.ForgeAwaken that)
            {
                if ((object)that == null)
                {
                    return false;
                }
                bool invIdEqual = InvId.Equals(that.InvId);
                // Null-aware compare: a null Name matches only a null that.Name; otherwise
                // string.Equals compares ordinally, so case counts.
                bool nameEqual = Name == null ? that.Name == null : Name.Equals(that.Name);
                return invIdEqual & nameEqual;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }
                // The as cast yields null for any object that is not a ForgeAwaken, which then
                // compares unequal.
                var other = that as Reducer.ForgeAwaken;
                if ((object)other == null)
                {
                    return false;
                }
                return Equals(other);
            }

            public static bool operator ==(Reducer.ForgeAwaken this_, Reducer.ForgeAwaken that)
            {
                if ((object)this_ == null || (object)that == null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            /// <summary>
            /// Mirror of ==, negated on both paths.
            /// </summary>
            public static bool operator !=(Reducer.ForgeAwaken this_, Reducer.ForgeAwaken that)
            {
                if ((object)this_ == null || (object)that == null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly struct BSATN : IReadWrite<Reducer.ForgeAwaken>
            {
                /// <summary>
                /// Static per-field codecs, so the default(BSATN) value that GetSerializer returns
                /// needs no initialisation.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U64 InvIdRW = new();
                internal static readonly SpacetimeDB.BSATN.String NameRW = new();

                public Reducer.ForgeAwaken Read(BinaryReader reader)
                {
                    var ret = new Reducer.ForgeAwaken();
                    ret.ReadFields(reader);
                    return ret;
                }

                public void Write(BinaryWriter writer, Reducer.ForgeAwaken value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Registers the type with a factory that lists InvId then Name. The names come
                /// from the C# members through nameof, not from the DataMember names.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) =>
                    registrar.RegisterType<Reducer.ForgeAwaken>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new SpacetimeDB.BSATN.AggregateElement(nameof(InvId), InvIdRW.GetAlgebraicType(registrar)),
                        new SpacetimeDB.BSATN.AggregateElement(nameof(Name), NameRW.GetAlgebraicType(registrar))
                    }));

                /// <summary>
                /// The explicit IReadWrite form returns the same registered reference, typed as its
                /// base AlgebraicType.
                /// </summary>
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<Reducer.ForgeAwaken>.GetAlgebraicType(ITypeRegistrar registrar) =>
                    GetAlgebraicType(registrar);
            }
        }
    }
}
