/*
 * Argument record for the "cast_fusion" reducer: two bytes, A and B, and a 64-bit TargetEnemy. Its
 * nested BSATN struct holds static U8, U8 and U64 serializers. It reads by building a default
 * instance and calling ReadFields, and writes through WriteFields. Equality compares all three
 * fields, and the hash XORs their hashes.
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
		public sealed partial class CastFusion : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, System.IEquatable<CastFusion>
		{
		    /// <summary>
		    /// A and B are single bytes, so each holds a value from 0 to 255.
		    /// </summary>
		    [DataMember(Name = "a")]
		    public byte A;
		    [DataMember(Name = "b")]
		    public byte B;
		    [DataMember(Name = "target_enemy")]
		    public ulong TargetEnemy;

    		public CastFusion(
    		    byte A,
    		    byte B,
    		    ulong TargetEnemy
    		)
    		{
    		    this.A = A;
    		    this.B = B;
    		    this.TargetEnemy = TargetEnemy;
    		}

		    /// <summary>
		    /// Leaves all three fields at 0 until ReadFields fills them through BSATN.Read.
		    /// </summary>
		    public CastFusion()
		    {
		    }

		    string IReducerArgs.ReducerName => "cast_fusion";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();

            public readonly partial struct BSATN : SpacetimeDB.BSATN.IReadWrite<CastFusion>
            {
                /// <summary>
                /// Static, so one serializer per field is shared across all calls.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.U8 ARW = new();
                internal static readonly SpacetimeDB.BSATN.U8 BRW = new();
                internal static readonly SpacetimeDB.BSATN.U64 TargetEnemyRW = new();

                public CastFusion Read(System.IO.BinaryReader reader)
                {
                    // Default construction followed by ReadFields keeps the field decoding in one
                    // method.
                    var result = new CastFusion();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(System.IO.BinaryWriter writer, CastFusion value)
                {
                    value.WriteFields(writer);
                }
            }

		    public override string ToString() => $"CastFusion {{ A = {SpacetimeDB.BSATN.StringUtil.GenericToString(A)}, B = {SpacetimeDB.BSATN.StringUtil.GenericToString(B)}, TargetEnemy = {SpacetimeDB.BSATN.StringUtil.GenericToString(TargetEnemy)} }}";

            public override int GetHashCode()
            {
                int hashCode = 0;
                hashCode ^= A.GetHashCode();
                // XOR makes A and B interchangeable in the hash: A = 1, B = 2 gives 1 ^ 2 = 3, the
                // same as A = 2, B = 1, and equal A and B cancel to 0. Equals still tells these
                // cases apart.
                hashCode ^= B.GetHashCode();
                hashCode ^= TargetEnemy.GetHashCode();
                return hashCode;
            }

            public bool Equals(CastFusion that)
            {
                if (((object)that) == null)
                {
                    return false;
                }
                
                var A_equals = A.Equals(that.A);
                var B_equals = B.Equals(that.B);
                var TargetEnemy_equals = TargetEnemy.Equals(that.TargetEnemy);
                // All three fields must match, and each is compared to its own counterpart, so A =
                // 1, B = 2 is not equal to A = 2, B = 1.
                return A_equals && B_equals && TargetEnemy_equals;
            }

            public override bool Equals(object that)
            {
                if (that == null)
                {
                    return false;
                }

                var that_ = that as CastFusion;
                if (((object)that_) == null)
                {
                    return false;
                }

                return Equals(that_);
            }

            public static bool operator ==(CastFusion this_, CastFusion that)
            {
                // Object casts keep the null test from re-entering this operator. With one null
                // side, the result is true only if both sides are null.
                if (((object)this_) == null || ((object)that) == null)
                {
                    return object.Equals(this_, that);
                }

                return this_.Equals(that);
            }

            public static bool operator !=(CastFusion this_, CastFusion that)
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
