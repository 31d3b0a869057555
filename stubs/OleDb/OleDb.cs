// Stand-in for System.Data.OleDb and the Access database engine (Microsoft.ACE.OLEDB.12.0),
// which do not exist off Windows: Mono's System.Data.OleDb throws NotImplementedException.
// Only the members that ZOleDB calls are here. The work is handed on to SQLite through
// Mono.Data.Sqlite: the connection string's Data Source is the SQLite file (an empty file is an
// empty database); the Provider and the database password are not used. SQLite's errors come
// out as OleDbException, and a whole-number scalar that fits comes back as an Int32, as Access
// gives COUNT(*). LibSelleren.csproj compiles this file only when not building on Windows.
using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbException : DbException
    {
        public OleDbException(string message, Exception innerException) : base(message, innerException)
        {
        }

        internal static T Run<T>(Func<T> work)
        {
            try
            {
                return work();
            }
            catch (SqliteException e)
            {
                throw new OleDbException(e.Message, e);
            }
        }
    }

    public class OleDbConnection : IDisposable
    {
        internal SqliteConnection Inner;

        public OleDbConnection(string connectionString)
        {
            DbConnectionStringBuilder given = new DbConnectionStringBuilder { ConnectionString = connectionString };
            SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder { DataSource = (string)given["Data Source"] };
            Inner = new SqliteConnection(sqlite.ConnectionString);
        }

        public ConnectionState State
        {
            get { return Inner.State; }
        }

        public void Open()
        {
            OleDbException.Run(() => { Inner.Open(); return 0; });
        }

        public void Close()
        {
            Inner.Close();
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    public class OleDbCommand : IDisposable
    {
        internal SqliteCommand Inner = new SqliteCommand();
        private OleDbConnection connection;

        public OleDbCommand()
        {
        }

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public OleDbConnection Connection
        {
            get { return connection; }
            set
            {
                connection = value;
                Inner.Connection = value == null ? null : value.Inner;
            }
        }

        public string CommandText
        {
            get { return Inner.CommandText; }
            set { Inner.CommandText = value; }
        }

        public SqliteParameterCollection Parameters
        {
            get { return Inner.Parameters; }
        }

        public int ExecuteNonQuery()
        {
            return OleDbException.Run(() => Inner.ExecuteNonQuery());
        }

        public object ExecuteScalar()
        {
            object result = OleDbException.Run(() => Inner.ExecuteScalar());
            if (result is long && (long)result >= int.MinValue && (long)result <= int.MaxValue)
                return (int)(long)result;
            return result;
        }

        public void Cancel()
        {
            Inner.Cancel();
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }

    public class OleDbDataAdapter
    {
        internal SqliteDataAdapter Inner;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            Inner = new SqliteDataAdapter(selectCommandText, selectConnection.Inner);
        }

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            Inner = new SqliteDataAdapter(selectCommand.Inner);
        }

        public int Fill(DataTable dataTable)
        {
            return OleDbException.Run(() => Inner.Fill(dataTable));
        }
    }

    public class OleDbCommandBuilder
    {
        public OleDbCommandBuilder(OleDbDataAdapter adapter)
        {
            // The builder hooks itself to the adapter, which keeps it.
            new SqliteCommandBuilder(adapter.Inner);
        }
    }
}
