// STAND-IN: a small replacement for SQL Server Compact (System.Data.SqlServerCe), which runs only
// on Windows and is not served by any registry here. It holds only the members that Dalvetec calls
// and hands the real work on to SQLite through Mono.Data.Sqlite.
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public enum ResultSetOptions { None = 0, Scrollable = 2 }

    public class SqlCeException : Exception
    {
        public SqlCeException(string message, Exception inner) : base(message, inner)
        {
            if (inner != null)
                HResult = inner.HResult;
        }
    }

    public class SqlCeEngine : IDisposable
    {
        private string sPath;

        public SqlCeEngine(string connectionString)
        {
            sPath = SqlCeConnection.FilePath(connectionString);
        }

        public void CreateDatabase()
        {
            if (File.Exists(sPath))
                throw new SqlCeException("The database file already exists: " + sPath, null);
            try
            {
                SqliteConnection.CreateFile(sPath);
            }
            catch (Exception e)
            {
                throw new SqlCeException(e.Message, e);
            }
        }

        // The engine holds only the file's path, so there is nothing to release.
        public void Dispose()
        {
        }
    }

    public class SqlCeConnection
    {
        private string sPath;
        internal SqliteConnection sqliteConn;

        public SqlCeConnection(string connectionString)
        {
            sPath = FilePath(connectionString);
        }

        // The file is the path after "Data Source =", with backslashes turned into the system's separator.
        internal static string FilePath(string connectionString)
        {
            string s = Regex.Replace(connectionString, @"^\s*Data Source\s*=\s*", "", RegexOptions.IgnoreCase).Trim();
            return s.Replace('\\', Path.DirectorySeparatorChar);
        }

        public void Open()
        {
            // SQLite would make an empty file; SQL Server Compact refuses a missing one.
            if (!File.Exists(sPath))
                throw new SqlCeException("The database file cannot be found: " + sPath, null);
            try
            {
                sqliteConn = new SqliteConnection("Data Source=" + sPath + ";Version=3");
                sqliteConn.Open();
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e.Message, e);
            }
        }

        public void Close()
        {
            if (sqliteConn != null)
                sqliteConn.Close();
            sqliteConn = null;
        }

        public SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(this);
        }
    }

    public class SqlCeParameterCollection
    {
        private SqliteCommand sqliteCmd;

        internal SqlCeParameterCollection(SqliteCommand cmd)
        {
            sqliteCmd = cmd;
        }

        public void AddWithValue(string parameterName, object value)
        {
            sqliteCmd.Parameters.AddWithValue(parameterName, value);
        }
    }

    public class SqlCeCommand : IDisposable
    {
        private SqlCeConnection ceConn;
        private SqliteCommand sqliteCmd = new SqliteCommand();

        internal SqlCeCommand(SqlCeConnection conn)
        {
            ceConn = conn;
            Parameters = new SqlCeParameterCollection(sqliteCmd);
        }

        public string CommandText { get; set; }

        public SqlCeParameterCollection Parameters { get; private set; }

        // SQLite numbers a row itself only in an INTEGER primary key, so INT IDENTITY becomes that.
        private SqliteCommand Prepared()
        {
            sqliteCmd.Connection = ceConn.sqliteConn;
            sqliteCmd.CommandText = Regex.Replace(CommandText, @"\bINT\s+IDENTITY\b", "INTEGER", RegexOptions.IgnoreCase);
            return sqliteCmd;
        }

        public int ExecuteNonQuery()
        {
            try
            {
                return Prepared().ExecuteNonQuery();
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e.Message, e);
            }
        }

        public SqlCeDataReader ExecuteReader()
        {
            try
            {
                return new SqlCeDataReader(Prepared().ExecuteReader());
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e.Message, e);
            }
        }

        // SQLite's reader is read forward only; the callers never scroll back.
        public SqlCeDataReader ExecuteResultSet(ResultSetOptions options)
        {
            return ExecuteReader();
        }

        public void Dispose()
        {
            sqliteCmd.Dispose();
        }
    }

    public class SqlCeDataReader : IDisposable
    {
        private SqliteDataReader sqliteRead;

        internal SqlCeDataReader(SqliteDataReader reader)
        {
            sqliteRead = reader;
        }

        public bool Read()
        {
            try
            {
                return sqliteRead.Read();
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e.Message, e);
            }
        }

        // A datetime column is handed back as its stored text, since SQLite keeps it as text.
        public object this[string name]
        {
            get
            {
                int i = sqliteRead.GetOrdinal(name);
                if (sqliteRead.IsDBNull(i))
                    return DBNull.Value;
                if (sqliteRead.GetDataTypeName(i).ToUpper() == "DATETIME")
                    return sqliteRead.GetString(i);
                return sqliteRead.GetValue(i);
            }
        }

        public void Close()
        {
            sqliteRead.Close();
        }

        public void Dispose()
        {
            sqliteRead.Dispose();
        }
    }
}
