// Stand-in for the Easy4net ORM, which NuGet does not serve: only the members this project calls.
// MySQL/MariaDB is handed on to MySqlConnector, SQLite to Mono's Mono.Data.Sqlite.
using Easy4net.DBUtility;
using Mono.Data.Sqlite;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Easy4net
{
    /// <summary>
    /// Converts values between entity properties and database columns. Enums are stored as their
    /// number, booleans as 1/0, and in SQLite a DateTime as "yyyy-MM-dd HH:mm:ss" text.
    /// </summary>
    public static class DbConvert
    {
        public static object ToDb(object value, bool sqlite)
        {
            if (value == null) return DBNull.Value;
            if (value is Enum) return Convert.ToInt64(value);
            if (value is bool b) return b ? 1 : 0;
            if (value is DateTime d && sqlite) return d.ToString("yyyy-MM-dd HH:mm:ss");
            return value;
        }

        public static object FromDb(object value, Type type)
        {
            if (value == null || value is DBNull) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsEnum) return Enum.ToObject(type, Convert.ToInt64(value));
            if (type == typeof(DateTime) && !(value is DateTime)) return DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}

namespace Easy4net.Context
{
    /// <summary>
    /// One open connection to a MySQL or SQLite database. Every "param" is an anonymous object
    /// whose properties are bound as @name parameters.
    /// </summary>
    public class Session
    {
        private readonly DbConnection connection;
        private readonly bool sqlite;
        private DbTransaction transaction;

        public Session(ConnectionConfig config)
        {
            sqlite = config.DatabaseType == DatabaseType.SQLite;
            if (sqlite)
            {
                // Mono.Data.Sqlite refuses an empty pair such as "password=;", so those are dropped.
                var pairs = config.ConnectionString.Split(';').Where(p => p.Contains("=") && p.Split('=')[1].Trim().Length > 0);
                connection = new SqliteConnection(string.Join(";", pairs));
            }
            else connection = new MySqlConnection(config.ConnectionString);
        }

        internal void Close() => connection.Close();

        public void BeginTransaction() => transaction = Open().BeginTransaction();

        public void Rollback()
        {
            transaction.Rollback();
            transaction = null;
        }

        public bool TableExist<T>()
        {
            string sql = sqlite ? "select count(*) from sqlite_master where type = 'table' and name = @name"
                : "select count(*) from information_schema.tables where table_schema = database() and table_name = @name";
            return Convert.ToInt64(Command(sql, new { name = typeof(T).Name }).ExecuteScalar()) > 0;
        }

        public void CreateTable<T>()
        {
            var columns = Fields(typeof(T)).Select(p => p.Name + " " + SqlType(p.PropertyType)).ToList();
            if (typeof(base_model).IsAssignableFrom(typeof(T)))
                columns.Insert(0, sqlite ? "id INTEGER PRIMARY KEY AUTOINCREMENT" : "id BIGINT AUTO_INCREMENT PRIMARY KEY");
            ExcuteSQL(string.Format("CREATE TABLE {0} ({1}){2}", typeof(T).Name, string.Join(", ", columns), sqlite ? "" : " DEFAULT CHARSET=utf8mb4"), null);
        }

        public void AddIndex<T>(string column)
        {
            ExcuteSQL(string.Format("CREATE INDEX ix_{0}_{1} ON {0} ({1})", typeof(T).Name, column), null);
        }

        public List<T> Find<T>(string sql, object param = null)
        {
            var list = new List<T>();
            using (var reader = Command(sql, param).ExecuteReader())
            {
                while (reader.Read())
                {
                    var item = (T)Activator.CreateInstance(typeof(T), true);
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        var property = typeof(T).GetProperty(reader.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                        if (property != null && property.CanWrite)
                            property.SetValue(item, DbConvert.FromDb(reader.GetValue(i), property.PropertyType));
                    }
                    list.Add(item);
                }
            }
            return list;
        }

        public DataTable FindTable(string sql, object param)
        {
            var table = new DataTable();
            using (var reader = Command(sql, param).ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++) table.Columns.Add(reader.GetName(i), typeof(object));
                while (reader.Read())
                {
                    var values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    table.Rows.Add(values);
                }
            }
            return table;
        }

        /// <summary>
        /// The first row of the result, or null when there is none.
        /// </summary>
        public DataRow FindRow(string sql, object param)
        {
            var table = FindTable(sql, param);
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        public int ExcuteSQL(string sql, object param)
        {
            return Command(sql, param).ExecuteNonQuery();
        }

        public void Insert(object entity)
        {
            var fields = Fields(entity.GetType()).ToList();
            string sql = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", entity.GetType().Name,
                string.Join(", ", fields.Select(f => f.Name)), string.Join(", ", fields.Select(f => "@" + f.Name)));
            Command(sql, fields.Select(f => new KeyValuePair<string, object>(f.Name, f.GetValue(entity)))).ExecuteNonQuery();
            if (entity is base_model model)
                model.id = Convert.ToInt64(Command(sqlite ? "select last_insert_rowid()" : "select last_insert_id()", null).ExecuteScalar());
        }

        /// <summary>
        /// Writes every mapped column of the row with the entity's id.
        /// </summary>
        public void Update(base_model entity)
        {
            var fields = Fields(entity.GetType()).ToList();
            string sql = string.Format("UPDATE {0} SET {1} WHERE id = @id", entity.GetType().Name, string.Join(", ", fields.Select(f => f.Name + " = @" + f.Name)));
            var values = fields.Select(f => new KeyValuePair<string, object>(f.Name, f.GetValue(entity))).ToList();
            values.Add(new KeyValuePair<string, object>("id", entity.id));
            Command(sql, values).ExecuteNonQuery();
        }

        public void SaveOrUpdate(base_model entity)
        {
            if (entity.id == 0) Insert(entity);
            else Update(entity);
        }

        private static IEnumerable<PropertyInfo> Fields(Type type) => type.GetProperties().Where(p => p.IsDefined(typeof(Attributes.Field), true));

        private string SqlType(Type type)
        {
            if (type == typeof(string)) return "TEXT";
            if (type == typeof(double)) return "DOUBLE";
            if (type == typeof(DateTime)) return "DATETIME";
            if (type == typeof(bool)) return sqlite ? "INTEGER" : "TINYINT(1)";
            return sqlite ? "INTEGER" : "BIGINT";
        }

        private DbConnection Open()
        {
            if (connection.State != ConnectionState.Open) connection.Open();
            return connection;
        }

        private DbCommand Command(string sql, object param)
        {
            var values = param as IEnumerable<KeyValuePair<string, object>>
                ?? param?.GetType().GetProperties().Select(p => new KeyValuePair<string, object>(p.Name, p.GetValue(param)));
            var command = Open().CreateCommand();
            command.CommandText = sql;
            command.Transaction = transaction;
            foreach (var value in values ?? Enumerable.Empty<KeyValuePair<string, object>>())
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = "@" + value.Key;
                parameter.Value = DbConvert.ToDb(value.Value, sqlite);
                command.Parameters.Add(parameter);
            }
            return command;
        }
    }
}
