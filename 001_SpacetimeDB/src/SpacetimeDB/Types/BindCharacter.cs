/*
 * Argument record for the "bind_character" reducer, carrying one string Blob. The nested BSATN
 * struct reads through a default instance and ReadFields, writes through WriteFields, and
 * registers a one-element product typed by the String serializer. Equality and hashing treat a
 * null Blob as a value of its own, so neither throws when Blob is null.
 */
using JetBrains.Annotations;
using SpacetimeDB;
using SpacetimeDB.BSATN;
using SpacetimeDB.ClientApi;
using System;
using System.Runtime.Serialization;

namespace SpacetimeDB.Types
{
	public abstract partial class Reducer
	{
	    [SpacetimeDB.Type]
	    [DataContract]
		public sealed partial class BindCharacter : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<BindCharacter>
		{
		    [DataMember(Name = "blob")]
		    public string Blob;

    		/// <summary>
    		/// Accepts null for Blob; the null-aware Equals and GetHashCode below handle that case.
    		/// </summary>
    		public BindCharacter(
    		    string Blob
    		)
    		{
    		    this.Blob = Blob;
    		}

		    public BindCharacter()
		    {
		        // The parameterless constructor starts Blob as an empty string rather than null
		        // before ReadFields runs.
		        Blob = "";
		    }

		    string IReducerArgs.ReducerName => "bind_character";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<BindCharacter>
            {
                /// <summary>
                /// Static String serializer for Blob, used to supply the registered element type.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.String BlobRW = new();

                public BindCharacter Read(System.IO.BinaryReader reader)
                {
                    var result = new BindCharacter();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(System.IO.BinaryWriter writer, BindCharacter value)
                {
                    value.WriteFields(writer);
                }

                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) =>
                    registrar.RegisterType<BindCharacter>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new(nameof(Blob), BlobRW.GetAlgebraicType(registrar)),
                    }));

                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<BindCharacter>.GetAlgebraicType(SpacetimeDB.BSATN.ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }

		    /// <summary>
		    /// GenericToString formats Blob, and the doubled braces print as literal braces.
		    /// </summary>
		    public override string ToString() => $"BindCharacter {{ Blob = {SpacetimeDB.BSATN.StringUtil.GenericToString(Blob)} }}";

            public override int GetHashCode()
            {
                int hashCode = 0;
                // A null Blob contributes 0 instead of calling GetHashCode on null.
                hashCode ^= Blob == null ? 0 : Blob.GetHashCode();
                return hashCode;
            }

            public bool Equals(BindCharacter that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                
                // Null-aware comparison: two nulls are equal, null and "" are not, and two
                // non-null strings compare by their characters through string.Equals.
                var Blob_equals = Blob != null ? Blob.Equals(that.Blob) : that.Blob == null;
                return Blob_equals;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }

                var that_ = that as BindCharacter;
                if (((object)that_) == null)
                {
                    return false;
                }

                return Equals(that_);
            }

            public static bool operator ==(BindCharacter this_, BindCharacter that)
            {
                // Object casts keep the null test from calling this operator again. With one null
                // side, the result is true only if both sides are null.
                if (((object)this_) == null || ((object)that) == null)
                {
                    return object.Equals(this_, that);
                }

                return this_.Equals(that);
            }

            public static bool operator !=(BindCharacter this_, BindCharacter that)
            {
                if (((object)this_) == null || ((object)that) == null)
                {
                    return !object.Equals(this_, that);
                }

                return !this_.Equals(that);
            }
		}
	}
}
