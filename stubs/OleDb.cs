// Stand-in for the Access OLE DB provider (System.Data.OleDb), which runs on Windows only. The
// Sites.mdb file named by the connection string's Data Source is an SQLite file (see Sites.sql).
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : IDisposable
    {
        internal readonly SqliteConnection Sqlite;

        public OleDbConnection(string connectionString)
        {
            var oleDbBuilder = new DbConnectionStringBuilder();
            oleDbBuilder.ConnectionString = connectionString;
            var sqliteBuilder = new SqliteConnectionStringBuilder();
            sqliteBuilder.DataSource = (string)oleDbBuilder["Data Source"];
            // A missing file fails to open, as with Access, instead of becoming an empty database.
            sqliteBuilder.Mode = SqliteOpenMode.ReadWrite;
            Sqlite = new SqliteConnection(sqliteBuilder.ToString());
        }

        public void Open()
        {
            Sqlite.Open();
        }

        public void Dispose()
        {
            Sqlite.Dispose();
        }
    }

    public sealed class OleDbParameterCollection
    {
        internal readonly List<object> Values = new List<object>();

        public void AddWithValue(string parameterName, object value)
        {
            Values.Add(value);
        }
    }

    public sealed class OleDbCommand : IDisposable
    {
        public OleDbCommand()
        {
            Parameters = new OleDbParameterCollection();
        }

        public OleDbCommand(string commandText, OleDbConnection connection)
            : this()
        {
            CommandText = commandText;
            Connection = connection;
        }

        public OleDbConnection Connection { get; set; }

        public string CommandText { get; set; }

        public OleDbParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            using (var command = CreateSqliteCommand())
            {
                try
                {
                    return command.ExecuteNonQuery();
                }
                catch (SqliteException e)
                {
                    // A PRIMARY KEY or UNIQUE violation gets Access's message.
                    if (e.SqliteExtendedErrorCode == raw.SQLITE_CONSTRAINT_PRIMARYKEY || e.SqliteExtendedErrorCode == raw.SQLITE_CONSTRAINT_UNIQUE)
                        throw new InvalidOperationException("The changes you requested to the table were not successful because they would create duplicate values: " + e.Message, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// This stub returns a SqliteDataReader, while the real OleDbCommand.ExecuteReader returns
        /// an OleDbDataReader.
        /// </summary>
        public SqliteDataReader ExecuteReader()
        {
            return CreateSqliteCommand().ExecuteReader();
        }

        /// <summary>
        /// Disposing does nothing in this stub, while the real OleDbCommand releases its resources.
        /// </summary>
        public void Dispose()
        {
        }

        // OleDb binds ? by position; Microsoft.Data.Sqlite binds by name, so each ? becomes ?1, ?2, ...
        private SqliteCommand CreateSqliteCommand()
        {
            var parts = CommandText.Split('?');
            var text = new StringBuilder(parts[0]);
            var command = Connection.Sqlite.CreateCommand();
            for (var i = 1; i < parts.Length; i++)
            {
                text.Append('?').Append(i).Append(parts[i]);
                command.Parameters.AddWithValue("?" + i, Parameters.Values[i - 1]);
            }

            command.CommandText = text.ToString();
            return command;
        }
    }
}
