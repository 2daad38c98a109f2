/*
 * Carries the single Name string for a rename_house reducer call, with value equality, a matching
 * hash, text output and a BSATN serializer. Equality and the hash depend only on Name, and null is
 * handled on both sides. The nested struct reads by building a default instance and calling
 * ReadFields, writes through WriteFields, and registers a one-element product whose element is
 * called name.
 */
#nullable enable

using System;
using System.IO;
using SpacetimeDB.ClientApi;
using System.Runtime.Serialization;

namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        [Type]
        [DataContract]
        public sealed partial class RenameHouse : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<RenameHouse>
        {
            /// <summary>
            /// The lowercase name is shared by the DataMember attribute and the schema element.
            /// </summary>
            [DataMember(Name = "name")]
            public string Name;

            /// <summary>
            /// Takes the value as given; null is accepted, and the null checks in Equals and
            /// GetHashCode handle it.
            /// </summary>
            public RenameHouse(string Name)
            {
                this.Name = Name;
            }

            /// <summary>
            /// An empty default means a default instance never carries a null Name.
            /// </summary>
            public RenameHouse()
            {
                this.Name = "";
            }

            /// <summary>
            /// Explicit, so it can only be read through IReducerArgs.
            /// </summary>
            string IReducerArgs.ReducerName => "rename_house";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => $"RenameHouse {{ Name = {SpacetimeDB.BSATN.StringUtil.GenericToString(Name)} }}";
            public override int GetHashCode()
            {
                // A null Name hashes to 0; otherwise the string's hash is used, so equal names
                // give equal hashes.
                return (Name == null ? 0 : Name.GetHashCode());
            }

            public bool Equals(RenameHouse that)
            {
                if (that == null)
                    return false;
                // A null Name equals only a null Name; other names compare ordinally, so "Home"
                // and "home" differ.
                var NameEquals = Name == null ? that.Name == null : Name.Equals(that.Name);
                return NameEquals;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                    return false;
                var that_ = that as RenameHouse;
                if (that_ == null)
                    return false;
                return this.Equals(that_);
            }

            public static bool operator ==(RenameHouse this_, RenameHouse that)
            {
                // Reference comparison through object avoids recursion; the result is true with a
                // null operand only if both are null.
                if ((object)this_ == null || (object)that == null)
                    return object.Equals(this_, that);
                return this_.Equals(that);
            }

            public static bool operator !=(RenameHouse this_, RenameHouse that)
            {
                if ((object)this_ == null || (object)that == null)
                    return !object.Equals(this_, that);
                return !this_.Equals(that);
            }

            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<RenameHouse>
            {
                internal static readonly SpacetimeDB.BSATN.String NameRW = new();

                public RenameHouse Read(System.IO.BinaryReader reader)
                {
                    // Reading starts from an instance with an empty Name, which ReadFields then
                    // fills.
                    var result = new RenameHouse();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(System.IO.BinaryWriter writer, RenameHouse value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// Defines the schema as one element, name, typed by the string serializer NameRW.
                /// </summary>
                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => registrar.RegisterType<RenameHouse>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                {
                    new SpacetimeDB.BSATN.AggregateElement("name", NameRW.GetAlgebraicType(registrar))
                }));
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<RenameHouse>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }
        }
    }
}
