/*
 * Carries the two string arguments of the login_account reducer call, Email and Auth, with
 * null-aware value equality, a ToString that prints both values, and a BSATN reader/writer.
 * Hashing, Equals and the operators agree with one another: two null fields count as equal, and a
 * null field hashes to 0. The nested BSATN struct handles both fields as BSATN strings. It reads
 * by filling a fresh instance through ReadFields and registers a product with Email first and Auth
 * second.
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
        public sealed partial class LoginAccount : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<LoginAccount>
        {
            /// <summary>
            /// The data-contract names are the lower-case email and auth, while the BSATN schema
            /// uses the C# names Email and Auth.
            /// </summary>
            [DataMember(Name = "email")]
            public string Email;
            [DataMember(Name = "auth")]
            public string Auth;

            /// <summary>
            /// The constructor stores the references as given, so null arguments stay null, and the
            /// hash and equality members allow for that.
            /// </summary>
            public LoginAccount(string Email, string Auth)
            {
                this.Email = Email;
                this.Auth = Auth;
            }

            /// <summary>
            /// Both fields start as empty strings rather than null, before BSATN.Read hands the
            /// instance to ReadFields.
            /// </summary>
            public LoginAccount()
            {
                Email = "";
                Auth = "";
            }

            string IReducerArgs.ReducerName => "login_account";

            object SpacetimeDB.BSATN.IStructuralReadWrite.GetSerializer() => new BSATN();
            public override string ToString() =>
                $"{nameof(LoginAccount)} {{ {nameof(Email)} = {SpacetimeDB.BSATN.StringUtil.GenericToString(Email)}, {nameof(Auth)} = {SpacetimeDB.BSATN.StringUtil.GenericToString(Auth)} }}";
            public override int GetHashCode()
            {
                // A null field contributes 0, so an instance with both fields null hashes to 0 ^ 0
                // = 0 instead of throwing.
                var hashCode = Email == null ? 0 : Email.GetHashCode();
                hashCode = hashCode ^ (Auth == null ? 0 : Auth.GetHashCode());
                return hashCode;
            }

            public bool Equals(LoginAccount that)
            {
                if (that is null)
                {
                    return false;
                }
                // Each field is compared with nulls in mind: null matches only null, and otherwise
                // string.Equals does an ordinal, case-sensitive match. An Email that differs only
                // in letter case therefore makes the two calls unequal.
                return (Email == null ? that.Email == null : Email.Equals(that.Email)) && (Auth == null ? that.Auth == null : Auth.Equals(that.Auth));
            }

            public override bool Equals(object that)
            {
                if (that is null)
                {
                    return false;
                }
                // The as cast yields null for any other type, which ends the comparison as
                // unequal.
                var that_ = that as LoginAccount;
                if (that_ is null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(LoginAccount this_, LoginAccount that)
            {
                // With a null operand, object.Equals returns true only when both sides are null.
                if (this_ is null || that is null)
                {
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(LoginAccount this_, LoginAccount that)
            {
                if (this_ is null || that is null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly struct BSATN : SpacetimeDB.BSATN.IReadWrite<LoginAccount>
            {
                /// <summary>
                /// These shared string readers/writers cover the two fields in the same order the
                /// product type lists them.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.String EmailRW = new();
                internal static readonly SpacetimeDB.BSATN.String AuthRW = new();

                public LoginAccount Read(BinaryReader reader)
                {
                    var result = new LoginAccount();
                    result.ReadFields(reader);
                    return result;
                }

                public void Write(BinaryWriter writer, LoginAccount value)
                {
                    value.WriteFields(writer);
                }

                public SpacetimeDB.BSATN.AlgebraicType.Ref GetAlgebraicType(
                    SpacetimeDB.BSATN.ITypeRegistrar registrar
                ) =>
                    registrar.RegisterType<LoginAccount>(_ => new SpacetimeDB.BSATN.AlgebraicType.Product(new SpacetimeDB.BSATN.AggregateElement[]
                    {
                        new SpacetimeDB.BSATN.AggregateElement(
                            nameof(Email),
                            EmailRW.GetAlgebraicType(registrar)
                        ),
                        new SpacetimeDB.BSATN.AggregateElement(
                            nameof(Auth),
                            AuthRW.GetAlgebraicType(registrar)
                        )
                    }));
                SpacetimeDB.BSATN.AlgebraicType SpacetimeDB.BSATN.IReadWrite<LoginAccount>.GetAlgebraicType(
                    SpacetimeDB.BSATN.ITypeRegistrar registrar
                ) => GetAlgebraicType(registrar);
            }
        }
    }
}
