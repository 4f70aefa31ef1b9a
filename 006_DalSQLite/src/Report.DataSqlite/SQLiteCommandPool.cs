/*
 * Keeps reusable SQLiteCommand objects in per-database queues keyed by the connection's
 * DataSource, held in a static concurrent dictionary that all callers share. GetCommand takes a
 * queued command if one is available and rebinds it to the given connection, or else creates a new
 * one; ReleaseCommand clears a command and queues it again. A command is reused only after it
 * comes back through ReleaseCommand. Both methods log any exception, and GetCommand then returns
 * null, as it also does for a null connection. A connection that is not a SQLiteConnection fails
 * the cast and takes that path.
 */
using System;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Data.SQLite;

namespace Report.DataSqlite
{
    /// <summary>
    /// 对Command的缓存
    /// </summary>
    public class SQLiteCommandPool
    {
        private static ConcurrentDictionary<string, ConcurrentQueue<SQLiteCommand>> manageDic = new ConcurrentDictionary<string, ConcurrentQueue<SQLiteCommand>>();

        public static SQLiteCommand GetCommand(DbConnection con)
        {
            try
            {
                if (con == null)
                    return null;

                ConcurrentQueue<SQLiteCommand> Comms = null;

                // The first time a DataSource is seen, its queue is created and a fresh command is
                // returned, leaving the queue empty until a command is released.
                if (manageDic.TryGetValue(con.DataSource, out Comms))
                {
                    if (Comms != null)
                    {
                        SQLiteCommand Comm;
                        if (Comms.TryDequeue(out Comm) && Comm != null)
                        {
                            // A pooled command may have last served another connection with the
                            // same DataSource, so it is rebound to con before use.
                            Comm.Connection = (SQLiteConnection)con;
                            return Comm;
                        }
                        else
                        {
                            Comm = ((SQLiteConnection)con).CreateCommand();
                            Comm.Connection = (SQLiteConnection)con;
                            return Comm;
                        }
                    }
                    else
                    {
                        Comms = new ConcurrentQueue<SQLiteCommand>();
                        SQLiteCommand Comm = null;
                        Comm = ((SQLiteConnection)con).CreateCommand();
                        Comm.Connection = (SQLiteConnection)con;
                        Comms.Enqueue(Comm);
                        return Comm;
                    }
                }
                else
                {
                    Comms = new ConcurrentQueue<SQLiteCommand>();
                    manageDic[con.DataSource] = Comms;
                    SQLiteCommand Comm = null;
                    Comm = ((SQLiteConnection)con).CreateCommand();
                    Comm.Connection = (SQLiteConnection)con;
                    return Comm;
                }
            }
            catch (Exception ex)
            {
                Log.DataSqliteLog.DataSqlite.Print.Error(ex);
                return null;
            }
        }

        public static void ReleaseCommand(DbConnection con, SQLiteCommand Comm)
        {
            try
            {
                if (con == null || Comm == null)
                    return;

                ConcurrentQueue<SQLiteCommand> Comms = null;
                if (manageDic.TryGetValue(con.DataSource, out Comms))
                {
                    if (Comms != null)
                    {
                        // Text and parameters are cleared before queueing, so the next borrower
                        // starts from an empty command.
                        Comm.CommandText = "";
                        Comm.Parameters.Clear();
                        Comms.Enqueue(Comm);
                    }
                    else
                    {
                        Comms = new ConcurrentQueue<SQLiteCommand>();
                        Comms.Enqueue(Comm);
                        return;
                    }
                }
                else
                {
                    // Releasing for a DataSource not yet seen registers its queue here, so the
                    // command can be reused later.
                    Comms = new ConcurrentQueue<SQLiteCommand>();
                    manageDic[con.DataSource] = Comms;
                    Comms.Enqueue(Comm);
                }
            }
            catch (Exception ex)
            {
                Log.DataSqliteLog.DataSqlite.Print.Error(ex);
            }
        }
    }
}
