namespace SpacetimeDB.Types
{
    public abstract partial class Reducer
    {
        public sealed partial class WelcomeReply
        {
            public readonly partial struct BSATN
            {
            }
        } // WelcomeReply
    } // Reducer

    public sealed class RemoteProcedures : RemoteBase
    {
        internal RemoteProcedures(DbConnection conn) : base(conn) { }
    }
} // SpacetimeDB.Types
