/*
 * Collects applied and error callbacks through fluent calls, then hands them with the query
 * strings to a new SubscriptionHandle. The base class does the rest of the work.
 */
#nullable enable

using System;

namespace SpacetimeDB.Types
{
    public sealed class SubscriptionBuilder
    {
        private readonly IDbConnection conn;

        /// <summary>
        /// A private multicast event, so registering the same callback twice runs it twice.
        /// </summary>
        private event Action<SubscriptionEventContext>? Applied;
        private event Action<ErrorContext, Exception>? Error;

        public SubscriptionBuilder(IDbConnection conn)
        {
            this.conn = conn;
        }

        public SubscriptionBuilder OnApplied(Action<SubscriptionEventContext> callback)
        {
            Applied += callback;
            return this;
        }

        public SubscriptionBuilder OnError(Action<ErrorContext, Exception> callback)
        {
            Error += callback;
            return this;
        }

        public TypedSubscriptionBuilder AddQuery<TRow>(
            Func<QueryBuilder, SpacetimeDB.IQuery<TRow>> build
        )
        {
            // The delegates are captured as they stand now, so callbacks registered later do not
            // reach this builder.
            var typed = new TypedSubscriptionBuilder(conn, Applied, Error);
            return typed.AddQuery(build);
        }

        /// <summary>
        /// Delegates are immutable, so calling OnApplied after this call does not change the
        /// handle.
        /// </summary>
        public SubscriptionHandle Subscribe(string[] querySqls) =>
            new SubscriptionHandle(conn, Applied, Error, querySqls);

        public SubscriptionHandle SubscribeToAllTables() =>
            new SubscriptionHandle(conn, Applied, Error, SpacetimeDB.Types.QueryBuilder.AllTablesSqlQueries());
    }


    public sealed class SubscriptionHandle
        : SubscriptionHandleBase<SubscriptionEventContext, ErrorContext>
    {
        public SubscriptionHandle(
            IDbConnection conn,
            Action<SubscriptionEventContext>? onApplied,
            Action<ErrorContext, Exception>? onError,
            string[] querySqls
        )
            : base(conn, onApplied, onError, querySqls) { }
    }
}
