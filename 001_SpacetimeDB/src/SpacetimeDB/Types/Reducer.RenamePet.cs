/*
 * Holds the single Name argument of a rename_pet reducer call.
 */
#nullable enable

using System;
using SpacetimeDB.ClientApi;
using System.Runtime.Serialization;

namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        [Type]
        [DataContract]
        public sealed partial class RenamePet : Reducer, IReducerArgs, SpacetimeDB.BSATN.IStructuralReadWrite, IEquatable<RenamePet>
        {
            [DataMember(Name = "name")]
            public string Name;

            public RenamePet(string Name)
            {
                this.Name = Name;
            }

            /// <summary>
            /// Defaults Name to an empty string rather than null.
            /// </summary>
            public RenamePet()
            {
                this.Name = "";
            }

            /// <summary>
            /// Explicit, so it can be read only through an IReducerArgs reference.
            /// </summary>
            string IReducerArgs.ReducerName => "rename_pet";
        }
    }
}
