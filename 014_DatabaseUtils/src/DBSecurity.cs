/*
 * Manages SQL Server logins, database users, role checks and the product's own user and privilege
 * tables over one shared DBConnection. Public members validate or create state and call private
 * helpers that build a T-SQL batch, choose syntax from the GetSqlVersion number (8 gets older
 * system procedures, above 8 newer DDL, lower is rejected), run it, and map any SqlException
 * through ReturnCodes.GetSQLErrorCode into an SCSException. Names spliced into SQL text pass
 * through EscapeSqlIdentifier or EscapeSqlLiteral, while plain lookups use parameters. Adding a
 * user runs login creation, database user creation and GRANT in that order.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Security.Principal;
using System.Security.Permissions;
using System.Text;
using DBToolErrors;
using System.Security;
using SylaVex.Utils;
using System.Management;

namespace DatabaseUtils
{
    /// <summary>
    /// Every operation runs on the connection held in dbConn; some public entry points open it
    /// first when it is null or closed, while the private helpers other than InsertUserSidToDB use
    /// it in whatever state they find it.
    /// </summary>
    public class DBSecurity
    {
        /// <summary>
        /// Shared connection and its parameters (DBName, credentials); methods may reopen it
        /// through Connect, but the reference is only assigned in the constructor.
        /// </summary>
        private DBConnection dbConn;
        public DBSecurity(DBConnection dbConnection)
        {
            dbConn = dbConnection;
        }
        #region private methods for SCSConsole and exported public members
        /// <summary>
        /// Prepares a name for use inside square brackets by doubling each closing bracket, e.g.
        /// "a]b" becomes "a]]b", so [a]]b] reads back as a]b; null stays null.
        /// </summary>
        private static string EscapeSqlIdentifier(string name)
        {
            return name == null ? null : name.Replace("]", "]]");
        }
        /// <summary>
        /// Prepares a value for use inside a single-quoted T-SQL literal by doubling each
        /// apostrophe, e.g. it's becomes it''s; null stays null. Used wherever a value is spliced
        /// into command text instead of being passed as a parameter.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        private static void GetUserSid(string userName, out string _sid)
        {
            _sid = string.Empty;
            string domain;
            int index = userName.IndexOf('\\');

            if (index != -1)
            {
                domain = userName.Substring(0, index).ToUpper(CultureInfo.InvariantCulture);
                userName = userName.Substring(index + 1);
            }
            else
                domain = Environment.UserDomainName;

            NTAccount ntAccount = new NTAccount(domain, userName);
            try
            {
                SecurityIdentifier secIden = (SecurityIdentifier)
                        ntAccount.Translate(typeof(SecurityIdentifier));
                _sid = secIden.Value;
            }
            catch (Exception ex)
            {
                Logging.LogFileOnlyError(ex);
                throw new SCSException(ReturnCodes.SCS_CANNOT_LOOKUP_SID);
            }
        }
        /// <summary>
        /// Stores the SID in csti_users only if it is absent, so calling it again for the same
        /// account adds no duplicate row. It opens the connection itself when needed, which makes
        /// it the first database step of SetSCSPrivilegesToUser. A null SID is sent as an empty
        /// string.
        /// </summary>
        private void InsertUserSidToDB(string sid)
        {
            if (dbConn.Connection == null || dbConn.Connection.State == ConnectionState.Closed)
                dbConn.Connect();
            string CheckUserExist_SQL = "USE [" + EscapeSqlIdentifier(dbConn.ConnParams.DBName) + "];\nIF NOT EXISTS (SELECT 1 FROM [dbo].[csti_users] " +
                " WHERE user_sid = @sid) INSERT INTO [dbo].[csti_users] (user_sid) VALUES(@sid)";
            SqlCommand cmd = new SqlCommand(CheckUserExist_SQL, dbConn.Connection);
            cmd.Parameters.AddWithValue("@sid", sid ?? string.Empty);

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                int retVal = ReturnCodes.GetSQLErrorCode(ex.Number);
                throw new SCSException(retVal, retVal == ReturnCodes.DB_GEN_ERROR ? ex.Message : "", ex.Number);
            }
        }
        /// <summary>
        /// Reads the numeric user_id stored for the SID. When no row matches, ExecuteScalar yields
        /// null and the int cast fails; that lands in the general catch and surfaces as
        /// UnexpectedQueryResultException, while database errors are mapped through ReturnCodes.
        /// </summary>
        private void SidToSCSUserID(string sid, out int userId)
        {
            string getUserIdBySid_SQL = "USE [" + EscapeSqlIdentifier(dbConn.ConnParams.DBName) + "];\n" +
              "SELECT user_id FROM [dbo].[csti_users] WHERE user_sid = @sid";
            SqlCommand cmd = new SqlCommand(getUserIdBySid_SQL, dbConn.Connection);
            cmd.Parameters.AddWithValue("@sid", sid ?? string.Empty);

            // Assigned up front so the out parameter has a value on every path the compiler sees,
            // even though each failure below throws.
            userId = 0;
            try
            {
                userId = (int)cmd.ExecuteScalar();
            }
            catch (SqlException ex)
            {
                Logging.LogFileOnlyError(ex);
                int retVal = ReturnCodes.GetSQLErrorCode(ex.Number);
                throw new SCSException(retVal, retVal == ReturnCodes.DB_GEN_ERROR ? ex.Message : "", ex.Number);
            }
            catch (Exception ex)
            {
                Logging.LogFileOnlyError(ex);
                throw new UnexpectedQueryResultException();
            }
        }
        /// <summary>
        /// Lists the names of sysobjects rows whose xtype equals the given type in the configured
        /// database. Version 8 reads the bare sysobjects view, any later version reads
        /// sys.sysobjects, and anything below 8 throws DB_UNSUPORTED_DB_VER before a query runs.
        /// The reader is closed after the loop finishes.
        /// </summary>
        private void EnumSysObjects(string type, out StringCollection sysObjects)
        {
            sysObjects = new StringCollection();
            int version;
            dbConn.GetSqlVersion(out version);
            string enumSysObjects_SQL = "USE [";
            enumSysObjects_SQL += EscapeSqlIdentifier(dbConn.ConnParams.DBName);
            enumSysObjects_SQL += "];\n";
            enumSysObjects_SQL += "SELECT name FROM ";
            if (version > 8)
                enumSysObjects_SQL += "sys.";
            else if (version != 8)
                throw new SCSException(ReturnCodes.DB_UNSUPORTED_DB_VER);
            enumSysObjects_SQL += "sysobjects WHERE xtype = @type";
            SqlCommand cmd = new SqlCommand(enumSysObjects_SQL, dbConn.Connection);
            cmd.Parameters.AddWithValue("@type", type ?? string.Empty);
            IDataReader dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                sysObjects.Add(dr.GetString(0));
            }
            if (dr != null)
            {
                dr.Close();
                dr.Dispose();
            }

        }
        /// <summary>
        /// Creates a server login from the credentials. Windows names are normalized first and the
        /// normalized name is written back into loginCredentials.Username. Version 8 uses
        /// sp_grantlogin for Windows accounts and sp_addlogin for SQL logins; later versions use
        /// CREATE LOGIN ... FROM WINDOWS or CREATE LOGIN ... WITH PASSWORD. SQL logins default to
        /// the configured database, or master when DBName is empty.
        /// </summary>
        private void RunAddLoginCommand(Credentials loginCredentials)
        {
            int version;

            // ignore case on Windows user name
            if (!loginCredentials.IsSQLAuth)
                loginCredentials.Username = Utilities.UserDomainNameToUpper(loginCredentials.Username);

            dbConn.GetSqlVersion(out version);

            StringBuilder addLoginCommand = new StringBuilder();
            if (8 == version)
            {
                addLoginCommand.Append("USE [master];\n");
                if (!loginCredentials.IsSQLAuth)
                {
                    addLoginCommand.AppendFormat("EXEC master.dbo.sp_grantlogin N'{0}'\n;", EscapeSqlLiteral(loginCredentials.Username));
                }
                else
                {
                    string databaseName = string.IsNullOrEmpty(dbConn.ConnParams.DBName) ? "master" : dbConn.ConnParams.DBName;
                    addLoginCommand.AppendFormat("EXEC master.dbo.sp_addlogin @loginame = N'{0}', @passwd = N'{1}', @defdb = N'[{2}]';\n",
                        EscapeSqlLiteral(loginCredentials.Username), EscapeSqlLiteral(SecureStringUtil.SecureStr2String(loginCredentials.Password)), EscapeSqlLiteral(databaseName));
                }
            }
            else if (version > 8)
            {
                addLoginCommand.Append("USE [master];\n");
                addLoginCommand.Append("CREATE LOGIN [");
                addLoginCommand.Append(EscapeSqlIdentifier(loginCredentials.Username));
                addLoginCommand.Append("] ");
                if (!loginCredentials.IsSQLAuth)
                {
                    addLoginCommand.Append("FROM WINDOWS ");
                }
                else
                {
                    addLoginCommand.Append(" WITH PASSWORD=N'");
                    // The password is converted from its SecureString to plain text and embedded
                    // as an escaped literal, because CREATE LOGIN takes it as text; the command
                    // string therefore carries the password.
                    addLoginCommand.Append(EscapeSqlLiteral(SecureStringUtil.SecureStr2String(loginCredentials.Password)));
                    addLoginCommand.Append("', DEFAULT_DATABASE=[");
                    addLoginCommand.Append(EscapeSqlIdentifier(string.IsNullOrEmpty(dbConn.ConnParams.DBName) ? "master" : dbConn.ConnParams.DBName));
                    // Password policy is enforced while expiration is not, so a password the
                    // server's policy rejects makes the command fail with a SqlException handled
                    // below.
                    addLoginCommand.Append("], CHECK_EXPIRATION=OFF, CHECK_POLICY=ON;\n");
                }
            }
            else
                throw new SCSException(ReturnCodes.DB_UNSUPORTED_DB_VER);
            // A SqlException is mapped by its number through ReturnCodes; the server message is
            // kept only when the mapping yields DB_GEN_ERROR. AddLogin inspects the mapped code
            // for DB_CANNOT_ADD_LOGIN.
            try
            {
                SqlCommand cmd = new SqlCommand(addLoginCommand.ToString(), dbConn.Connection);
                cmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                Logging.LogFileOnly(ex.Message);
                int retVal = ReturnCodes.GetSQLErrorCode(ex.Number);
                throw new SCSException(retVal, retVal == ReturnCodes.DB_GEN_ERROR ? ex.Message : "", ex.Number);
            }

        }

        /// <summary>
        /// Removes a login together with its user in the configured database as one batch run from
        /// master. If the database exists, a local cursor builds one KILL statement per session of
        /// the login and executes each, then the database user is removed; afterwards the login is
        /// dropped if it is still present. Each removal is guarded by an existence check, so a
        /// missing user or login is skipped instead of failing.
        /// </summary>
        private void RunDropLoginCommand(string userName)
        {
            userName = Utilities.UserDomainNameToUpper(userName);

            string dbName = dbConn.ConnParams.DBName;
            // Each name is prepared in two forms: the literal form for N'...' comparisons and the
            // bracket form for object names.
            string dbNameLiteral = EscapeSqlLiteral(dbName);
            string dbNameIdentifier = EscapeSqlIdentifier(dbName);
            string userNameLiteral = EscapeSqlLiteral(userName);
            string userNameIdentifier = EscapeSqlIdentifier(userName);
            StringBuilder removeLogin_SQL = new StringBuilder();
            int version;
            dbConn.GetSqlVersion(out version);
            if (8 == version)
            {
                removeLogin_SQL.Append("USE [master];\n");
                // Version 8 finds sessions by joining sysprocesses to syslogins on sid and revokes
                // database access with sp_revokedbaccess inside the target database.
                removeLogin_SQL.AppendFormat("IF EXISTS (SELECT * FROM sysdatabases WHERE name = N'{0}') BEGIN\n", dbNameLiteral);
                removeLogin_SQL.Append("  DECLARE @sql NVARCHAR(256)\n");
                removeLogin_SQL.Append("  DECLARE kc CURSOR LOCAL FAST_FORWARD FOR\n");
                removeLogin_SQL.Append("    SELECT 'KILL '+CONVERT(VARCHAR(5),p.spid)\n");
                removeLogin_SQL.Append("    FROM sysprocesses AS p, syslogins AS l\n");
                removeLogin_SQL.Append("    WHERE p.sid = l.sid\n");
                removeLogin_SQL.AppendFormat("    AND l.name = N'{0}'\n", userNameLiteral);
                removeLogin_SQL.Append("  OPEN kc\n");
                removeLogin_SQL.Append("  FETCH NEXT FROM kc INTO @sql\n");
                removeLogin_SQL.Append("  WHILE @@FETCH_STATUS = 0 BEGIN\n");
                removeLogin_SQL.Append("    EXEC  (@sql)\n");
                removeLogin_SQL.Append("    FETCH NEXT FROM kc INTO @sql\n");
                removeLogin_SQL.Append("  END\n");
                removeLogin_SQL.Append("  CLOSE kc\n");
                removeLogin_SQL.Append("  DEALLOCATE kc\n");
                removeLogin_SQL.AppendFormat("  IF EXISTS (SELECT * FROM [{0}].dbo.sysusers WHERE name = N'{1}')\n", dbNameIdentifier, userNameLiteral);
                removeLogin_SQL.AppendFormat("    EXEC [{0}].dbo.sp_revokedbaccess N'{1}'\n", dbNameIdentifier, userNameLiteral);
                removeLogin_SQL.Append("END\n");
                removeLogin_SQL.AppendFormat("IF EXISTS (SELECT * FROM dbo.syslogins WHERE name = N'{0}')\n", userNameLiteral);
                removeLogin_SQL.AppendFormat("  EXEC master.dbo.sp_droplogin @loginame = N'{0}'\n", userNameLiteral);
            }
            else if (version > 8)
            {
                removeLogin_SQL.Append("USE [master];\n");
                // Later versions find sessions in sys.dm_exec_sessions by login_name; ending them
                // first means the login has no open connection when DROP LOGIN runs.
                removeLogin_SQL.AppendFormat("IF EXISTS (SELECT * FROM sys.databases WHERE name = N'{0}') BEGIN\n", dbNameLiteral);
                removeLogin_SQL.Append("  DECLARE @sql NVARCHAR(256)\n");
                removeLogin_SQL.Append("  DECLARE kc CURSOR LOCAL FAST_FORWARD FOR\n");
                removeLogin_SQL.Append("  SELECT 'KILL '+CONVERT(VARCHAR(5), session_id)\n");
                removeLogin_SQL.Append("  FROM sys.dm_exec_sessions\n");
                removeLogin_SQL.AppendFormat("  WHERE login_name =  N'{0}'\n", userNameLiteral);
                removeLogin_SQL.Append("  OPEN kc\n");
                removeLogin_SQL.Append("  FETCH NEXT FROM kc INTO @sql\n");
                removeLogin_SQL.Append("  WHILE @@FETCH_STATUS = 0 BEGIN\n");
                removeLogin_SQL.Append("    EXEC  (@sql)\n");
                removeLogin_SQL.Append("    FETCH NEXT FROM kc INTO @sql\n");
                removeLogin_SQL.Append("  END\n");
                removeLogin_SQL.Append("  CLOSE kc\n");
                removeLogin_SQL.Append("  DEALLOCATE kc;\n");
                removeLogin_SQL.AppendFormat("  IF EXISTS (SELECT * FROM [{0}].sys.database_principals WHERE name = N'{1}') BEGIN\n", dbNameIdentifier, userNameLiteral);
                // DROP USER has to run inside the target database, so it goes through dynamic SQL
                // in @sql; the bracket-escaped names are literal-escaped again because they sit
                // inside a quoted string, e.g. user a'b] becomes a'b]] and then a''b]].
                removeLogin_SQL.AppendFormat("    SET @sql = 'USE [{0}]; DROP USER [{1}]'\n", EscapeSqlLiteral(dbNameIdentifier), EscapeSqlLiteral(userNameIdentifier));
                removeLogin_SQL.Append("    EXEC  (@sql)\n");
                removeLogin_SQL.Append("  END\n");
                removeLogin_SQL.Append("END\n");
                removeLogin_SQL.AppendFormat("IF  EXISTS (SELECT * FROM sys.server_principals WHERE name = N'{0}')\n", userNameLiteral);
                removeLogin_SQL.Append("BEGIN\n");
                removeLogin_SQL.AppendFormat("DROP LOGIN [{0}]\n", userNameIdentifier);
                removeLogin_SQL.Append("END\n");
            }
            else
                throw new SCSException(ReturnCodes.DB_UNSUPORTED_DB_VER);
            try
            {
                SqlCommand cmd = new SqlCommand(removeLogin_SQL.ToString(), dbConn.Connection);
                cmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                Logging.WriteErrorLog(String.Format(Properties.Resources.Error_in_ExecuteSQLGetInt___0_
                   , ex.Message));
                int retVal = ReturnCodes.GetSQLErrorCode(ex.Number);
                throw new SCSException(retVal, retVal == ReturnCodes.DB_GEN_ERROR ? ex.Message : "", ex.Number);
            }
            catch (Exception ex)
            {
                Logging.LogFileOnlyError(ex);
                throw new SCSException(202);
            }
        }
        /// <summary>
        /// Confirms that sys.sysusers in the database the connection is currently using has a row
        /// with the normalized name, and throws USER_DOESNT_EXIST otherwise. Only versions above 8
        /// are accepted here; version 8 and older throw DB_UNSUPORTED_DB_VER. The USER_DOESNT_EXIST
        /// exception is not a SqlException, so it passes the catch unchanged.
        /// </summary>
        private void UserExists(string userName)
        {
            Logging.LogFileOnly("Enter UserExists");
            int version;
            userName = Utilities.UserDomainNameToUpper(userName);

            dbConn.GetSqlVersion(out version);
            string userExists_SQL = "SELECT 1 WHERE EXISTS (SELECT 1 FROM ";
            if (version > 8)
                userExists_SQL += "sys.";
            else
                throw new SCSException(ReturnCodes.DB_UNSUPORTED_DB_VER);
            userExists_SQL += "sysusers WHERE name = @userName)";

            SqlCommand cmd = new SqlCommand(userExists_SQL, dbConn.Connection);
            cmd.Parameters.AddWithValue("@userName", userName ?? string.Empty);
            try
            {
                object result = cmd.ExecuteScalar();
                // SELECT 1 WHERE EXISTS(...) returns no row at all when the test fails, so
                // ExecuteScalar gives null rather than 0.
                if (null == result || (int)result != 1)
                    throw new SCSException(ReturnCodes.USER_DOESNT_EXIST);
            }
            catch (SqlException ex)
            {
                Logging.LogFileOnlyError(ex);
                int retVal = ReturnCodes.GetSQLErrorCode(ex.Number);
                throw new SCSException(retVal, retVal == ReturnCodes.DB_GEN_ERROR ? ex.Message : "", ex.Number);
            }
        }
        /// <summary>
        /// Looks up the database user whose SID matches the login named loginName, using
        /// master.dbo.syslogins on version 8 and sys.server_principals later. Only the first
        /// returned row is read, and userName is overwritten only when a row exists, so on no match
        /// the caller's value stays as passed in. The reader is closed in finally on every path.
        /// </summary>
        private void FindUserForLogin(string loginName, ref string userName)
        {
            Logging.LogFileOnly("Enter FindUserForLogin");
            int version = 0;
            dbConn.GetSqlVersion(out version);
            string userDT_SQL = string.Format("USE [{0}]; select name from ", EscapeSqlIdentifier(dbConn.ConnParams.DBName));
            if (version == 8)
                userDT_SQL += "sysusers where sid in (select sid from master.dbo.syslogins ";
            else if (version > 8)
                userDT_SQL += "sys.sysusers where sid in (select sid from sys.server_principals ";
            else
            {
                Logging.LogErrorCode(ReturnCodes.DB_UNSUPORTED_DB_VER);
                throw new SCSException(ReturnCodes.DB_UNSUPORTED_DB_VER);
            }
            userDT_SQL = userDT_SQL + "where name = @loginName)";
            SqlDataReader sqlDataReader = null;
            try
            {
                SqlCommand cmd = new SqlCommand(userDT_SQL, dbConn.Connection);
                cmd.Parameters.AddWithValue("@loginName", loginName ?? string.Empty);
                sqlDataReader = cmd.ExecuteReader();
                if (sqlDataReader.HasRows == true)
                {
                    sqlDataReader.Read();
                    userName = sqlDataReader.GetString(0); ;
                }
            }
            catch (SqlException ex)
            {
                Logging.LogFileOnlyError(ex);
                int retVal = ReturnCodes.GetSQLErrorCode(ex.Number);
                throw new SCSException(retVal, retVal == ReturnCodes.DB_GEN_ERROR ? ex.Message : "", ex.Number);
            }
            catch (Exception ex)
            {
                Logging.LogFileOnlyError(ex);
                throw new SCSException(202);
            }
            finally
            {
                if (sqlDataReader != null && !sqlDataReader.IsClosed)
                    sqlDataReader.Close();
            }
        }
        //privately members
        private void RemoveUserFromDB(string userName)
        {
            // Revokes the normalized user's access to the configured database with
            // sp_revokedbaccess. SqlException number 15151 is swallowed without logging; every
            // other database error is logged and mapped.
            userName = Utilities.UserDomainNameToUpper(userName);

            string removeUser_SQL = string.Format("USE [{0}];\n" +
                    "EXEC sp_revokedbaccess @name_in_db ='{1}'", EscapeSqlIdentifier(dbConn.ConnParams.DBName), EscapeSqlLiteral(userName));
            try
            {
                SqlCommand cmd = new SqlCommand(removeUser_SQL, dbConn.Connection);
                cmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                if (ex.Number != 15151)
                {
                    Logging.LogFileOnlyError(ex);
                    int retVal = ReturnCodes.GetSQLErrorCode(ex.Number);
                    throw new SCSException(retVal, retVal == ReturnCodes.DB_GEN_ERROR ? ex.Message : "", ex.Number);
                }
            }
        }
        /// <summary>
        /// Creates the database user for a login and adds it to db_owner. Version 8 grants access
        /// with sp_grantdbaccess; later versions first run CREATE USER ... FOR LOGIN and then the
        /// same sp_grantdbaccess and sp_addrolemember calls. In the format strings {1} is the
        /// literal-escaped name and {2} the bracket-escaped one.
        /// </summary>
        private void RunAddUserForLoginCommand(string userName)
        {
            userName = Utilities.UserDomainNameToUpper(userName);

            int version;
            dbConn.GetSqlVersion(out version);
            string command;
            if (version == 8)
            {
                command = string.Format("USE [{0}];\n" +
                       "EXEC dbo.sp_grantdbaccess @loginame = N'{1}', @name_in_db = N'{1}';\n" +
                       "EXEC sp_addrolemember N'db_owner', N'{1}'", EscapeSqlIdentifier(dbConn.ConnParams.DBName), EscapeSqlLiteral(userName));
            }
            else if (version > 8)
            {
                command = string.Format("USE [{0}]; CREATE USER [{2}] FOR LOGIN [{2}];\n" +
                       "EXEC dbo.sp_grantdbaccess @loginame = N'{1}', @name_in_db = N'{1}';\n" +
                       "EXEC sp_addrolemember N'db_owner', N'{1}'", EscapeSqlIdentifier(dbConn.ConnParams.DBName), EscapeSqlLiteral(userName), EscapeSqlIdentifier(userName));
            }
            else
                throw new SCSException(ReturnCodes.DB_UNSUPORTED_DB_VER);
            try
            {
                SqlCommand cmd = new SqlCommand(command, dbConn.Connection);
                cmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                // Error numbers 15063 and 15405 lead to a lookup of the user already mapped to the
                // login, whose result only updates the local userName; 15023 is ignored; any other
                // number is logged and mapped.
                if (ex.Number == 15063 || ex.Number == 15405)
                    FindUserForLogin(userName, ref userName);
                else if (ex.Number != 15023)
                {
                    Logging.LogFileOnlyError(ex);
                    int retVal = ReturnCodes.GetSQLErrorCode(ex.Number);
                    throw new SCSException(retVal, retVal == ReturnCodes.DB_GEN_ERROR ? ex.Message : "", ex.Number);
                }
            }
        }
        /// <summary>
        /// Checks server roles of a SQL login in master's syslogins and always ends by throwing
        /// SCSException with the result code. The code starts at 251 and stays there when the login
        /// is sysadmin or holds both dbcreator and securityadmin; otherwise it becomes
        /// SUFFICIENT_DB_ROLES_APPROX, and if the login lacks even dbcreator it becomes 250.
        /// Windows groups are excluded by isntgroup = 0.
        /// </summary>
        private void CheckSQLAuthPermissions(Credentials userCredentials)
        {
            int exitCode = 251;
            Logging.LogFileOnly("Enter CheckSQLAuthPermissions");
            string syslogins_SQL = "USE [master];\n" +
                    "SELECT 1 WHERE EXISTS (SELECT 1 FROM syslogins WHERE isntgroup = 0 AND name LIKE @userName"
                    + " AND (sysadmin=1 OR (dbcreator=1 AND securityadmin=1)))";
            try
            {
                SqlCommand cmd = new SqlCommand(syslogins_SQL, dbConn.Connection);
                cmd.Parameters.AddWithValue("@userName", userCredentials.Username ?? string.Empty);
                object result = cmd.ExecuteScalar();
                if (null == result || (int)result != 1)
                {
                    exitCode = ReturnCodes.SUFFICIENT_DB_ROLES_APPROX;
                    // Check whether user has the dbcreator role only
                    syslogins_SQL = "USE [master];\n"
                      + "SELECT 1 WHERE EXISTS (SELECT 1 FROM syslogins WHERE isntgroup = 0 AND name LIKE @userName"
                      + " AND dbcreator=1)";
                    cmd = new SqlCommand(syslogins_SQL, dbConn.Connection);
                    cmd.Parameters.AddWithValue("@userName", userCredentials.Username ?? string.Empty);
                    result = cmd.ExecuteScalar();
                    if (null == result || (int)result != 1)
                        exitCode = 250;
                }

            }
            catch (SqlException ex)
            {
                Logging.LogFileOnlyError(ex);
                exitCode = ReturnCodes.GetSQLErrorCode(ex.Number);
                throw new SCSException(exitCode, exitCode == ReturnCodes.DB_GEN_ERROR ? ex.Message : "", ex.Number);
            }
            Logging.LogFileOnly("Leave CheckSQLAuthPermissions, exit code: " + exitCode.ToString());
            throw new SCSException(exitCode);
        }
        /// <summary>
        /// Runs the same three-tier check as CheckSQLAuthPermissions with IS_SRVROLEMEMBER, which
        /// answers for the session's own login, and likewise always ends by throwing the result
        /// code. A failed impersonation logs the message and throws OTHER_ERROR before any query
        /// runs.
        /// </summary>
        private void CheckWinAuthPermissions(Credentials userCredentials)
        {
            int exitCode = 251;
            Logging.LogFileOnly("Enter CheckWinAuthPermissions");
            WindowsImpersonationContext impersonationCtx = null;
            SqlConnection roleConn = null;
            string userDomainName = userCredentials.Username;
            string message;
            // impersonate the user whoss credentials were provided on CLI
            if (!string.IsNullOrEmpty(userDomainName) &&
                 userDomainName != Environment.UserDomainName + "\\" + Environment.UserName)
                if (!Utils.ImpersonateUser(userDomainName, userCredentials.Password, out impersonationCtx, out message))
                {
                    Logging.LogError(message);
                    throw new SCSException(ReturnCodes.OTHER_ERROR);
                }
            try
            {
                // Under impersonation, a new session is opened so that the role checks apply to
                // the impersonated user.
                SqlConnection queryConn = dbConn.Connection;
                // Integrated security on a newly opened connection makes the server authenticate
                // the impersonated Windows account; the shared connection would still answer for
                // the login it was opened with.
                if (impersonationCtx != null)
                {
                    SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder(dbConn.Connection.ConnectionString);
                    csb.IntegratedSecurity = true;
                    roleConn = new SqlConnection(csb.ConnectionString);
                    roleConn.Open();
                    queryConn = roleConn;
                }
                // first try sa query
                string sysadmin_SQL = "SELECT 1 WHERE ((IS_SRVROLEMEMBER( 'securityadmin' ) = 1 and IS_SRVROLEMEMBER( 'dbcreator' ) = 1) or IS_SRVROLEMEMBER( 'sysadmin' ) = 1)";
                SqlCommand cmd = new SqlCommand(sysadmin_SQL, queryConn);
                object result = cmd.ExecuteScalar();
                if (null == result || (int)result != 1)
                {
                    exitCode = ReturnCodes.SUFFICIENT_DB_ROLES_APPROX;
                    // Check whether user has the dbcreator role only
                    sysadmin_SQL = "SELECT 1 WHERE IS_SRVROLEMEMBER( 'dbcreator' ) = 1";
                    cmd = new SqlCommand(sysadmin_SQL, queryConn);
                    result = cmd.ExecuteScalar();
                    if (null == result || (int)result != 1)
                    {
                        exitCode = 250;
                    }
                }
            }
            catch (SqlException ex)
            {
                Logging.LogFileOnlyError(ex);
                exitCode = ReturnCodes.GetSQLErrorCode(ex.Number);
                throw new SCSException(exitCode, exitCode == ReturnCodes.DB_GEN_ERROR ? ex.Message : "", ex.Number);
            }
            finally
            {
                // The extra connection is disposed first, then impersonation is undone; a
                // SecurityException from Undo is logged and thrown as OTHER_ERROR.
                if (roleConn != null)
                    roleConn.Dispose();
                if (impersonationCtx != null)
                {
                    try
                    {
                        impersonationCtx.Undo();
                    }
                    catch (SecurityException ex)
                    {
                        Logging.LogFileOnlyError(ex);
                        throw (new SCSException(ReturnCodes.OTHER_ERROR));
                    }
                }
            }

            Logging.LogFileOnly("Finish CheckWinAuthPermissions.");
            throw new SCSException(exitCode);
        }

        /// <summary>
        /// Returns two parallel arrays for a role: entry i of privileges belongs to entry i of
        /// resources, e.g. Operator pairs resource 1 with 3, 3 with 1, 4 with 1 and 5 with 3. Both
        /// arrays of a role must keep the same length, because SetSCSPrivilegesToUser indexes
        /// privileges by the position in resources. An unknown role sets both to null and throws
        /// UNEXPECTED_PARAMETER.
        /// </summary>
        private static void GetResourcesAndPrivileges(SCS_UserRole role, out int[] resources, out int[] privileges)
        {
            int[] enterpriseAdminRes = { 1, 2, 3, 4, 5, 6, 7 };
            int[] enterpriseAdminPriv = { 7, 1, 3, 1, 3, 3, 3 };
            int[] administratorRes = { 1, 2, 3, 4, 5 };
            int[] administratorPriv = { 7, 1, 1, 1, 3 };
            int[] operatorRes = { 1, 3, 4, 5 };
            int[] operatorPriv = { 3, 1, 1, 3 };
            int[] logViewerRes = { 4 };
            int[] logViewerPriv = { 1 };
            int[] cfgClientRes = { 1, 3, 5 };
            int[] cfgClientPriv = { 3, 1, 3 };

            switch (role)
            {
                case (SCS_UserRole.EnterpriseAdministrator):
                    resources = enterpriseAdminRes;
                    privileges = enterpriseAdminPriv;
                    break;
                case (SCS_UserRole.Administrator):
                    resources = administratorRes;
                    privileges = administratorPriv;
                    break;
                case SCS_UserRole.Operator:
                    resources = operatorRes;
                    privileges = operatorPriv;
                    break;
                case SCS_UserRole.LogViewer:
                    resources = logViewerRes;
                    privileges = logViewerPriv;
                    break;
                case SCS_UserRole.ConfigurationClient:
                    resources = cfgClientRes;
                    privileges = cfgClientPriv;
                    break;
                default:
                    resources = privileges = null;
                    throw new SCSException(ReturnCodes.UNEXPECTED_PARAMETER);
            }
        }


        #endregion
        #region Exported public members
        /// <summary>
        /// Checks whether the specified login exists on the SQL server; throws if it doesn't
        /// </summary>
        /// <param name="userName"></param>
        public void LoginExists(string userName)
        {
            Logging.LogFileOnly("Enter LoginExists");

            // The name is normalized before the empty check, and that normalized form is what gets
            // compared with loginname in master's syslogins.
            userName = Utilities.UserDomainNameToUpper(userName);
            if (string.IsNullOrEmpty(userName))
            {
                Logging.LogErrorCode(ReturnCodes.CLI_NULL_OR_SPACE_VALUE_NOT_SUPPORTED);
                throw new SCSException(ReturnCodes.CLI_NULL_OR_SPACE_VALUE_NOT_SUPPORTED);
            }
            // Opens the shared connection when it is missing or closed, so this can be the first
            // database call made by AddLogin, DropLoginAndUser and DropUser.
            if (dbConn.Connection == null || dbConn.Connection.State == ConnectionState.Closed)
                dbConn.Connect();

            string loginExists_SQL = "USE [master];\n" +
              "SELECT 1 WHERE EXISTS (SELECT 1 FROM syslogins " +
              " WHERE loginname=@userName )";
            SqlCommand cmd = new SqlCommand(loginExists_SQL, dbConn.Connection);
            cmd.Parameters.AddWithValue("@userName", userName);

            // The exception for a missing login is raised inside this try; the SCSException clause
            // rethrows exceptions of that family unchanged instead of letting the last clause turn
            // them into OTHER_ERROR. AddLogin depends on a missing login reaching it as
            // LoginDoesntExistException.
            try
            {
                object result = cmd.ExecuteScalar();
                if (null == result || (int)result != 1)
                    throw new LoginDoesntExistException();
            }
            catch (SCSException)
            {
                throw;
            }
            catch (SqlException ex)
            {
                Logging.LogFileOnlyError(ex);
                int retVal = ReturnCodes.GetSQLErrorCode(ex.Number);
                throw new SCSException(retVal, retVal == ReturnCodes.DB_GEN_ERROR ? ex.Message : "", ex.Number);
            }
            catch (Exception ex)
            {
                Logging.LogFileOnlyError(ex);
                throw new SCSException(ReturnCodes.OTHER_ERROR);
            }
        }
        /// <summary>
        /// Adds a login to the SQL server unless it already exists
        /// </summary>
        /// <param name="newUser"></param>
        public void AddLogin(Credentials newUser)
        {
            Logging.LogFileOnly("Enter AddLogin");
            // A Windows-auth request without a name gets a generated account name built from
            // AMTSCS_, the machine name, the domain and a random string from
            // GenerateRandomStrongPassword(8), plus a random password from the same generator;
            // every other name is normalized. The results are written into newUser, so the caller
            // sees the generated or normalized values.
            if (!newUser.IsSQLAuth && string.IsNullOrEmpty(newUser.Username))
            {
                newUser.Username = "AMTSCS_"
                    + Environment.MachineName + "."
                    + Environment.UserDomainName + "_"
                    + SecureStringUtil.SecureStr2String(RalleNix.Utils.SecurityUtilsUnsafe.GenerateRandomStrongPassword(8));

                newUser.Password = RalleNix.Utils.SecurityUtilsUnsafe.GenerateRandomStrongPassword(8);
            }
            // ignore case on Windows user name
            else
                newUser.Username = Utilities.UserDomainNameToUpper(newUser.Username);

            // An existing login leaves the method with no change; only a missing one leads to
            // RunAddLoginCommand. For Windows accounts a DB_CANNOT_ADD_LOGIN failure is reported
            // as DB_INVALID_WINDOWS_SERVICE_ACCOUNT, while other errors propagate unchanged.
            try
            {
                LoginExists(newUser.Username);
            }
            catch (LoginDoesntExistException)
            {
                try
                {
                    RunAddLoginCommand(newUser);
                }
                catch (SCSException ex)
                {
                    if (ex.Error == ReturnCodes.DB_CANNOT_ADD_LOGIN
                        && !newUser.IsSQLAuth
                        )
                    {
                        Logging.LogError(string.Format("Failed adding {0} to the database, make sure the credentials are correct. "
                            , newUser.Username));
                        throw new SCSException(ReturnCodes.DB_INVALID_WINDOWS_SERVICE_ACCOUNT);
                    }
                    else
                        throw;
                }
            }
        }
        /// <summary>
        /// Drop login and user from sql server
        /// </summary>
        /// <param name="login"></param>
        public void DropLoginAndUser(Credentials login)
        {
            LoginExists(login.Username); // throws exception if doesn't exists
            // if no exception
            RunDropLoginCommand(login.Username);
        }
        /// <summary>
        /// Drop user from database
        /// </summary>
        /// <param name="login"></param>
        public void DropUser(Credentials login)
        {
            LoginExists(login.Username); // throws exception if doesn't exists
            // if no exception
            RemoveUserFromDB(login.Username);
        }
        /// <summary>
        /// Create login and database user with db_owner role and grant permissions to it
        /// </summary>
        /// <param name="scsUser">SCS user credentials</param>
        public void AddSCSUser(Credentials scsUser)
        {
            Logging.LogFileOnly("Enter AddSCSUser");

            // ignore case on Windows user name
            if (!scsUser.IsSQLAuth)
                scsUser.Username = Utilities.UserDomainNameToUpper(scsUser.Username);

            // The order is required: the login must exist before RunAddUserForLoginCommand maps a
            // database user to it, and that user must exist before SetSCSPermissions grants to it.
            AddLogin(scsUser);
            RunAddUserForLoginCommand(scsUser.Username);
            Logging.Log(Properties.Resources.Providing_permissions_to_user___);
            SetSCSPermissions(scsUser);
        }

        public void CheckLoginPermissions()
        {
            // Checks the credentials the connection itself was configured with.
            CheckLoginPermissions(dbConn.ConnParams.credentials);
        }


        public void CheckLoginPermissions(Credentials credentials)
        {
            if (dbConn.Connection == null || dbConn.Connection.State == ConnectionState.Closed)
                dbConn.Connect();

            // For SQL logins CheckSQLAuthPermissions always ends by throwing, so
            // CheckWinAuthPermissions is reached only for Windows credentials; either way this
            // method returns only through an SCSException carrying the result code.
            if (credentials.IsSQLAuth)
                CheckSQLAuthPermissions(credentials);
            CheckWinAuthPermissions(credentials);
        }

        /// <summary>
        /// Verifies the connected principal's membership in the configured database: db_owner, or
        /// all of db_ddladmin, db_datawriter and db_datareader together. It first confirms the
        /// database exists, returns normally when the check passes and throws SCSException with
        /// code 250 otherwise; that exception is not a SqlException, so it bypasses the catch.
        /// </summary>
        public void CheckDBRoles()
        {
            if (dbConn.Connection == null || dbConn.Connection.State == ConnectionState.Closed)
                dbConn.Connect();

            // throws exception if db doesn't exist
            DBOperations dbOper = new DBOperations(dbConn);
            dbOper.DBExists();

            string dbProperties_SQL = "USE [" + EscapeSqlIdentifier(dbConn.ConnParams.DBName) + "];\nSELECT 1 WHERE (IS_MEMBER ('db_owner') = 1 OR " +
                "(IS_MEMBER ('db_ddladmin') = 1 AND " +
                "IS_MEMBER ('db_datawriter') = 1 AND IS_MEMBER ('db_datareader') = 1))";
            SqlCommand cmd = new SqlCommand(dbProperties_SQL, dbConn.Connection);

            try
            {
                object result = cmd.ExecuteScalar();
                if (null == result || (int)result != 1)
                    throw new SCSException(250);
            }

            catch (SqlException ex)
            {
                Logging.LogFileOnlyError(ex);
                int retVal = ReturnCodes.GetSQLErrorCode(ex.Number);
                throw new SCSException(retVal, retVal == ReturnCodes.DB_GEN_ERROR ? ex.Message : "", ex.Number);
            }
        }

        /// <summary>
        /// Same shape as CheckDBRoles but looser: db_ddladmin alone, db_owner alone, or
        /// db_datareader together with db_datawriter is enough. Returns normally on success and
        /// throws code 250 otherwise.
        /// </summary>
        public void CheckDBUserPermissions()
        {
            if (dbConn.Connection == null || dbConn.Connection.State == ConnectionState.Closed)
                dbConn.Connect();

            // throws exception if db doesn't exist
            DBOperations dbOper = new DBOperations(dbConn);
            dbOper.DBExists();

            string dbProperties_SQL = "USE [" + EscapeSqlIdentifier(dbConn.ConnParams.DBName) + "];\nSELECT 1 WHERE (IS_MEMBER ('db_ddladmin') = 1 or " +
                   "IS_MEMBER ('db_owner') = 1 or " +
                   "( IS_MEMBER ('db_datareader') = 1 and IS_MEMBER ('db_datawriter') = 1))";
            SqlCommand cmd = new SqlCommand(dbProperties_SQL, dbConn.Connection);

            try
            {
                object result = cmd.ExecuteScalar();
                if (null == result || (int)result != 1)
                    throw new SCSException(250);
            }

            catch (SqlException ex)
            {
                Logging.LogFileOnlyError(ex);
                int retVal = ReturnCodes.GetSQLErrorCode(ex.Number);
                throw new SCSException(retVal, retVal == ReturnCodes.DB_GEN_ERROR ? ex.Message : "", ex.Number);
            }
        }

        /// <summary>
        /// Grants ALL on the configured database to the user named in the credentials, both names
        /// bracket-escaped. SqlException 15151 is only logged when the name is SA in any letter
        /// case (upper-cased with the invariant culture, so "sa" matches); every other database
        /// error is mapped, and any non-database failure becomes OTHER_ERROR.
        /// </summary>
        public void SetSCSPermissions(Credentials scsUser)
        {
            int version;
            dbConn.GetSqlVersion(out version);
            try
            {
                SqlCommand cmd = new SqlCommand("USE [" + EscapeSqlIdentifier(dbConn.ConnParams.DBName) + "]; GRANT ALL TO [" + EscapeSqlIdentifier(scsUser.Username) + "]", dbConn.Connection);
                cmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                if (ex.Number == 15151
                    && scsUser.Username.ToUpper(CultureInfo.InvariantCulture) == "SA")
                    Logging.LogFileOnlyError(ex);
                else
                {
                    int retVal = ReturnCodes.GetSQLErrorCode(ex.Number);
                    throw new SCSException(retVal, retVal == ReturnCodes.DB_GEN_ERROR ? ex.Message : "", ex.Number);
                }
            }
            catch (Exception ex)
            {
                Logging.LogFileOnlyError(ex);
                throw new SCSException(ReturnCodes.OTHER_ERROR);
            }
        }
        /// <summary>
        /// Give the Windows user the Enterprise Administrator role (Console user)
        /// </summary>
        /// <param name="userName">Windows user name</param>
        public void AddConsoleAdmin(string userName)
        {
            SetSCSPrivilegesToUser(userName, SCS_UserRole.EnterpriseAdministrator);
        }
        /// <summary>
        /// Gives a Windows account the privilege rows of a role in the product tables. The steps
        /// run in a fixed order because each needs the previous result: SID lookup, SID row insert,
        /// user id read-back, then one insert per resource. Each insert is skipped when a row for
        /// that user and resource already exists, so an existing privilege value is kept, not
        /// overwritten. Example: Operator yields four statements, the first inserting (userId, 1,
        /// 3).
        /// </summary>
        public void SetSCSPrivilegesToUser(string userName, SCS_UserRole role)
        {
            Logging.LogFileOnly("Enter SetSCSPrivilegesToUser");
            string sid;
            // get user SID
            GetUserSid(userName, out sid);
            // add user to DB
            InsertUserSidToDB(sid);
            // get UserID
            int userId;
            SidToSCSUserID(sid, out userId);
            // add user privileges
            int[] resources, privileges;
            GetResourcesAndPrivileges(role, out resources, out privileges);
            // One SqlCommand is reused for every resource, with only its text changing per
            // iteration; the ids are integers, so they are concatenated into the SQL directly.
            SqlCommand command = new SqlCommand();
            String command_SQL = "USE [" + EscapeSqlIdentifier(dbConn.ConnParams.DBName) + "];\n";
            for (int i = 0; i < resources.Length; i++)
            {
                string insertPrivilege_SQL = command_SQL + "IF NOT EXISTS ( SELECT 1 FROM [dbo].[csti_privileges] "
                    + " WHERE user_id= " + userId + " AND resource_id=" + resources[i] + ")"
                     + "INSERT INTO [dbo].[csti_privileges] (user_id,resource_id,privilege) VALUES ("
                     + userId + "," + resources[i] + "," + privileges[i] + ")";
                command.CommandText = insertPrivilege_SQL;
                command.Connection = dbConn.Connection;
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    Logging.LogFileOnlyError(ex);
                    int retVal = ReturnCodes.GetSQLErrorCode(ex.Number);
                    throw new SCSException(retVal, retVal == ReturnCodes.DB_GEN_ERROR ? ex.Message : "", ex.Number);
                }
            }
        }

        #region Methods for version 6 upgrade
        /// <summary>
        /// Reads every row of csto_user_roles in the configured database into a new DataTable.
        /// dtUsers stays null when the table has no rows, so callers have to check for null before
        /// passing it on to SetSCS6Users.
        /// </summary>
        public void GetSCSUsers(out DataTable dtUsers)
        {
            Logging.LogFileOnly("Enter GetSCSUsers");
            dtUsers = null;
            if (dbConn.Connection == null || dbConn.Connection.State == ConnectionState.Closed)
                dbConn.Connect(true);

            string getSCSUserList_SQL = "USE [" + EscapeSqlIdentifier(dbConn.ConnParams.DBName) + "]\nSELECT * FROM [dbo].[csto_user_roles]";
            SqlCommand cmd = new SqlCommand(getSCSUserList_SQL, dbConn.Connection);

            SqlDataReader dr = null;
            try
            {
                dr = cmd.ExecuteReader();
                if (dr.HasRows == true)
                {
                    dtUsers = new DataTable();
                    dtUsers.Load(dr);
                }
            }
            catch (SqlException ex)
            {
                Logging.LogFileOnlyError(ex);
                int retVal = ReturnCodes.GetSQLErrorCode(ex.Number);
                throw new SCSException(retVal, retVal == ReturnCodes.DB_GEN_ERROR ? ex.Message : "", ex.Number);
            }
            catch (Exception ex)
            {
                Logging.LogFileOnlyError(ex);
                throw new SCSException(202);
            }
            finally
            {
                if (dr != null && !dr.IsClosed)
                    dr.Close();
            }
        }
        /// <summary>
        /// Replays stored role assignments: each row's user_id is taken as the account name for
        /// SetSCSPrivilegesToUser and its role_id string picks the role. Rows for ADMIN and rows
        /// with an unrecognized role are skipped. The first failure, including an SCSException from
        /// the privilege step, is logged, replaced by OTHER_ERROR and ends the loop, so rows
        /// processed earlier keep their privileges.
        /// </summary>
        public void SetSCS6Users(DataTable dtUsers)
        {
            foreach (DataRow dr in dtUsers.Rows)
            {
                try
                {
                    // get user
                    string userName = dr["user_id"].ToString();
                    if (userName == "ADMIN")
                        continue;
                    // get user role
                    string userRoleStr = dr["role_id"].ToString();
                    SCS_UserRole scsUserRole;
                    switch (userRoleStr)
                    {
                        case "CSR_SYSTEM":
                            scsUserRole = SCS_UserRole.EnterpriseAdministrator;
                            break;
                        case "CSR_ADMINISTRATOR":
                            scsUserRole = SCS_UserRole.Administrator;
                            break;
                        case "CSR_OPERATOR":
                            scsUserRole = SCS_UserRole.Operator;
                            break;
                        case "CSR_LOG_VIEWER":
                            scsUserRole = SCS_UserRole.LogViewer;
                            break;
                        case "CSR_CONFIG_CLIENT":
                            scsUserRole = SCS_UserRole.ConfigurationClient;
                            break;
                        default:
                            // not for SCS
                            continue; // with the next user
                    }
                    // add privileges for user
                    Logging.Log(string.Format(Properties.Resources.Setting_permissions_to_user___0___role___1_, userName, userRoleStr));
                    SetSCSPrivilegesToUser(userName, scsUserRole);
                }
                catch (Exception ex)
                {
                    Logging.LogFileOnlyError(ex);
                    throw new SCSException(ReturnCodes.OTHER_ERROR);
                }
            }
        }
        #endregion
        #endregion
    }
}
