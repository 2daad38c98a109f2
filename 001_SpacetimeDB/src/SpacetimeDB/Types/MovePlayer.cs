/*
 * Holds the five float arguments of the move_player reducer call, X, Y, Z, Yaw and Speed, with
 * constructors, a ToString that lists them in that order, and a hash built from all five.
 */
using System;
using System.Runtime.Serialization;
using SpacetimeDB;
using SpacetimeDB.ClientApi;

namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        [SpacetimeDB.Type]
        [DataContract]
        public sealed partial class MovePlayer : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<MovePlayer>
        {
            /// <summary>
            /// The data-contract names are lower-case forms of the C# field names, such as x and
            /// yaw.
            /// </summary>
            [DataMember(Name = "x")]
            public float X;
            [DataMember(Name = "y")]
            public float Y;
            [DataMember(Name = "z")]
            public float Z;
            [DataMember(Name = "yaw")]
            public float Yaw;
            [DataMember(Name = "speed")]
            public float Speed;

            /// <summary>
            /// The constructor takes its arguments in field order, and the parameterless
            /// constructor leaves all five at 0.
            /// </summary>
            public MovePlayer(float X, float Y, float Z, float Yaw, float Speed)
            {
                this.X = X;
                this.Y = Y;
                this.Z = Z;
                this.Yaw = Yaw;
                this.Speed = Speed;
            }

            public MovePlayer()
            {
            }

            string IReducerArgs.ReducerName => "move_player";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            public override string ToString() =>
                $"{nameof(MovePlayer)} {{ {nameof(X)} = {SpacetimeDB.BSATN.StringUtil.GenericToString(X)}, {nameof(Y)} = {SpacetimeDB.BSATN.StringUtil.GenericToString(Y)}, {nameof(Z)} = {SpacetimeDB.BSATN.StringUtil.GenericToString(Z)}, {nameof(Yaw)} = {SpacetimeDB.BSATN.StringUtil.GenericToString(Yaw)}, {nameof(Speed)} = {SpacetimeDB.BSATN.StringUtil.GenericToString(Speed)} }}";
            public override int GetHashCode()
            {
                // The hash XORs the five float hashes, so equal values in two fields cancel out.
                // For example, X = 1 and Y = 1 with the rest at 0 hash the same as all five at 0.
                var hashCode = X.GetHashCode();
                hashCode = hashCode ^ Y.GetHashCode();
                hashCode = hashCode ^ Z.GetHashCode();
                hashCode = hashCode ^ Yaw.GetHashCode();
                hashCode = hashCode ^ Speed.GetHashCode();
                return hashCode;
            }
        }
    }
}
