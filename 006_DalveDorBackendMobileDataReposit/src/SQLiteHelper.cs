/*
 * Wraps one SQLite connection kept in a field. Callers open it through the path constructor or an
 * OpenSQLiteConnection overload, run parameterized statements or queries over it, and close it at
 * the end. The execute and reader methods first check that the connection is open and throw if it
 * is not.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace DalveDor.Backend.MobileDataRepository
{
    public class SQLiteHelper
    {
        private SQLiteConnection _sqLiteConnection;

        public SQLiteHelper() { }

        public SQLiteHelper(string path)
        {
            OpenSQLiteConnection(path);
        }

        public void OpenSQLiteConnection(string db_file, string db_path)
        {

            // The path and file name are joined with no separator added, so db_path must end with
            // one; for example "data/" and "app.db" give "data/app.db".
            _sqLiteConnection = new SQLiteConnection(string.Format("Data Source={0}{1};Version=3;", db_path, db_file));
            _sqLiteConnection.Open();
        }

        public void OpenSQLiteConnection(string fullPath)
        {
            _sqLiteConnection = new SQLiteConnection(string.Format("Data Source={0};Version=3;", fullPath));
            _sqLiteConnection.Open();

        }

        public int ExecuteNonQuery(string sql, List<SQLiteParameter> parameters)
        {
            CheckConnectionStatus();
            using (SQLiteCommand sqLiteCmd = new SQLiteCommand(sql, _sqLiteConnection))
            {
                if (parameters != null)
                {
                    foreach (var sqliteParameter in parameters)
                    {
                        sqLiteCmd.Parameters.Add(sqliteParameter);
                    }
                }

                return sqLiteCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The command is disposed when the block ends, but the returned reader still uses the
        /// shared connection, so the caller must dispose it.
        /// </summary>
        public SQLiteDataReader GetReaderFromQuery(string sql, List<SQLiteParameter> parameters)
        {
            CheckConnectionStatus();
            using (SQLiteCommand sqLiteCmd = new SQLiteCommand(sql, _sqLiteConnection))
            {
                if (parameters != null)
                {
                    foreach (var sqliteParameter in parameters)
                    {
                        sqLiteCmd.Parameters.Add(sqliteParameter);
                    }
                }

                return sqLiteCmd.ExecuteReader();
            }
        }

        /// <summary>
        /// Returns the rowid of the latest insert on this connection as an int. Unlike the execute
        /// methods, it does not check the connection state first.
        /// </summary>
        public int GetLasId()
        {
            using (SQLiteCommand com = _sqLiteConnection.CreateCommand())
            {
                com.CommandText = "SELECT last_insert_rowid()";
                com.ExecuteNonQuery();
                return Convert.ToInt32(com.ExecuteScalar());
            }
        }
        
        /// <summary>
        /// Does nothing if no connection was ever opened; the field keeps the closed connection, so
        /// later execute calls throw.
        /// </summary>
        public void CloseConnection()
        {
            if (_sqLiteConnection != null)
            {
                _sqLiteConnection.Close();
            }
        }
        /// <summary>
        /// Throws if the connection was never opened (null) or is in any state other than Open,
        /// such as after CloseConnection.
        /// </summary>
        private void CheckConnectionStatus()
        {
            if ((_sqLiteConnection == null) || (_sqLiteConnection.State != System.Data.ConnectionState.Open))
            {
                throw new Exception("Connection not opened");
            }
        }
    }
}
