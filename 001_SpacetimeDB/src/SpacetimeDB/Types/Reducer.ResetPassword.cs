/*
 * Carries the five arguments of the reset_password reducer: four strings and a signed 64-bit
 * Expiry, with value equality, hashing and a BSATN codec. Equals requires all five fields to
 * match, and GetHashCode XORs their hashes. The nested BSATN struct builds an empty instance,
 * fills it with ReadFields, and writes through WriteFields. It registers a product type whose
 * elements follow declaration order: Email, Auth, WrapKeyHex, Ticket, Expiry.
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
        public sealed partial class ResetPassword : Reducer, IReducerArgs, IStructuralReadWrite, IEquatable<ResetPassword>
        {
            /// <summary>
            /// The DataMember names are snake_case, but the product element names registered below
            /// come from the C# members.
            /// </summary>
            [DataMember(Name = "email")]
            public string Email;

            [DataMember(Name = "auth")]
            public string Auth;

            [DataMember(Name = "wrap_key_hex")]
            public string WrapKeyHex;

            [DataMember(Name = "ticket")]
            public string Ticket;

            /// <summary>
            /// Signed 64-bit, paired with the I64 codec registered for it.
            /// </summary>
            [DataMember(Name = "expiry")]
            public long Expiry;

            /// <summary>
            /// Stores each argument as given with no checks; null strings are allowed and handled
            /// by Equals and GetHashCode.
            /// </summary>
            public ResetPassword(string Email, string Auth, string WrapKeyHex, string Ticket, long Expiry)
            {
                this.Email = Email;
                this.Auth = Auth;
                this.WrapKeyHex = WrapKeyHex;
                this.Ticket = Ticket;
                this.Expiry = Expiry;
            }

            /// <summary>
            /// All four strings start empty, so an instance created by the BSATN reader has no null
            /// string fields before ReadFields assigns them. Expiry starts at 0.
            /// </summary>
            public ResetPassword()
            {
                Email = "";
                Auth = "";
                WrapKeyHex = "";
                Ticket = "";
            }

            string IReducerArgs.ReducerName => "reset_password";

            object IStructuralReadWrite.GetSerializer() => new BSATN();

            public override string ToString() => "ResetPassword { " + "Email = " + SpacetimeDB.BSATN.StringUtil.GenericToString(Email) + ", " + "Auth = " + SpacetimeDB.BSATN.StringUtil.GenericToString(Auth) + ", " + "WrapKeyHex = " + SpacetimeDB.BSATN.StringUtil.GenericToString(WrapKeyHex) + ", " + "Ticket = " + SpacetimeDB.BSATN.StringUtil.GenericToString(Ticket) + ", " + "Expiry = " + SpacetimeDB.BSATN.StringUtil.GenericToString(Expiry) + " }";
            public override int GetHashCode()
            {
                // Each null string contributes 0 before the XOR. With all strings null and Expiry
                // 5 the hash is 5, since a long within 32 bits hashes to its own value.
                var hashResult = (Email != null ? Email.GetHashCode() : 0);
                hashResult ^= (Auth != null ? Auth.GetHashCode() : 0);
                hashResult ^= (WrapKeyHex != null ? WrapKeyHex.GetHashCode() : 0);
                hashResult ^= (Ticket != null ? Ticket.GetHashCode() : 0);
                hashResult ^= Expiry.GetHashCode();
                return hashResult;
            }

            public bool Equals(ResetPassword that)
            {
                if (that is null)
                {
                    return false;
                }
                // Each string field uses the same null-aware ordinal comparison. A null matches
                // only a null.
                var Email_equals = Email != null ? Email.Equals(that.Email) : that.Email == null;
                var Auth_equals = Auth != null ? Auth.Equals(that.Auth) : that.Auth == null;
                var WrapKeyHex_equals = WrapKeyHex != null ? WrapKeyHex.Equals(that.WrapKeyHex) : that.WrapKeyHex == null;
                var Ticket_equals = Ticket != null ? Ticket.Equals(that.Ticket) : that.Ticket == null;
                var Expiry_equals = Expiry.Equals(that.Expiry);
                // All five comparisons must hold. Differing only in Expiry, for example 5 against
                // 6, makes the values unequal.
                return Email_equals && Auth_equals && WrapKeyHex_equals && Ticket_equals && Expiry_equals;
            }

            public override bool Equals(object? that)
            {
                if (that is null)
                {
                    return false;
                }
                // Objects of any other type, including other reducer argument classes, fail the
                // cast and compare unequal.
                var that_ = that as ResetPassword;
                if (that_ is null)
                {
                    return false;
                }
                return Equals(that_);
            }

            public static bool operator ==(ResetPassword this_, ResetPassword that)
            {
                if (this_ is null || that is null)
                {
                    // At least one operand is null here, so object.Equals returns true only when
                    // both are.
                    return object.Equals(this_, that);
                }
                return this_.Equals(that);
            }

            public static bool operator !=(ResetPassword this_, ResetPassword that)
            {
                if (this_ is null || that is null)
                {
                    return !object.Equals(this_, that);
                }
                return !this_.Equals(that);
            }

            public readonly partial struct BSATN : IReadWrite<ResetPassword>
            {
                /// <summary>
                /// Static codecs shared by every BSATN value, one per field. Their order matches
                /// the order of elements registered in GetAlgebraicType.
                /// </summary>
                internal static readonly SpacetimeDB.BSATN.String EmailRW = new();
                internal static readonly SpacetimeDB.BSATN.String AuthRW = new();
                internal static readonly SpacetimeDB.BSATN.String WrapKeyHexRW = new();
                internal static readonly SpacetimeDB.BSATN.String TicketRW = new();
                internal static readonly SpacetimeDB.BSATN.I64 ExpiryRW = new();

                /// <summary>
                /// Construction first gives empty strings and Expiry 0. ReadFields then overwrites
                /// the fields from the reader.
                /// </summary>
                public ResetPassword Read(BinaryReader reader)
                {
                    var value = new ResetPassword();
                    value.ReadFields(reader);
                    return value;
                }

                public void Write(BinaryWriter writer, ResetPassword value)
                {
                    value.WriteFields(writer);
                }

                /// <summary>
                /// The factory builds a five-element product, so changing element order or names
                /// changes the registered type definition.
                /// </summary>
                public AlgebraicType.Ref GetAlgebraicType(ITypeRegistrar registrar) => registrar.RegisterType<ResetPassword>(_ => new AlgebraicType.Product(new AggregateElement[]
                {
                    new(nameof(Email), EmailRW.GetAlgebraicType(registrar)),
                    new(nameof(Auth), AuthRW.GetAlgebraicType(registrar)),
                    new(nameof(WrapKeyHex), WrapKeyHexRW.GetAlgebraicType(registrar)),
                    new(nameof(Ticket), TicketRW.GetAlgebraicType(registrar)),
                    new(nameof(Expiry), ExpiryRW.GetAlgebraicType(registrar))
                }));

                /// <summary>
                /// Forwards to the public method so the interface path registers the type the same
                /// way.
                /// </summary>
                AlgebraicType IReadWrite<ResetPassword>.GetAlgebraicType(ITypeRegistrar registrar) => GetAlgebraicType(registrar);
            }
        }
    }
}
