/*
 * Checks MySQL or SQLite connection settings by opening a session on them and rolling back an
 * empty transaction. Each check returns an empty string on success or the exception message on
 * failure, and leaves the tested settings in tempConfig for the caller to read.
 */
namespace DataDocking.Utils
{
    using Easy4net.Context;
    using Easy4net.DBUtility;
    using System;

    public class SetConnectionConfig
    {
        public ConnectionConfig tempConfig = null;

        public bool IsOk { get; set; }

        public string CheckMysqlLink(string host, string name, string user, string pass, string port)
        {
            try
            {
                this.tempConfig = new ConnectionConfig();
                SessionThreadLocal.Clear();
                // Arguments are inserted verbatim, e.g. host "localhost" and port "3306" give
                // "Data Source=localhost;...Port=3306;", with a pool of 5 to 30 connections.
                this.tempConfig.ConnectionString = string.Format("Data Source={0};Initial Catalog={1};Persist Security Info=True;User ID={2};Password={3};Port={4};Min Pool Size = 5; Max Pool Size = 30;Charset=utf8;", host, name, user, pass, port);
                this.tempConfig.DatabaseType = DatabaseType.MySql;
                Session session = SessionFactory.GetSession(this.tempConfig);
                // Starting a transaction makes the session reach the database, and rolling it back
                // at once leaves no changes behind.
                session.BeginTransaction();
                session.Rollback();
                return string.Empty;
            }
            catch (Exception exception)
            {
                // Only the MySQL check clears tempConfig on failure.
                this.tempConfig = null;
                return exception.Message;
            }
        }

        public string CheckSqliteLink(string url, string pass = "")
        {
            try
            {
                SessionThreadLocal.Clear();
                // With the default empty pass, the string ends in "password=;Journal Mode=WAL;".
                string connectionString = string.Format("Data Source={0};Version=3;password={1};Journal Mode=WAL;", url, pass);
                this.tempConfig = new ConnectionConfig { ConnectionString = connectionString, DatabaseType = DatabaseType.SQLite };
                Session session = SessionFactory.GetSession(this.tempConfig);
                session.BeginTransaction();
                session.Rollback();
                return string.Empty;
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
        }
    }
}
