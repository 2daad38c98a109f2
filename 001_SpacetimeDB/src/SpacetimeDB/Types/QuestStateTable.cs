/*
 * Builds typed column handles for QuestState rows, which pair a player Identity with a string Key.
 * An IxCol covers the ulong id column.
 */
using System;
using System.Runtime.CompilerServices;
using SpacetimeDB.ClientApi;
using SpacetimeDB;

namespace SpacetimeDB.Types
{
    public sealed class QuestStateCols
    {
        public Col<QuestState, ulong> Id { get; }
        public Col<QuestState, Identity> Player { get; }
        public Col<QuestState, string> Key { get; }
        public Col<QuestState, uint> Progress { get; }
        /// <summary>
        /// Active is a bool, but Completed is a uint rather than a bool.
        /// </summary>
        public Col<QuestState, bool> Active { get; }
        public Col<QuestState, uint> Completed { get; }
        /// <summary>
        /// ReadyAtTick is a ulong, mapped to the literal ready_at_tick.
        /// </summary>
        public Col<QuestState, ulong> ReadyAtTick { get; }

        public QuestStateCols(string tableName)
        {
            Id = new Col<QuestState, ulong>(tableName, "id");
            Player = new Col<QuestState, Identity>(tableName, "player");
            Key = new Col<QuestState, string>(tableName, "key");
            Progress = new Col<QuestState, uint>(tableName, "progress");
            Active = new Col<QuestState, bool>(tableName, "active");
            Completed = new Col<QuestState, uint>(tableName, "completed");
            ReadyAtTick = new Col<QuestState, ulong>(tableName, "ready_at_tick");
        }
    }

    public sealed class QuestStateIxCols
    {
        public IxCol<QuestState, ulong> Id { get; }

        public QuestStateIxCols(string tableName)
        {
            Id = new IxCol<QuestState, ulong>(tableName, "id");
        }
    }
}
