// Stand-in for the Easy4net ORM, which NuGet does not serve: only the members this project calls.
using Easy4net.Context;
using System;
using System.Collections.Generic;

namespace Easy4net.DBUtility
{
    public enum DatabaseType
    {
        MySql,
        SQLite
    }

    public class ConnectionConfig
    {
        public string ConnectionString { get; set; }

        public DatabaseType DatabaseType { get; set; }
    }

    public static class SessionFactory
    {
        /// <summary>
        /// The thread's cached session for this connection, else a new one.
        /// </summary>
        public static Session GetSession(ConnectionConfig config)
        {
            var sessions = SessionThreadLocal.Sessions ?? (SessionThreadLocal.Sessions = new Dictionary<string, Session>());
            string key = config.DatabaseType + "|" + config.ConnectionString;
            if (!sessions.TryGetValue(key, out Session session))
                sessions[key] = session = new Session(config);
            return session;
        }
    }

    public static class SessionThreadLocal
    {
        [ThreadStatic]
        internal static Dictionary<string, Session> Sessions;

        /// <summary>
        /// Drops (and closes) the sessions cached for the calling thread.
        /// </summary>
        public static void Clear()
        {
            if (Sessions == null) return;
            foreach (var session in Sessions.Values) session.Close();
            Sessions = null;
        }
    }
}
