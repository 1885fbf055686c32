// Stand-in for SQL Server: the state that it keeps in memory while it runs.
using System;
using System.Collections.Generic;

namespace SqlServerStandIn
{
    /// <summary>
    /// An error that SQL Server would raise: its number, severity and text.
    /// </summary>
    internal class SqlError : Exception
    {
        public int Number { get; private set; }
        public byte Class { get; private set; }

        public SqlError(int number, string message, byte severity = 16) : base(message)
        {
            Number = number;
            Class = severity;
        }
    }

    internal class Login
    {
        public string Name;
        public string Password;
        public bool IsWindows;
        public string DefaultDatabase = "master";
        public readonly HashSet<string> ServerRoles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Sid = Guid.NewGuid().ToByteArray();

        public bool Is(string role)
        {
            return ServerRoles.Contains("sysadmin") || ServerRoles.Contains(role);
        }
    }

    internal class DbUser
    {
        public string Name;
        public string LoginName;
        public readonly HashSet<string> Roles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public bool GrantedAll;
    }

    internal class Column
    {
        public string Name;
        public bool IsInt;
        public bool Identity;
    }

    internal class Table
    {
        public string Name;
        public readonly List<Column> Columns = new List<Column>();
        public readonly List<object[]> Rows = new List<object[]>();
        public int NextIdentity = 1;

        public int IndexOf(string column)
        {
            int index = Columns.FindIndex(c => string.Equals(c.Name, column, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
                throw new SqlError(207, "Invalid column name '" + column + "'.");
            return index;
        }
    }

    internal class Database
    {
        public int Id;
        public string Name;
        public string Owner;
        public bool SingleUser;
        public readonly Dictionary<string, DbUser> Users = new Dictionary<string, DbUser>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, Table> Tables = new Dictionary<string, Table>(StringComparer.OrdinalIgnoreCase);

        public DbUser UserOf(Login login)
        {
            foreach (DbUser user in Users.Values)
            {
                if (string.Equals(user.LoginName, login.Name, StringComparison.OrdinalIgnoreCase))
                    return user;
            }
            return null;
        }

        /// <summary>
        /// The login owns the database or administers the server: it is the database's dbo.
        /// </summary>
        public bool IsDbo(Login login)
        {
            return login.Is("sysadmin") || string.Equals(Owner, login.Name, StringComparison.OrdinalIgnoreCase);
        }

        public bool CanUse(Login login)
        {
            return IsDbo(login) || UserOf(login) != null || Name == "master" || Name == "tempdb";
        }

        public bool IsMember(Login login, string role)
        {
            if (IsDbo(login))
                return true;
            DbUser user = UserOf(login);
            return user != null && (user.Roles.Contains(role) || (!string.Equals(role, "db_owner", StringComparison.OrdinalIgnoreCase) && user.GrantedAll));
        }
    }

    /// <summary>
    /// The server: its logins and databases, shared by all sessions under one lock.
    /// </summary>
    internal class Server
    {
        public const string Version = "15.0.2000.5";
        public readonly object Lock = new object();
        public readonly Dictionary<string, Login> Logins = new Dictionary<string, Login>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, Database> Databases = new Dictionary<string, Database>(StringComparer.OrdinalIgnoreCase);
        private int nextDatabaseId = 1;
        private int nextSessionId = 51;
        public readonly List<TdsSession> Sessions = new List<TdsSession>();

        public Server(string adminName, string adminPassword)
        {
            Login admin = new Login { Name = adminName, Password = adminPassword };
            admin.ServerRoles.Add("sysadmin");
            Logins.Add(admin.Name, admin);
            foreach (string name in new[] { "master", "tempdb", "model", "msdb" })
            {
                AddDatabase(name, adminName);
            }
        }

        public Database AddDatabase(string name, string owner)
        {
            Database database = new Database { Id = nextDatabaseId++, Name = name, Owner = owner };
            Databases.Add(name, database);
            return database;
        }

        public Database GetDatabase(string name)
        {
            Database database;
            if (!Databases.TryGetValue(name, out database))
                throw new SqlError(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
            return database;
        }

        public int NewSessionId()
        {
            lock (Lock)
            {
                return nextSessionId++;
            }
        }
    }
}
