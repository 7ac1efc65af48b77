// Stand-in for WebMatrix.WebData (ASP.NET SimpleMembership), not served: WebSecurity.InitializeDatabaseConnection,
// the one member the code calls. It opens the named connection string (the program's SQLite database; an EF-form
// string is unwrapped to its provider connection string), creates the user table and SimpleMembership's tables when
// autoCreateTables is true, or checks that the user table exists when it is false, and remembers the connection
// string name (a second call throws, as SimpleMembership does).
using System;
using System.Configuration;
using System.Data.Common;
using System.Data.SQLite;

namespace WebMatrix.WebData
{
    public static class WebSecurity
    {
        private static readonly object _lock = new object();
        private static string _connectionStringName;

        /// <summary>
        /// Unlike SimpleMembership, which also sets up its membership and role providers in this
        /// call, this stub only prepares or checks the tables and records the connection string
        /// name.
        /// </summary>
        public static void InitializeDatabaseConnection(string connectionStringName, string userTableName, string userIdColumn, string userNameColumn, bool autoCreateTables)
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[connectionStringName ?? ""];
            if (settings == null)
            {
                throw new InvalidOperationException("Connection string \"" + connectionStringName + "\" was not found.");
            }
            if (string.IsNullOrEmpty(userTableName) || string.IsNullOrEmpty(userIdColumn) || string.IsNullOrEmpty(userNameColumn))
            {
                throw new ArgumentException("The user table, id column and name column must be given.");
            }
            string connectionString = settings.ConnectionString;
            if (settings.ProviderName == "System.Data.EntityClient")
            {
                var entityBuilder = new DbConnectionStringBuilder { ConnectionString = connectionString };
                connectionString = (string)entityBuilder["provider connection string"];
            }

            lock (_lock)
            {
                if (_connectionStringName != null)
                {
                    throw new InvalidOperationException("The \"WebSecurity.InitializeDatabaseConnection\" method can be called only once.");
                }
                // The connection is always opened as SQLite, whatever ProviderName says, apart
                // from unwrapping the EntityClient form; SimpleMembership opens it through the
                // provider the connection string names instead.
                using (var connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();
                    if (autoCreateTables)
                    {
                        Execute(connection, "CREATE TABLE IF NOT EXISTS " + Quote(userTableName) + " (" + Quote(userIdColumn) + " INTEGER PRIMARY KEY AUTOINCREMENT, " + Quote(userNameColumn) + " TEXT NOT NULL UNIQUE)");
                        Execute(connection, "CREATE TABLE IF NOT EXISTS webpages_Membership (UserId INTEGER PRIMARY KEY, CreateDate DATETIME, ConfirmationToken TEXT, IsConfirmed INTEGER DEFAULT 0, LastPasswordFailureDate DATETIME, PasswordFailuresSinceLastSuccess INTEGER NOT NULL DEFAULT 0, Password TEXT NOT NULL, PasswordChangedDate DATETIME, PasswordSalt TEXT NOT NULL, PasswordVerificationToken TEXT, PasswordVerificationTokenExpirationDate DATETIME)");
                        Execute(connection, "CREATE TABLE IF NOT EXISTS webpages_Roles (RoleId INTEGER PRIMARY KEY AUTOINCREMENT, RoleName TEXT NOT NULL UNIQUE)");
                        Execute(connection, "CREATE TABLE IF NOT EXISTS webpages_UsersInRoles (UserId INTEGER NOT NULL, RoleId INTEGER NOT NULL, PRIMARY KEY (UserId, RoleId))");
                    }
                    else
                    {
                        using (var command = new SQLiteCommand("SELECT COUNT(*) FROM sqlite_master WHERE type IN ('table', 'view') AND name = @name COLLATE NOCASE", connection))
                        {
                            command.Parameters.AddWithValue("@name", userTableName);
                            if (Convert.ToInt64(command.ExecuteScalar()) == 0)
                            {
                                throw new InvalidOperationException("The user table \"" + userTableName + "\" does not exist.");
                            }
                        }
                    }
                }
                _connectionStringName = connectionStringName;
            }
        }

        private static void Execute(SQLiteConnection connection, string sql)
        {
            using (var command = new SQLiteCommand(sql, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }
}
