/*
 * Manages one SQL Server database over a shared connection: it checks whether the database exists,
 * creates it from embedded scripts and drops it again when creation fails, reads and compares the
 * stored version, runs upgrade scripts, checks upgrade status and permissions, and reads older
 * data in pages for migration. Every method uses the static dbConn, and the constructors and
 * CreateDBOperation replace it, so all instances work on whichever connection was set last.
 * GetDBVersion must run before the migration readers, because it sets scsVersion and dbVersionNum,
 * and those pick the table layout. SQL errors are turned into SCSException codes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using System.Threading;
using DBToolErrors;

namespace DatabaseUtils
{
    public class DBOperations
    {
        /// <summary>
        /// Holds the version read by the most recent GetDBVersion call on any instance, because the
        /// field is static. It stays null until that first call, so GetSCSVersion and the version
        /// text returned by the second constructor both depend on GetDBVersion having run.
        /// </summary>
        private static Version scsVersion;
        private const string SYNCHRONIZATION = "Synchronization";
        /// <summary>
        /// Shared by all instances and replaced as a whole by the first constructor and by
        /// LoadDBConnectionParams. It is passed to SqlUtils by ref, so those helpers can swap it.
        /// DBExists, DropDB, RunGetDBVersionCmd, GetADIntegration and CheckUpgradeStatus build
        /// SqlCommands on dbConn.Connection directly.
        /// </summary>
        public static DBConnection dbConn;
        /// <summary>
        /// Version gate for the migration readers. Values below 480 take the 7.x table layout, 480
        /// and above the newer one, and 453 splits 7.0 from 7.1 to 7.9 in getProfiles. It starts at
        /// 400 and GetDBVersion sets it from the version it reads.
        /// </summary>
        private int dbVersionNum = 400;
        /// <summary>
        /// Returns a copy of the static version from the last GetDBVersion call. The field is null
        /// before that call, so GetDBVersion, CompareDBVersion or the second constructor has to run
        /// first.
        /// </summary>
        public static Version GetSCSVersion()
        {
            return (Version)scsVersion.Clone();
        }

        /// <summary>
        /// Adopts a connection made elsewhere as the shared static one, which replaces the
        /// connection every other instance was using. Neither scsVersion nor dbVersionNum is read
        /// here. dbVersionNum therefore stays at 400, and the migration readers take the 7.x branch
        /// until GetDBVersion is called.
        /// </summary>
        public DBOperations(DBConnection dbConnection)
        {
            dbConn = dbConnection;
        }

        /// <summary>
        /// Builds a connection from the server, database and credentials, reads the stored version
        /// without requiring any particular value, and returns it as major.minor text; for example,
        /// a stored 9.0 comes back as 9.0.
        /// </summary>
        public DBOperations(string serverName, string DBName, string username, SecureString password, out string DBVersion)
        {
            // compare is false, so CreateDBOperation only reads the version and does not demand
            // 521. The call also replaces the static dbConn with a connection to this database.
            CreateDBOperation(serverName, DBName, username, password,false);
            GetDBVersion();                        
            // Version.ToString prints only the two parts that GetDBVersion gave it, for example
            // 8.1, with no build or revision part.
            DBVersion = scsVersion.ToString();
            Logging.Log("DBOperations. SCSVersion = " + scsVersion.ToString());
        }

        // Escapes a name so it can be placed inside [ ] in a SQL statement
        internal static string EscapeIdentifier(string name)
        {
            // Doubling each closing bracket keeps the name inside its brackets. For example, a]b
            // becomes a]]b, which SQL Server reads back as a]b. A null name is returned as null.
            return name == null ? null : name.Replace("]", "]]");
        }

        /// <summary>
        /// Returns normally only when the database named in the shared connection parameters exists
        /// on the server. It throws DBDoesntExistException when the database is absent, and
        /// SCSException for an unsupported server version or a mapped SQL error. The batch starts
        /// with USE master on the shared connection, so afterwards the session's current database
        /// is master.
        /// </summary>
        public void DBExists()
        {
            Logging.LogFileOnly("Enter DBExists");
            
            // Opens the shared connection only when none exists or it is closed; any other state
            // is used as it is. The same connection then serves both the server version lookup and
            // the query.
            if (dbConn.Connection == null || (dbConn.Connection.State == ConnectionState.Closed))
                dbConn.Connect();

            int sqlMajorVersion;
            // The server's major version decides which catalog view the query reads.
            dbConn.GetSqlVersion(out sqlMajorVersion);
            
            String sqlCommand = "USE master;" + '\n' + "SELECT 1 WHERE EXISTS (SELECT 1 FROM ";
            
            // A major version above the SQL Server 2000 constant reads sys.sysdatabases. A version
            // equal to that constant reads the older sysdatabases. Anything lower is rejected
            // before any query runs.
            if (sqlMajorVersion > SqlUtils.SQL_SERVER_2000_VERSION)
                sqlCommand += "sys.";
            else if (sqlMajorVersion != SqlUtils.SQL_SERVER_2000_VERSION)
            {
                Logging.LogFileOnly("Leave DBExists, exit code: " + SCSException.ERR_UNSUPPORTED_SQL);
                throw new SCSException(SCSException.ERR_UNSUPPORTED_SQL);
            }
            
            // The batch switches to master and selects 1 only when a row with that name exists, so
            // the scalar result is either 1 or null.
            sqlCommand += "sysdatabases WHERE name=@dbName";
            sqlCommand += ");";
            
            SqlCommand cmd = new SqlCommand(sqlCommand, dbConn.Connection);
            // The name is passed as a parameter instead of being spliced into the text. A null
            // name is sent as an empty string rather than as a null parameter value.
            cmd.Parameters.AddWithValue("@dbName", (object)dbConn.ConnParams.DBName ?? string.Empty);
            
            try
            {
                object result = cmd.ExecuteScalar();

                // ExecuteScalar returns null when no row comes back, which is the not-found case.
                // The unboxing cast to int holds because SELECT 1 yields an int.
                if (result == null || (int)result != 1)
                {
                    throw new DBDoesntExistException();
                }
            }
            catch (SqlException ex)
            {
                Logging.LogFileOnlyError(ex);
                // The SQL error number is mapped to a tool error code. The server's message is
                // kept only when the mapping falls back to the generic ERR_SQL_EXCEPTION, and the
                // raw number goes with the exception in every case.
                int error = DBToolErrors.ReturnCodes.GetSQLErrorCode(ex.Number);
                throw new SCSException(error, (error == SCSException.ERR_SQL_EXCEPTION) ? ex.Message : "", ex.Number);
            }
        }
        
        /// <summary>
        /// Undoes a partly built database by dropping it through DropDB and then removing the
        /// RCSStorageFileName file. A drop failure reported as SCSException is logged and
        /// swallowed, so the caller's own exception is the one that surfaces. The file removal sits
        /// in finally, so it runs whether the drop worked or not.
        /// </summary>
        private void CreateDBRollback()
        {
            Logging.LogError(string.Format(DatabaseUtils.Properties.Resources.Create_DB_rollback_started_dropping___0__, dbConn.ConnParams.DBName));
            try
            {
                // DropDB returns without error when the database was never created, so a failure
                // in the very first script still passes through here without raising a second
                // error.
                DropDB();
                Logging.Log(DatabaseUtils.Properties.Resources.Create_DB_rollback_finished_successfully);
            }
            catch (SCSException e)
            {
                // Only SCSException is swallowed here. The caller rethrows its own exception
                // afterwards, so a failed drop shows up only in this log line.
                Logging.LogError(DatabaseUtils.Properties.Resources.Create_DB_rollback_failed + e.Message);
            }
            finally
            {
                // The delete runs only when the file exists. Any exception it raises is logged and
                // not rethrown, so this cleanup does not replace the error being handled.
                if (File.Exists(CertificateCreator.Instance.RCSStorageFileName))
                {
                    try
                    {
                        File.Delete(CertificateCreator.Instance.RCSStorageFileName);
                    }
                    catch
                    {
                        Logging.Log(string.Format(DatabaseUtils.Properties.Resources.Failed_To_Delete_The_File_Specified, CertificateCreator.Instance.RCSStorageFileName));
                    }
                }
            }
        }

        /// <summary>
        /// Sends the collected lines as one batch joined with newlines, then empties the list for
        /// the next batch. An empty list is skipped, so consecutive GO lines, or a file ending in
        /// GO, send nothing. An SCSException triggers one retry after a second. A second failure
        /// escapes before Clear, so the caller still holds the failing lines for its log.
        /// </summary>
        private void ExecuteBatch(ref List<String> commands, bool setInitialCatalog)
        {
            if (commands.Count <= 0)
                return;
            try
            {
                SqlUtils.ExecuteSQL(ref dbConn, String.Join("\n", commands.ToArray()), setInitialCatalog);
            }
            catch (SCSException) // try again
            {
                // Waits one second before the single retry. Only SCSException is retried; any
                // other exception leaves at once.
                Thread.Sleep(1000);
                SqlUtils.ExecuteSQL(ref dbConn, String.Join("\n", commands.ToArray()), setInitialCatalog);
            }
            commands.Clear();
        }

        /// <summary>
        /// Runs an embedded script resource line by line. Lines are collected until a GO line and
        /// then sent as a batch through ExecuteBatch, and whatever follows the last GO is sent at
        /// the end. Two placeholders are filled from the connection parameters before a line is
        /// stored. On an SCSException, the file name, the unsent batch and the message are logged,
        /// and the exception is rethrown.
        /// </summary>
        private void ProcessSQLFile(string fileName)
        {
            Logging.LogFileOnly(DatabaseUtils.Properties.Resources.Parsing_file__ + fileName);
            // setInit starts true and can only turn false. Once any line mentions create database,
            // every later batch in this file, including the final one, runs with setInitialCatalog
            // false.
            bool setInit = true;
            List<String> commands = new List<string>();
            try
            {
                Logging.LogFileOnly(DatabaseUtils.Properties.Resources.Executing_file__ + fileName);
                // The resource name is the fixed prefix plus fileName; for example, builddb.sql is
                // looked up as DatabaseUtils.Resources.builddb.sql. The using block closes the
                // reader on every exit path, including the rethrow below.
                using (StreamReader fileStream = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("DatabaseUtils.Resources." + fileName)))
                {
                    String input;
                    
                    while ((input = fileStream.ReadLine()) != null)
                    {
                        // A line beginning with --# is echoed to the log as progress text without
                        // its three marker characters, so '--# Creating tables' logs 'Creating
                        // tables'. The line is still added to the batch further down, where SQL
                        // Server treats it as a comment.
                        if (input.StartsWith("--#"))
                        {
                            Logging.Log(input.Remove(0, 3).Trim());
                        }

                        // $(db_name) is replaced with the raw database name, and $(scs_version)
                        // with the connection's version wrapped in single quotes, so a version 9.0
                        // is written as '9.0'. The substitution happens before the GO test, so a
                        // placeholder can never turn a line into a separator.
                        input = input.Replace("$(db_name)", dbConn.ConnParams.DBName);
                        input = input.Replace("$(scs_version)", "'" + dbConn.ConnParams.dbVersion + "'");
                        // setting init catalog to a Database in the middle of script is prohibited, hence commands using create database should be executed
                        // separately from connecting to a Database
                        setInit = setInit && !input.ToLower().Contains("create database");
                        // A line counts as a batch separator when its first whitespace-separated
                        // token, after semicolons become spaces, is GO in any letter case. 'GO'
                        // and 'go;' qualify, but 'GOTO x' does not. A line with leading spaces
                        // yields an empty first token, so it is kept as SQL.
                        if (input.Replace(';', ' ').Split()[0].Equals("GO", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // The GO line itself never joins a batch. It only flushes the lines
                            // collected before it, using the setInit value as it stands at that
                            // moment.
                            ExecuteBatch(ref commands, setInit);
                        }
                        else
                        {
                            commands.Add(input);
                        }
                    }
                    // Sends any lines after the last GO, or the whole file when it has no GO at
                    // all.
                    ExecuteBatch(ref commands, setInit);
                }
            }
            catch (SCSException e)
            {
                // commands still holds the batch that failed, because ExecuteBatch clears the list
                // only after success. Those lines are joined with newlines in the log entry.
                Logging.LogFileOnly(string.Format(DatabaseUtils.Properties.Resources.Error_in_file___0__Command___1___Exception_Details__2_, fileName, String.Join("\n", commands.ToArray()), e.Message));
                throw;
            }
        }

        /// Executes command that returns single value (version composed from two int's)
        public void RunGetDBVersionCmd(string sqlCommand, out int majorVersion, out int minorVersion)
        {
            // Runs one scalar query expected to return text such as '8.1' and parses the first two
            // dot-separated parts: '8.1' gives 8 and 1, and '9.0.3' gives 9 and 0. Null or empty
            // text, and parts that fail to parse, throw ERR_UNKNOWN_DB_VERSION. Text with no dot
            // fails on the second index and, like any other non-SQL exception, becomes
            // ERR_UNEXPECTED. SQL errors are mapped as in DBExists.
            majorVersion = 0;
            minorVersion = 0;
            // The query runs on dbConn.Connection as it stands, and this method does not open it.
            // GetDBVersion sends its USE statement first when the connection is null or closed.
            SqlCommand cmd = new SqlCommand(sqlCommand, dbConn.Connection);
            try
            {
                object result = cmd.ExecuteScalar();
                // The cast to string assumes a text column. A non-text value, including DBNull for
                // a NULL cell, raises InvalidCastException, which the last handler turns into
                // ERR_UNEXPECTED.
                if (result != null && (string)result != String.Empty)
                {
                    String[] dbVersion = (result as string).Split('.');
                    try
                    {
                        // Int32.Parse throws FormatException for text such as 'x', which is
                        // handled just below. It throws OverflowException for values beyond the
                        // int range, and that falls through to the general handler.
                        majorVersion = Int32.Parse(dbVersion[0]);
                        minorVersion = Int32.Parse(dbVersion[1]);

                        Logging.Log("RunGetDBVersionCmd. Major is " + dbVersion[0] + " Minor is " + dbVersion[1]);
                    }
                    catch (FormatException fe)
                    {
                        Logging.LogFileOnlyError(fe);
                        Logging.Log("RunGetDBVersionCmd. 1. Throwing ERR_UNKNOWN_DB_VERSION (400)");
                        // A FormatException becomes the unknown-version code rather than the
                        // unexpected-error code, so a non-numeric value is reported the same way
                        // as a missing one.
                        throw new SCSException(SCSException.ERR_UNKNOWN_DB_VERSION);
                    }
                }
                else
                {
                    Logging.Log("RunGetDBVersionCmd. 2. Throwing ERR_UNKNOWN_DB_VERSION (400)");
                    throw new SCSException(SCSException.ERR_UNKNOWN_DB_VERSION);
                }
            }
            catch (SqlException ex)
            {
                Logging.LogFileOnlyError(ex);
                int error = DBToolErrors.ReturnCodes.GetSQLErrorCode(ex.Number);
                // Mapped as in DBExists. An invalid-object-name result here is what lets
                // GetDBVersion move on to the next, older table.
                throw new SCSException(error, (error == SCSException.ERR_SQL_EXCEPTION) ? ex.Message : "", ex.Number);
            }
            catch (SCSException)
            {
                // Rethrown unchanged so that the ERR_UNKNOWN_DB_VERSION raised above is not caught
                // by the Exception handler below and relabelled ERR_UNEXPECTED. This handler must
                // stay ahead of that one.
                throw;
            }
            catch (Exception ex)
            {
                Logging.LogFileOnlyError(ex);
                // Everything else, such as InvalidCastException, IndexOutOfRangeException or
                // OverflowException from the parsing above, is logged and reported as
                // ERR_UNEXPECTED.
                throw new SCSException(SCSException.ERR_UNEXPECTED);
            }

        }
        
        /// <summary>
        /// Finds which settings table the database has by trying three version queries, from the
        /// newest layout to the oldest. It keeps the first one that answers and stores the result
        /// in the static scsVersion and in dbVersionNum. A missing table moves the search on to the
        /// next query. A missing table on the last query, or any other error, ends the search with
        /// an exception and leaves both fields unchanged.
        /// </summary>
        public void GetDBVersion()
        {
            // The order matters: the first query that succeeds wins, so a database that holds both
            // settings tables is read from global_settings.
            String[] versionCmd = { "SELECT configuration_value FROM [dbo].[global_settings] WHERE configuration_name = 'scs_version'",    //DB Version 8.0, 8.1, 9,0
                                      "SELECT configuration_value FROM [dbo].[csti_global_settings] WHERE configuration_name = 'scs_version'",    //DB Version 7
                                      "SELECT configuration_value FROM [dbo].[csti_configuration] WHERE configuration_name = 'db_version'"    //DB version 4.0 - 6.0
            };
            int majorVersion = 0, minorVersion = 0;
            
            // Each query is prefixed with USE on the escaped name. It therefore reads the target
            // database whatever the session's current one is, for example after DBExists has
            // switched the session to master.
            string sqlCommandBase = "USE [" + EscapeIdentifier(dbConn.ConnParams.DBName) + "];" + '\n';

            // When the connection is null or closed, the USE statement is first sent through
            // SqlUtils.ExecuteSQL, which takes dbConn by reference. The raw SqlCommands below then
            // read dbConn.Connection as that call left it.
            if (dbConn.Connection == null || dbConn.Connection.State == ConnectionState.Closed)
            {
                SqlUtils.ExecuteSQL(ref dbConn, sqlCommandBase);
            }

            foreach (String command in versionCmd)
            {
                try
                {
                    // The USE prefix and one query run as a single batch. Both outputs are
                    // overwritten by each attempt, so they end with the values from the query that
                    // succeeded.
                    RunGetDBVersionCmd(sqlCommandBase + command, out majorVersion, out minorVersion);
                }
                catch (SCSException e)
                {
                    // Only the invalid-object-name code, meaning the table is absent in this
                    // layout, moves on to the next query. Any other SCSException, such as a login
                    // or parse failure, stops the search at once.
                    if(e.Error == SCSException.ERR_INVALID_OBJECT_NAME) //invalid object name
                    {
                        // The comparison is by text. The three queries differ, so this matches
                        // only the last one, where no older layout remains and the version is
                        // reported as unknown.
                        if (command.Equals(versionCmd[versionCmd.Length - 1]))
                        {
                            throw new SCSException(SCSException.ERR_UNKNOWN_DB_VERSION);
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        throw;
                    }
                }
                // Reached only after a query has succeeded. break keeps that result and stops the
                // older-layout queries from running.
                break;
            }
            
            // Built from the two parsed numbers only, so a stored 9.0.3 is held as 9.0.
            scsVersion = new Version(majorVersion, minorVersion);
            // Maps the version onto one integer. Below major 10 the value is 400 + major*10 +
            // minor; from 10 on it is 500 + (major-10)*10 + minor. For example, 8.1 gives 481, 9.0
            // gives 490, 10.2 gives 502 and 12.1 gives 521. Values of 480 and above send the
            // migration readers to the newer tables.
            dbVersionNum = 400 + majorVersion * 10 + minorVersion;
            if (majorVersion >= 10)
                dbVersionNum = 500 + (majorVersion - 10) * 10 + minorVersion;
            Logging.Log("GetDBVersion(): Current version = " + scsVersion.ToString());
        }

        //Migration phase 1:
        /*******************************************************
         * majorVersion 6 - read old db config table
         * majorVersion 8, 9, 10 - read new db config table
         * *****************************************************/
        public void getServiceSettings(string majorVersion, out DataTable dt) {
            // Loads up to 100 configuration name/value rows for migration and chooses the table
            // from the major version given as text. '6' reads csti_global_settings, and '7' is
            // refused as incompatible. '8', '9' and any other text, including '10', read
            // global_settings. dt stays null when an exception leaves before LoadTable fills it.
            dt = null;
            string sqlCommandBase = "USE [" + EscapeIdentifier(dbConn.ConnParams.DBName) + "];" + '\n';

            // As in GetDBVersion, a null or closed connection first gets the USE statement through
            // SqlUtils.ExecuteSQL. Each query below repeats the USE in its own batch.
            if (dbConn.Connection == null || dbConn.Connection.State == ConnectionState.Closed)
            {
                SqlUtils.ExecuteSQL(ref dbConn, sqlCommandBase);
            }
            switch (majorVersion)
            {
                case "6":
                    //query old settings table
                    SqlUtils.LoadTable(ref dbConn, sqlCommandBase + "\r\n" +
                    "SELECT TOP 100 [configuration_name], [configuration_value] FROM [dbo].[csti_global_settings]", out dt);
                    break;
                case "7":
                    // '7' throws INCOMPATIBLE_DATABASE_VERSION before any query runs, leaving dt
                    // null.
                    throw new SCSException(SCSException.INCOMPATIBLE_DATABASE_VERSION);
                case "8":
                case "9":
                    SqlUtils.LoadTable(ref dbConn, sqlCommandBase + "\r\n" +
                    "SELECT TOP 100 [configuration_name], [configuration_value] FROM [dbo].[global_settings]", out dt);
                    break;
                // The default branch reads global_settings just like '8' and '9', so '10' and any
                // unexpected text, including an empty one, take this path.
                default:
                    SqlUtils.LoadTable(ref dbConn, sqlCommandBase + "\r\n" +
                    "SELECT TOP 100 [configuration_name], [configuration_value] FROM [dbo].[global_settings]", out dt);
                    break;
            }
        }

        // Throws SCSException(ERR_ACTIVE_SERVERS_ON_DB) if there is an active server on the database
        private void CheckActiveSCS5Servers()
        {
            string sqlCommand = "SELECT 1 "
                                + "WHERE DATEDIFF(SECOND,"
                                + " (SELECT TOP 1 [time] FROM [dbo].[csti_service_heartbeat] ORDER BY [time] DESC),"
                                + " GETUTCDATE()) < (SELECT [configuration_value] FROM [dbo].[csti_configuration]"
                                + " WHERE [configuration_name] = N'heartbeat_period' AND [configuration_conf]=N'1')";
            int recordsCount = 0;
            try
            {
                SqlUtils.ExecuteSQLGetInt(ref dbConn, sqlCommand, out recordsCount);
            }
            catch (UnexpectedQueryResultException)
            {
                if (recordsCount == 1)
                {
                    throw new SCSException(SCSException.ERR_ACTIVE_SERVERS_ON_DB);
                }
                throw;
            }
            if (recordsCount == 1)
            {
                throw new SCSException(SCSException.ERR_ACTIVE_SERVERS_ON_DB);
            }
        }
        
        /// <summary>
        /// Lists server sessions with sp_who from master and stops at the first session whose
        /// database name equals the target name, ignoring case. It records that host and its
        /// session id in servers and throws DBInUseException. It returns normally with an empty
        /// table when no session uses the database. Because servers is an out parameter, the
        /// caller's variable already holds the table when the exception leaves. Other failures
        /// while reading rows become ERR_UNEXPECTED.
        /// </summary>
        private void GetActiveServers(out Hashtable servers)
        {            
            servers = null;

            Logging.Log(DatabaseUtils.Properties.Resources.Getting_active_servers_on_database_ + dbConn.ConnParams.DBName);

            string sqlCommand = "USE master";
            DataTable table = null;
            
            // USE master moves this session off the target database, so this connection does not
            // appear in the sp_who rows as one of its users.
            SqlUtils.ExecuteSQL(ref dbConn, sqlCommand);
            // sp_who returns one row per server session. The loop reads the hostname, loginame,
            // dbname and spid columns by name.
            SqlUtils.LoadTable(ref dbConn, "sp_who", out table);

            // Created only after sp_who has loaded, so a failure there leaves servers null for the
            // caller.
            servers = new Hashtable();
            
            try
            {
                foreach (DataRow row in table.Rows)
                {
                    // Values are trimmed before use, so trailing spaces in the returned columns
                    // neither prevent a match nor end up in the hashtable key.
                    String hostName = row["hostname"].ToString().Trim();
                    String login = row["loginame"].ToString().Trim();
                    String dbName = row["dbname"].ToString().Trim();
                    String spid = row["spid"].ToString().Trim();

                    // Both sides are lower-cased with the invariant culture, so 'MyDb' matches
                    // 'mydb' whatever the machine's culture.
                    if (dbName.ToLower(CultureInfo.InvariantCulture).Equals(dbConn.ConnParams.DBName.ToLower(CultureInfo.InvariantCulture)) && !servers.ContainsKey(hostName) )
                    {
                        Logging.LogError(string.Format(DatabaseUtils.Properties.Resources.Found_server___0__With_login_name___1_, hostName, login));
                        servers.Add(hostName, spid);

                        // Throwing inside the loop means at most one session is recorded. The
                        // handler below lets this exception pass unchanged, while other errors are
                        // mapped.
                        throw new DBInUseException();
                    }
                }
            }
            catch (DBInUseException)
            {
                // Passed through unchanged so that the caller can tell a database in use apart
                // from failures, which the next handler maps to ERR_UNEXPECTED.
                throw;
            }
            catch (Exception e)
            {
                Logging.LogFileOnlyError(e);
                throw new SCSException(SCSException.ERR_UNEXPECTED);
            }
        }

        /// <summary>
        /// Drops a # temp table of this session if one exists, so the CREATE TABLE statements that
        /// follow do not fail on a name left by an earlier call. For example, '#connpass' is
        /// checked with OBJECT_ID('tempdb..#connpass'). The name is placed into the text as it is
        /// given.
        /// </summary>
        private void DropTempTable(string tableName)
        {
            string sqlCommand = "IF EXISTS (SELECT * FROM tempdb..sysobjects WHERE id=OBJECT_ID('tempdb.." + tableName + "')) DROP TABLE " + tableName + ";";
            SqlUtils.ExecuteSQL(ref dbConn, sqlCommand);
        }

        /// <summary>
        /// Drops the target database if it exists. The existence check decides between a quiet
        /// return and the drop. Utilities.LockDBSingleUser is then called on the database, and DROP
        /// DATABASE runs from master. An absent database is logged and treated as done. Other check
        /// failures and SQL errors surface as SCSException.
        /// </summary>
        public void DropDB()
        {
            Logging.LogFileOnly("Enter DropDB");

            Logging.Log(DatabaseUtils.Properties.Resources.Trying_to_detect_database___);
            try
            {
                DBExists();
            }
            catch (DBDoesntExistException e)
            {
                // DBDoesntExistException is caught before SCSException, so a missing database ends
                // the method normally instead of being rethrown.
                Logging.Log(ReturnCodes.GetErrorMessage(e.Error));
                return;
            }
            catch (SCSException e)
            {
                // Other check failures, such as an unsupported server version or a mapped SQL
                // error, are logged and rethrown without attempting the drop.
                Logging.LogFileOnly("Leave DropDB, exit code: " + e.Error);
                throw;
            }

            Logging.Log(DatabaseUtils.Properties.Resources.Locking_database_for_single_user___);
            // Runs before the drop, on the connection that DBExists opened if it was closed; the
            // DROP command below uses the same connection.
            Utilities.LockDBSingleUser(dbConn.ConnParams.DBName, dbConn.Connection, true);
      
            // The batch starts with USE master because SQL Server does not drop the database a
            // session is currently using. The name goes through EscapeIdentifier, so a name a]b is
            // written as [a]]b].
            string sqlCommand = "USE master;";
            sqlCommand += "DROP DATABASE [";
            sqlCommand += EscapeIdentifier(dbConn.ConnParams.DBName);
            sqlCommand += "];";

            SqlCommand cmd = new SqlCommand(sqlCommand, dbConn.Connection);
            
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                Logging.LogFileOnlyError(ex);
                // SQL errors are mapped as in DBExists. Any other exception is logged and reported
                // as ERR_UNEXPECTED.
                int error = DBToolErrors.ReturnCodes.GetSQLErrorCode(ex.Number);
                throw new SCSException(error, (error == SCSException.ERR_SQL_EXCEPTION) ? ex.Message : "", ex.Number);
            }
            catch (Exception ex)
            {
                Logging.LogFileOnlyError(ex);
                throw new SCSException(SCSException.ERR_UNEXPECTED);
            }
        }

        /// <summary>
        /// Creates the database from three embedded scripts in a fixed order: builddb.sql, then
        /// buildtables.sql, then fillinitdata.sql. It refuses to run when the database already
        /// exists, deleting the RCSStorageFileName file and throwing ERR_DB_ALREADY_EXIST. When any
        /// script fails with SCSException, the partly built database is dropped and the file
        /// removed before the error is rethrown.
        /// </summary>
        public void BuildDB()
        {
            Logging.LogFileOnly("Enter BuildDB");
            
            Logging.Log("Checking if database already exist...");

            bool dbExists = true;
            try
            {
                DBExists();
            }
            catch (SCSException)
            {
                // Any SCSException from the check counts as "does not exist", including an
                // unsupported server version or a mapped SQL error, so those cases also go on to
                // the build scripts.
                dbExists = false;
            }
            if (dbExists)
            {
                // Attempt to delete the key files from the disk
                try
                {
                    // File.Delete does not throw for a missing file. Other errors here are
                    // swallowed, so the already-exists error below is the one reported.
                    File.Delete(CertificateCreator.Instance.RCSStorageFileName);
                    Logging.Log(DatabaseUtils.Properties.Resources.Delete_key_file);
                }
                catch { }
                // Throw exception : Database already exist
                throw new SCSException(SCSException.ERR_DB_ALREADY_EXIST);
            }
            
            try
            {
                Logging.Log(DatabaseUtils.Properties.Resources.Attempting_to_create_db___);
                // Each call throws SCSException when a batch fails twice. That jumps to the
                // rollback below, and the later scripts never run.
                ProcessSQLFile("builddb.sql");
                Logging.Log(DatabaseUtils.Properties.Resources.Succeeded_);

                Logging.Log(DatabaseUtils.Properties.Resources.Attempting_to_create_SCS_database_schema___);
                ProcessSQLFile("buildtables.sql");
                Logging.Log(DatabaseUtils.Properties.Resources.Succeeded_);

                Logging.Log(DatabaseUtils.Properties.Resources.Filling_database_with_initial_data___);
                ProcessSQLFile("fillinitdata.sql");
                Logging.Log(DatabaseUtils.Properties.Resources.Succeeded_);
            }
            catch (SCSException) // Rollback. Delete the database + Delete the key file
            {
                // Drops the database and removes the file. Its own drop errors are logged rather
                // than thrown, so the rethrow below reports the script failure.
                CreateDBRollback();
                try
                {
                    File.Delete(CertificateCreator.Instance.RCSStorageFileName);
                    Logging.Log(DatabaseUtils.Properties.Resources.Delete_key_file);
                }
                catch { }
                // throw; rethrows the script's SCSException with its original stack after the
                // rollback and file removal.
                throw;
            }
        }

        public void UpgradeVersionInDB10Onwards()
        {
            // Runs one embedded script through ProcessSQLFile, batch by batch. A failing batch is
            // logged with the file name, and its SCSException reaches the caller. Batches that
            // already ran are not rolled back.
            ProcessSQLFile("UpgradeDBVersionString10Onwards.sql");
        }

        public void Upgrade9to10()
        {
            // Same pattern for the 9.0 to 10.0 script: batches run in file order and stop at the
            // first one that fails twice.
            ProcessSQLFile("UpgradeDB9.0to10.0.sql");
        }

        /// <summary>
        /// A version with minor 0, such as 8.0, runs the 8.0 to 8.1 script and then the 8.1 to 9.0
        /// script. Any other minor, such as 8.1, runs only the second script. When both run, they
        /// run in that order.
        /// </summary>
        public void Upgrade8to9(Version currentVersion)
        {
            if (currentVersion.Minor == 0)
                ProcessSQLFile("UpgradeDB8.0to8.1.sql");
            ProcessSQLFile("UpgradeDB8.1to9.0.sql");
        }        

        /// <summary>
        /// Disconnects only when a connection exists and is not closed, so calling this twice, or
        /// before connecting, does nothing.
        /// </summary>
        public void Disconnect()
        {
            if (dbConn.Connection != null && (dbConn.Connection.State != ConnectionState.Closed))
                dbConn.Disconnect();
        }

        /// <summary>
        /// Reads the stored version and, for versions from 5.0 up to but not including 6.1, runs
        /// ProfileValidation. It fails when any finding is reported, from critical down to info.
        /// Versions outside that range pass, with ProfileErrors left null. Every exception inside,
        /// including the validation failure itself and connection errors, leaves as
        /// ERR_PROFILE_VALIDATION_FAILED.
        /// </summary>
        public void ValidateProfiles(out Hashtable ProfileErrors)
        {
            try
            {
                ProfileErrors = null;
                if (dbConn.Connection == null || (dbConn.Connection.State == ConnectionState.Closed))
                    dbConn.Connect(false);            

                GetDBVersion();
                // Version comparison is numeric, part by part: 5.0 and 6.0 are validated, while
                // 6.1 and 4.9 are skipped.
                if (scsVersion >= new Version("5.0") && scsVersion < new Version("6.1"))
                {
                    ProfileValidation validation = new ProfileValidation(dbConn, scsVersion.ToString());
                    validation.ValidateProfiles();
                    // Set before the throw below. As an out parameter, it is already visible to
                    // the caller when ERR_PROFILE_VALIDATION_FAILED arrives.
                    ProfileErrors = validation.ProfileErrors;
                    if (validation.HasCritical || validation.HasError || validation.HasWarning || validation.HasInfo)
                    {
                        throw new SCSException(SCSException.ERR_PROFILE_VALIDATION_FAILED);
                    }
                }
            }
            catch (Exception)
            {
                // Every exception from the try ends here with this one code, and the original
                // exception is not attached.
                throw new SCSException(SCSException.ERR_PROFILE_VALIDATION_FAILED);
            }
        }

        /// <summary>
        /// Reads the stored version, maps it to the same single integer GetDBVersion uses, and
        /// throws when it differs from versionToCompare. The thrown SCSException carries the mapped
        /// version itself as its error code; for example, a 9.0 database checked against 521 throws
        /// with 490. Results above 521 or below 401 are first replaced with ERR_UNKNOWN_DB_VERSION.
        /// </summary>
        public void CompareDBVersion(int versionToCompare, bool bIgnoreMinor)
        {
            GetDBVersion();
            Logging.Log("CompareDBVersion: dbversion is " + scsVersion.ToString());
            int dbVersionNumComparable = 400 + scsVersion.Major * 10 + scsVersion.Minor;
            // Same formula as in GetDBVersion, but keyed on the Version value instead of the major
            // number: 10.0 gives 500 and 11.3 gives 513.
            if (scsVersion >= new Version("10.0"))
                dbVersionNumComparable = 500 + (scsVersion.Major - 10) * 10 + scsVersion.Minor;
            Logging.Log("CompareDBVersion. " + dbVersionNumComparable.ToString());
            // Under this formula 401 is 4.1 and 521 is 12.1. Outside that span the value becomes
            // ERR_UNKNOWN_DB_VERSION, which the log text in RunGetDBVersionCmd gives as 400; this
            // also covers 4.0, which maps to 400.
            if (dbVersionNumComparable > 521 || dbVersionNumComparable < 401) 
                dbVersionNumComparable = SCSException.ERR_UNKNOWN_DB_VERSION;

            if (dbVersionNumComparable != versionToCompare)
                throw new SCSException(dbVersionNumComparable);                       
        }

        /// <summary>
        /// Throws DBInUseException when a session uses the target database, and returns normally
        /// otherwise. It relies on GetActiveServers filling the out table before throwing; that
        /// method adds an entry before its only DBInUseException, so the rethrow follows. Other
        /// exceptions, such as ERR_UNEXPECTED or SQL failures, are not caught here.
        /// </summary>
        public void CheckActiveServers()
        {
            Hashtable activeServers = null;

            try
            {
                GetActiveServers(out activeServers);
            }
            catch (DBInUseException)
            {
                if (activeServers.Count != 0)
                    throw;
            }
        }


        /// <summary>
        /// Returns one page of up to 1000 device rows, in amt_id order and starting after pos, for
        /// migrating the 7.x layout. With dbVersionNum below 480, a call with pos 0 first rebuilds
        /// the staging table #tmp_rg_xx_csti_amts and its helpers in the session, and later calls
        /// page through that same table. The pos 0 call must therefore come first, on the same
        /// session. At 480 and above nothing is read, and dt stays null.
        /// </summary>
        public void getAMTs(out DataTable dt, ulong pos)
        {
            dt = null;
            string sqlCommandBase = "USE [" + EscapeIdentifier(dbConn.ConnParams.DBName) + "];" + '\n';
            // Sent as its own statement, so the session stays on the target database for the dbo
            // and # statements that follow.
            SqlUtils.ExecuteSQL(ref dbConn, sqlCommandBase);

            // Below 480 means versions before 8.0 by GetDBVersion's formula. The field is 400
            // until GetDBVersion runs, so this branch is also taken when that method has not been
            // called.
            if (dbVersionNum < 480) //DB versions 7 to 7.9
            {
                // Only the first page builds the staging data. Later pages read the table as it
                // was built then, so rows added to the source tables in the meantime are not seen.
                if (pos == 0)
                {
                    // Drops leftovers from an earlier first-page call in the same session, because
                    // each CREATE TABLE below would fail on an existing # name.
                    DropTempTable("#connpass");
                    DropTempTable("#connaddr");
                    DropTempTable("#connpass2");
                    DropTempTable("#connaddr2");
                    DropTempTable("#tmp_rg_xx_csti_amts");

                    // #connpass and #connaddr hold per-device values from csti_connections that
                    // differ from csti_amts. Each gets a clustered index on uuid, the key that the
                    // later GROUP BY and joins use.
                    SqlUtils.ExecuteSQL(ref dbConn, "CREATE TABLE #connpass(" +
                        "uuid [char](32) COLLATE DATABASE_DEFAULT NOT NULL, " +
                        "admin_password [nvarchar](256) COLLATE DATABASE_DEFAULT NOT NULL);");
                    SqlUtils.ExecuteSQL(ref dbConn, "CREATE CLUSTERED INDEX [tconnpassidx]" +
                        " ON #connpass(" +
                        "uuid);");
                    SqlUtils.ExecuteSQL(ref dbConn, "CREATE TABLE #connaddr(" +
                        "uuid [char](32) COLLATE DATABASE_DEFAULT NOT NULL, " +
                        "addr [nvarchar](256) COLLATE DATABASE_DEFAULT NOT NULL);");
                    SqlUtils.ExecuteSQL(ref dbConn, "CREATE CLUSTERED INDEX [tconnaddridx]" +
                        " ON #connaddr(" +
                        "uuid);");
                    // #connpass2 and #connaddr2 take one row per uuid, with a failed and a new
                    // value. Unlike the other columns, the new value may be NULL.
                    SqlUtils.ExecuteSQL(ref dbConn, "CREATE TABLE #connpass2(" +
                        "uuid [char](32) COLLATE DATABASE_DEFAULT NOT NULL, " +
                        "failed_admin_password [nvarchar](256) COLLATE DATABASE_DEFAULT NOT NULL, " +
                        "new_admin_password [nvarchar](256) COLLATE DATABASE_DEFAULT);");
                    SqlUtils.ExecuteSQL(ref dbConn, "CREATE CLUSTERED INDEX [tconnpass2idx]" +
                        " ON #connpass2(" +
                        "uuid);");
                    SqlUtils.ExecuteSQL(ref dbConn, "CREATE TABLE #connaddr2(" +
                        "uuid [char](32) COLLATE DATABASE_DEFAULT NOT NULL, " +
                        "failed_host_fqdn [nvarchar](256) COLLATE DATABASE_DEFAULT NOT NULL, " +
                        "new_host_fqdn [nvarchar](256) COLLATE DATABASE_DEFAULT);");
                    SqlUtils.ExecuteSQL(ref dbConn, "CREATE CLUSTERED INDEX [tconnadd2ridx]" +
                        " ON #connaddr2(" +
                        "uuid);");

                    // Collects admin passwords from connections that differ from the device's
                    // stored one, skipping the literal 'admin', for devices whose certainty or
                    // presence is non-zero. DISTINCT keeps one row per uuid and password pair.
                    SqlUtils.ExecuteSQL(ref dbConn,
                        "INSERT INTO " +
                        " #connpass (uuid, admin_password) \r\n" +
                        "SELECT DISTINCT [c].[uuid], [c].[admin_password]\r\n" +
                        "FROM [dbo].[csti_connections] AS [c], [dbo].[csti_amts] AS [a]\r\n" +
                        "WHERE [a].[uuid] = [c].[uuid]\r\n" +
                        "AND   ([a].[certainty] != 0 OR [a].[presence] != 0)\r\n" +
                        "AND   [c].[admin_password] != 'admin'\r\n" +
                        "AND   [c].[admin_password] != [a].[admin_password];");
                    string temp = "INSERT INTO " +
                    " #connaddr (uuid, addr ) \r\n" +
                    "SELECT DISTINCT [c].[uuid], [c].[address]\r\n" +
                    "FROM [dbo].[csti_connections] AS [c], [dbo].[csti_amts] AS [a]\r\n" +
                    "WHERE [a].[uuid] = [c].[uuid]\r\n" +
                    "AND   ([a].[certainty] != 0 OR [a].[presence] != 0)\r\n" +
                    "AND   [c].[address] != [a].[fqdn]\r\n" +
                    "AND   [c].[address] != [a].[ip]\r\n" +
                    //check for ip
                    "AND   ([c].[address] NOT LIKE N'%_%.%_%.%_%.%_%' OR [c].[address] LIKE N'%.%.%.%.%' OR [c].[address] LIKE N'%[^0-9.]%')";
                    SqlUtils.ExecuteSQL(ref dbConn, temp);
                    // The second pass adds IPv4-shaped addresses, but only for devices that the
                    // first pass gave no address. A name-like address therefore wins over an
                    // IP-shaped one for the same uuid.
                    temp = "INSERT INTO " +
                    " #connaddr (uuid, addr ) \r\n" +
                    "SELECT DISTINCT [c].[uuid], [c].[address]\r\n" +
                    "FROM [dbo].[csti_connections] AS [c], [dbo].[csti_amts] AS [a]\r\n" +
                    "WHERE [a].[uuid] = [c].[uuid]\r\n" +
                    "AND   ([a].[certainty] != 0 OR [a].[presence] != 0)\r\n" +
                    "AND   [c].[address] != [a].[fqdn]\r\n" +
                    "AND   [c].[address] != [a].[ip]\r\n" +
                    "AND   ([c].[address] LIKE N'%_%.%_%.%_%.%_%' AND " + 
                    //check for ip
                    " [c].[address] NOT LIKE N'%.%.%.%.%' AND " + 
                    " [c].[address] NOT LIKE N'%[^0-9.]%')\r\n" + 
                    // check whether value is already got inserted
                    "AND NOT EXISTS (SELECT 1 FROM #connaddr where #connaddr.uuid = [c].[uuid])"; 
                    SqlUtils.ExecuteSQL(ref dbConn, temp);

                    // MIN becomes the failed value and MAX the new one, so with two distinct
                    // values the order is set by text comparison: 'abc' and 'xyz' give failed
                    // 'abc' and new 'xyz'. With one value, both columns hold it. With three or
                    // more, the middle values are dropped.
                    SqlUtils.ExecuteSQL(ref dbConn, "INSERT INTO #connpass2(uuid, failed_admin_password, new_admin_password)\r\n" +
                        "SELECT uuid, MIN(admin_password), MAX(admin_password) FROM #connpass GROUP BY uuid;");
                    // Same MIN and MAX rule for addresses, one row per uuid.
                    SqlUtils.ExecuteSQL(ref dbConn, "INSERT INTO #connaddr2(uuid, failed_host_fqdn, new_host_fqdn)\r\n" +
                        "SELECT uuid, MIN(addr), MAX(addr) FROM #connaddr GROUP BY uuid");

                    // Staging table in the newer device layout. amt_id is a fresh identity
                    // starting at 1 and serves as the paging key; it is not the source table's id.
                    SqlUtils.ExecuteSQL(ref dbConn, "CREATE TABLE #tmp_rg_xx_csti_amts\r\n" +
                    "(\r\n" +
                    "  [amt_id] [int] IDENTITY(1,1) NOT NULL,\r\n" +
                    "  [uuid] [nchar] (36) NOT NULL,\r\n" +
                    "  [amt_version] [nvarchar] (20) NULL,\r\n" +
                    "  [amt_sku] [int] NULL,\r\n" +
                    "  [profile_instance_id] [int] NULL,\r\n" +
                    "  [profile_id] [int] NULL,\r\n" +
                    "  [admin_user] [nvarchar] (32) NULL,\r\n" +
                    "  [admin_password] [nvarchar] (256) NULL,\r\n" +
                    "  [mebx_password] [nvarchar] (256) NULL,\r\n" +
                    "  [rfb_password] [nchar] (8) NULL,\r\n" +
                    "  [ad_object_password] [nvarchar] (256) NULL,\r\n" +
                    "  [adou] [nvarchar] (256) NULL,\r\n" +
                    "  [ad_obj_type] [int] NULL,\r\n" +
                    "  [host_fqdn] [nvarchar] (256) NULL,\r\n" +
                    "  [amt_fqdn] [nvarchar] (256) NULL,\r\n" +
                    "  [host_ip] [nvarchar] (32) NULL,\r\n" +
                    "  [amt_ip] [nvarchar] (32) NULL,\r\n" +
                    "  [configuration_type] [int] NULL,\r\n" +
                    "  [psk_id] [int] NULL,\r\n" +
                    "  [me_enabled_apps] [int] NULL,\r\n" +
                    "  [configuration_status] [int] NULL,\r\n" +
                    "  [connection_status] [int] NULL,\r\n" +
                    "  [error_status] [int] NULL,\r\n" +
                    "  [config_time] [datetime] NULL,\r\n" +
                    "  [last_connection_time] [datetime] NULL,\r\n" +
                    "  [active_operation_id] [int] NULL,\r\n" +
                    "  [otp] [varbinary] (32) NULL,\r\n" +
                    "  [next_operation_time] [datetime] NULL,\r\n" +
                    "  [new_amt_version] [nvarchar] (20) NULL,\r\n" +
                    "  [new_amt_sku] [int] NULL,\r\n" +
                    "  [new_profile_instance_id] [int] NULL,\r\n" +
                    "  [new_admin_user] [nvarchar] (32) NULL,\r\n" +
                    "  [new_admin_password] [nvarchar] (256) NULL,\r\n" +
                    "  [new_mebx_password] [nvarchar] (256) NULL,\r\n" +
                    "  [new_adou] [nvarchar] (256) NULL,\r\n" +
                    "  [new_ad_obj_type] [int] NULL,\r\n" +
                    "  [new_host_fqdn] [nvarchar] (256) NULL,\r\n" +
                    "  [new_amt_fqdn] [nvarchar] (256) NULL,\r\n" +
                    "  [new_host_ip] [nvarchar] (32) NULL,\r\n" +
                    "  [new_amt_ip] [nvarchar] (32) NULL,\r\n" +
                    "  [new_configuration_type] [int] NULL,\r\n" +
                    "  [new_pid] [nchar] (9) NULL,\r\n" +
                    "  [new_pki_hash] [nvarchar] (128) NULL,\r\n" +
                    "  [new_configuration_status] [int] NULL,\r\n" +
                    "  [failed_profile_instance_id] [int] NULL,\r\n" +
                    "  [failed_adou] [nvarchar] (256) NULL,\r\n" +
                    "  [failed_ad_obj_type] [int] NULL,\r\n" +
                    "  [failed_host_fqdn] [nvarchar] (256) NULL,\r\n" +
                    "  [failed_amt_fqdn] [nvarchar] (256) NULL,\r\n" +
                    "  [failed_admin_user] [nvarchar] (32) NULL,\r\n" +
                    "  [failed_admin_password] [nvarchar] (256) NULL,\r\n" +
                    "  [failed_mebx_password] [nvarchar] (256) NULL,\r\n" +
                    "  [crypto_enabled] [bit] NOT NULL,\r\n" +
                    "  [tls_mode] [int] NULL,\r\n" +
                    "  [cert_expiry_date] [datetime] NULL\r\n" +
                    ")");

                    // Copies every csti_amts row into the staging table, mapping values on the
                    // way. The 32-character uuid gains dashes in 8-4-4-4-12 groups. sku 1 becomes
                    // 0, 2 becomes 1, and others become 2. profile_id 1 becomes NULL.
                    // configuration_type is 1 for version 2 and 2 otherwise, and an empty pid
                    // becomes a NULL psk_id. The left joins add the otp, the pid map entry, and
                    // the new and failed passwords from #connpass2, leaving NULL where nothing
                    // matches.
                    SqlUtils.ExecuteSQL(ref dbConn,
                        "INSERT INTO #tmp_rg_xx_csti_amts(\r\n" +
                        "  --[amt_id],\r\n" +
                        "  [uuid],\r\n" +
                        "  [amt_version],\r\n" +
                        "  [amt_sku],\r\n" +
                        "  [profile_instance_id],\r\n" +
                        "  [profile_id],\r\n" +
                        "  [admin_user],\r\n" +
                        "  [admin_password],\r\n" +
                        "  [mebx_password],\r\n" +
                        "  [rfb_password],\r\n" +
                        "  [ad_object_password],\r\n" +
                        "  [adou],\r\n" +
                        "  [ad_obj_type],\r\n" +
                        "  [host_fqdn],\r\n" +
                        "  [amt_fqdn],\r\n" +
                        "  [host_ip],\r\n" +
                        "  [amt_ip],\r\n" +
                        "  [configuration_type],\r\n" +
                        "  [psk_id],\r\n" +
                        "  [me_enabled_apps],\r\n" +
                        "  [configuration_status],\r\n" +
                        "  [connection_status],\r\n" +
                        "  [error_status],\r\n" +
                        "  [config_time],\r\n" +
                        "  [last_connection_time],\r\n" +
                        "  [active_operation_id],\r\n" +
                        "  [otp],\r\n" +
                        "  [next_operation_time],\r\n" +
                        "  [new_amt_version],\r\n" +
                        "  [new_amt_sku],\r\n" +
                        "  [new_profile_instance_id],\r\n" +
                        "  [new_admin_user],\r\n" +
                        "  [new_admin_password],\r\n" +
                        "  [new_mebx_password],\r\n" +
                        "  [new_adou],\r\n" +
                        "  [new_ad_obj_type],\r\n" +
                        "  [new_host_fqdn],\r\n" +
                        "  [new_amt_fqdn],\r\n" +
                        "  [new_host_ip],\r\n" +
                        "  [new_amt_ip],\r\n" +
                        "  [new_configuration_type],\r\n" +
                        "  [new_pid],\r\n" +
                        "  [new_pki_hash],\r\n" +
                        "  [new_configuration_status],\r\n" +
                        "  [failed_profile_instance_id],\r\n" +
                        "  [failed_adou],\r\n" +
                        "  [failed_ad_obj_type],\r\n" +
                        "  [failed_host_fqdn],\r\n" +
                        "  [failed_amt_fqdn],\r\n" +
                        "  [failed_admin_user],\r\n" +
                        "  [failed_admin_password],\r\n" +
                        "  [failed_mebx_password],\r\n" +
                        "  [crypto_enabled],\r\n" +
                        "  [tls_mode],\r\n" +
                        "  [cert_expiry_date]\r\n" +
                        ")\r\n" +
                        "SELECT\r\n" +
                        "  --[a].[amt_id],  -- [amt_id]\r\n" +
                        "  SUBSTRING([a].[uuid], 1, 8) + N'-' +\r\n" +
                        "    SUBSTRING([a].[uuid], 9, 4) + N'-' +\r\n" +
                        "    SUBSTRING([a].[uuid], 13, 4) + N'-' +\r\n" +
                        "    SUBSTRING([a].[uuid], 17, 4) + N'-' +\r\n" +
                        "    SUBSTRING([a].[uuid], 21, 12), -- [uuid]\r\n" +
                        "  [a].[amt_full_version],  -- [amt_version]\r\n" +
                        "  CASE [a].[sku] WHEN 1 THEN 0 WHEN 2 THEN 1 ELSE 2 END,  -- [amt_sku]\r\n" +
                        "  CASE [a].[profile_id] WHEN 1 THEN NULL ELSE [a].[profile_id] END,  -- [profile_instance_id]\r\n" +
                        "  CASE [a].[profile_id] WHEN 1 THEN NULL ELSE [a].[profile_id] END,  -- [profile_id]\r\n" +
                        "  'Admin',  -- [admin_user]\r\n" +
                        "  [a].[admin_password],  -- [admin_password]\r\n" +
                        "  [a].[MEBx_password],  -- [mebx_password]\r\n" +
                        "  SUBSTRING([a].[kvm_rfb_password], 1, 8),  -- [rfb_password]\r\n" +
                        "  NULL,  -- [ad_object_password]\r\n" +
                        "  [a].[addn],  -- [adou]\r\n" +
                        "  [a].[ad_obj_type],  -- [ad_obj_type]\r\n" +
                        "  [a].[fqdn],  -- [host_fqdn]\r\n" +
                        "  [a].[fqdn],  -- [amt_fqdn]\r\n" +
                        "  [a].[ip],  -- [host_ip]\r\n" +
                        "  [a].[ip],  -- [amt_ip]\r\n" +
                        "  CASE [a].[version] WHEN 2 THEN 1 ELSE 2 END, -- [configuration_type]\r\n" +
                        "  NULLIF([a].[pid], ''),  -- [psk_id]\r\n" +
                        "  [a].[me_enabled_apps],  -- [me_enabled_apps]\r\n" +
                        "  CASE [a].[status] \r\n" +
                        "       WHEN 'P' THEN \r\n" +
                        "       \t    CASE [a].[certainty]\r\n" +
                        "\t    \t WHEN 0 THEN \r\n" +
                        "\t\t     CASE [a].[presence]\r\n" +
                        "\t\t     \t  WHEN 0 THEN 3\r\n" +
                        "\t\t\t  ELSE 9\r\n" +
                        "\t\t     END\r\n" +
                        "\t\t WHEN 8 THEN 9\r\n" +
                        "\t\t WHEN 1 THEN 9\r\n" +
                        "\t\t WHEN 2 THEN 7\r\n" +
                        "\t\t WHEN 4 THEN 7\r\n" +
                        "\t\t ELSE 0\r\n" +
                        "\t    END\r\n" +
                        "       WHEN 'U' THEN \r\n" +
                        "       \t    CASE [a].[certainty]\r\n" +
                        "\t    \t WHEN 0 THEN \r\n" +
                        "\t\t     CASE [a].[presence]\r\n" +
                        "\t\t     \t  WHEN 0 THEN 1\r\n" +
                        "\t\t\t  ELSE 7\r\n" +
                        "\t\t     END\r\n" +
                        "\t\t WHEN 8 THEN 4\r\n" +
                        "\t\t WHEN 1 THEN 4\r\n" +
                        "\t\t WHEN 2 THEN 7\r\n" +
                        "\t\t WHEN 4 THEN 7\r\n" +
                        "\t\t ELSE 0\r\n" +
                        "\t    END\r\n" +
                        "       WHEN 'I' THEN 4\r\n" +
                        "       ELSE 0 \r\n" +
                        "  END,  -- [configuration_status]\r\n" +
                        "  CASE [a].[presence]\r\n" +
                        "\tWHEN 0 THEN 0 ELSE 1\r\n" +
                        "  END,  -- [connection_status]\r\n" +
                        "  NULL,  -- [error_status]\r\n" +
                        "  [a].[provisioning_time],  -- [config_time]\r\n" +
                        "  [a].[last_connection_date],  -- [last_connection_time]\r\n" +
                        "  NULL,  -- [active_operation_id]\r\n" +
                        "  CONVERT([varbinary](32), [au].[otp]),  -- [otp]\r\n" +
                        "  CASE\r\n" +
                        "    WHEN ([a].[certainty] = 0 AND [a].[presence] = 0)\r\n" +
                        "      OR  [a].[last_connection_date] > DATEADD(d, -90, GETUTCDATE())\r\n" +
                        "        THEN DATEADD(hh, CAST(CAST(NEWID() AS BINARY(2)) AS INT)/288+48, GETUTCDATE()) -- a random time between 48 hrs and 336 hours in future\r\n" +
                        "\tELSE NULL\r\n" +
                        "  END,  -- [next_operation_time]\r\n" +
                        "  NULL,  -- [new_amt_version]\r\n" +
                        "  NULL,  -- [new_amt_sku]\r\n" +
                        "  NULL,  -- [new_profile_instance_id]\r\n" +
                        "  NULL,  -- [new_admin_user]\r\n" +
                        "  [cp].[new_admin_password],  -- [new_admin_password]\r\n" +
                        "  NULL,  -- [new_mebx_password]\r\n" +
                        "  NULL,  -- [new_adou]\r\n" +
                        "  NULL,  -- [new_ad_obj_type]\r\n" +
                        "  NULL,  -- [new_host_fqdn]\r\n" +
                        "  NULL,  -- [new_amt_fqdn]\r\n" +
                        "  [a].[ip],  -- [new_host_ip]\r\n" +
                        "  [a].[ip],  -- [new_amt_ip]\r\n" +
                        "  NULL,  -- [new_configuration_type]\r\n" +
                        "  [pm].[pid],  -- [new_pid]\r\n" +
                        "  NULL,  -- [new_pki_hash]\r\n" +
                        "  NULL,  -- [new_configuration_status]\r\n" +
                        "  NULL,  -- [failed_profile_instance_id]\r\n" +
                        "  NULL,  -- [failed_adou]\r\n" +
                        "  NULL,  -- [failed_ad_obj_type]\r\n" +
                        "  NULL,  -- [failed_host_fqdn]\r\n" +
                        "  NULL,  -- [failed_amt_fqdn]\r\n" +
                        "  'Admin',  -- [failed_admin_user]\r\n" +
                        "  [cp].[failed_admin_password],  -- [failed_admin_password]\r\n" +
                        "  NULL,  -- [failed_mebx_password]\r\n" +
                        "  1,  -- [crypto_enabled]\r\n" +
                        "  [a].[tls_mode], -- [tls_mode]\r\n" +
                        "  [a].[cert_expiry_date] -- [cert_expiry_date]\r\n" +
                        "FROM [dbo].[csti_amts] AS [a]\r\n" +
                        "  LEFT OUTER JOIN [dbo].[csti_authorization] AS [au]\r\n" +
                        "    ON [a].[uuid] = [au].[uuid]\r\n" +
                        "  LEFT OUTER JOIN [dbo].[csti_pid_map] AS [pm]\r\n" +
                        "    ON [a].[pid] = [pm].[id]\r\n" +
                        "  LEFT OUTER JOIN #connpass2 AS [cp]\r\n" +
                        "    ON [a].[uuid] = [cp].uuid\r\n" +
                        "  LEFT OUTER JOIN #connaddr2 AS [ca]\r\n" +
                        "    ON [a].[uuid] = [ca].uuid");

                    // The insert above set next_operation_time to now plus 48 hours plus a random
                    // 0 to 227 hours, for devices with certainty and presence both 0 or with a
                    // connection in the last 90 days, and to NULL otherwise. The random part is
                    // two random bytes (0 to 65535) integer-divided by 288. This update moves the
                    // time to 30 days before the earliest certificate expiry when that point falls
                    // before now plus 48 hours and the expiry is less than 90 days past. Without
                    // such a certificate, COALESCE keeps the earlier value.
                    SqlUtils.ExecuteSQL(ref dbConn, 
                        "\r\nUPDATE #tmp_rg_xx_csti_amts\r\n" +
                        "SET  #tmp_rg_xx_csti_amts.[next_operation_time] = (" +
                            "\r\n    SELECT COALESCE(MIN(DATEADD(d, -30, [dbo].[csti_amt_certificates].[expiration_date])), #tmp_rg_xx_csti_amts.[next_operation_time]) " +
                            "\r\n    FROM  [dbo].[csti_amt_certificates]" +
                            "\r\n    WHERE [dbo].[csti_amt_certificates].[amt_id] = #tmp_rg_xx_csti_amts.[amt_id]" +
                            "\r\n    AND   [dbo].[csti_amt_certificates].[expiration_date] IS NOT NULL" +
                            "\r\n    AND   DATEADD(d, -30, [dbo].[csti_amt_certificates].[expiration_date]) < DATEADD(hh, 48, GETUTCDATE())" +
                            "\r\n    AND   [dbo].[csti_amt_certificates].[expiration_date] > DATEADD(dd, -90, GETUTCDATE())" +
                        "\r\n)");

                    // For devices listed in csti_uuid_maps with a profile in csti_profiles,
                    // matched on the dashed uuid, this update sets new_adou and the new and failed
                    // fqdn columns from the map. It fills adou, amt_fqdn and host_fqdn only where
                    // they are empty or NULL. It swaps ad_obj_type 1 and 2 and turns anything else
                    // into 0, and it turns configuration_status 1 into 10. Status 1 came from 'U'
                    // with certainty and presence both 0, so such devices end at 10.
                    SqlUtils.ExecuteSQL(ref dbConn, 
                        "\r\nUPDATE #tmp_rg_xx_csti_amts" +
                        "\r\nSET #tmp_rg_xx_csti_amts.[new_adou] = [um].[addn]," +
                        "\r\n    #tmp_rg_xx_csti_amts.[adou] = COALESCE(NULLIF(#tmp_rg_xx_csti_amts.[adou], ''), [um].[addn])," +
                        "\r\n    #tmp_rg_xx_csti_amts.[ad_obj_type] = CASE [a].[ad_obj_type]" +
                        "\r\n    \t\t\t\t\t\t\tWHEN 1 THEN 2" +
                        "\r\n\t\t\t\t\t\t\tWHEN 2 THEN 1" +
                        "\r\n\t\t\t\t\t\t\tELSE 0" +
                        "\r\n\t\t\t\t\t\tEND," +
                        "\r\n\t#tmp_rg_xx_csti_amts.[failed_ad_obj_type] = CASE [a].[ad_obj_type]" +
                        "\r\n\t\t\t\t\t\t\t\tWHEN 1 THEN 2" +
                        "\r\n\t\t\t\t\t\t\t\tWHEN 2 THEN 1" +
                        "\r\n\t\t\t\t\t\t\t\tELSE 0" +
                        "\r\n\t\t\t\t\t\t\t   END," +
                        "\r\n\t#tmp_rg_xx_csti_amts.[new_amt_fqdn] = [um].[fqdn]," +
                        "\r\n    #tmp_rg_xx_csti_amts.[new_host_fqdn] = [um].[fqdn]," +
                        "\r\n    #tmp_rg_xx_csti_amts.[failed_amt_fqdn] = [um].[fqdn]," +
                        "\r\n    #tmp_rg_xx_csti_amts.[failed_host_fqdn] = [um].[fqdn]," +
                        "\r\n    #tmp_rg_xx_csti_amts.[amt_fqdn] = COALESCE(NULLIF(#tmp_rg_xx_csti_amts.[amt_fqdn], ''), [um].[fqdn])," +
                        "\r\n    #tmp_rg_xx_csti_amts.[host_fqdn] = COALESCE(NULLIF(#tmp_rg_xx_csti_amts.[host_fqdn], ''), [um].[fqdn])," +
                        "\r\n    #tmp_rg_xx_csti_amts.[configuration_status] =\r\n" +
                        "          CASE #tmp_rg_xx_csti_amts.[configuration_status] WHEN 1 THEN 10 ELSE #tmp_rg_xx_csti_amts.[configuration_status] END\r\n" +
                        "FROM [dbo].[csti_uuid_maps] AS [um] \r\nJOIN [dbo].[csti_amts] AS [a] \r\nON [um].[uuid] = [a].[uuid] \r\nJOIN [dbo].[csti_profiles] AS [p]\r\nON [p].[profile_id] = [um].[profile_id]\r\n" +
                        "WHERE SUBSTRING([a].[uuid], 1, 8) + N'-' +\r\n    " +
                        "SUBSTRING([a].[uuid], 9, 4) + N'-' +\r\n    " +
                        "SUBSTRING([a].[uuid], 13, 4) + N'-' +\r\n    " +
                        "SUBSTRING([a].[uuid], 17, 4) + N'-' +\r\n    " +
                        "SUBSTRING([a].[uuid], 21, 12) = #tmp_rg_xx_csti_amts.[uuid]");

                    // 5357 Verify psk_ids and remove invalid ones.
                    SqlUtils.ExecuteSQL(ref dbConn,
                        "\r\n            UPDATE #tmp_rg_xx_csti_amts\r\n" +
                        "SET #tmp_rg_xx_csti_amts.[psk_id] = NULL\r\n" +
                        "WHERE  #tmp_rg_xx_csti_amts.[psk_id] NOT IN (\r\n" +
                        "  SELECT  [id] FROM [dbo].[csti_pid_map]\r\n" +
                        ")");

                    //We want to insert csti_uuid_maps without the corresponding csti_amts record as well.
                    SqlUtils.ExecuteSQL(ref dbConn,
                        "\r\nINSERT INTO #tmp_rg_xx_csti_amts(\r\n" +
                        "  [uuid],\r\n" +
                        "  [profile_id],\r\n" +
                        "  [configuration_status],\r\n" +
                        "  [new_profile_instance_id],\r\n" +
                        "  [new_adou],\r\n" +
                        "  [new_host_fqdn],\r\n" +
                        "  [new_amt_fqdn],\r\n" +
                        "  [new_configuration_type],\r\n" +
                        "  [failed_profile_instance_id],\r\n" +
                        "  [failed_adou],\r\n" +
                        "  [failed_ad_obj_type],\r\n" +
                        "  [failed_host_fqdn],\r\n" +
                        "  [failed_amt_fqdn],\r\n" +
                        "  [crypto_enabled]\r\n" +
                        ")\r\n" +
                        "SELECT SUBSTRING([uuid], 1, 8) + N'-' + SUBSTRING([uuid], 9, 4) + N'-' + \r\n       " +
                        "SUBSTRING([uuid], 13, 4) + N'-' + SUBSTRING([uuid], 17, 4) + N'-' +\r\n       " +
                        "SUBSTRING([uuid], 21, 12), --  [uuid]\r\n" +
                        "  [profile_id], --    [profile_id]\r\n" +
                        "  10,  --  [configuration_status],\r\n" +
                        "  NULLIF([profile_id], 0), --    [new_profile_instance_id]\r\n" +
                        "  [addn], --  [new_adou],\r\n" +
                        "  [fqdn], --  [new_host_fqdn],\r\n" +
                        "  [fqdn], --  [new_amt_fqdn],\r\n" +
                        "  0, --  [new_configuration_type],\r\n" +
                        "  [profile_id], --  [failed_profile_instance_id],\r\n" +
                        "  [addn],  --  [failed_adou]\r\n" +
                        "  0, --  [failed_ad_obj_type],\r\n" +
                        "  [fqdn], --  [failed_amt_fqdn],\r\n" +
                        "  [fqdn], --  [failed_host_fqdn],\r\n" +
                        "  1 --  [crypto_enabled]\r\n" +
                        "FROM [dbo].[csti_uuid_maps]\r\n" +
                        "WHERE [uuid] NOT IN (SELECT [uuid] FROM [dbo].[csti_amts])");
                }

                // Reads the next page: up to 1000 rows with amt_id above pos, in amt_id order.
                // Passing the largest amt_id of the previous page continues the scan, so pos 0
                // reads ids 1 to 1000 and pos 1000 reads the next ones. Before this read, the
                // first-page build also cleared psk_id values absent from csti_pid_map and added
                // rows, with configuration_status 10, for uuids found only in csti_uuid_maps.
                SqlUtils.LoadTable(ref dbConn, 
                    "SELECT TOP 1000\r\n" +
                    "  [amt_id],\r\n" +
                    "  [uuid],\r\n" +
                    "  [amt_version],\r\n" +
                    "  [amt_sku],\r\n" +
                    "  [profile_instance_id],\r\n" +
                    "  [profile_id],\r\n" +
                    "  [admin_user],\r\n" +
                    "  [admin_password],\r\n" +
                    "  [mebx_password],\r\n" +
                    "  [rfb_password],\r\n" +
                    "  [ad_object_password],\r\n" +
                    "  [adou],\r\n" +
                    "  [ad_obj_type],\r\n" +
                    "  [host_fqdn],\r\n" +
                    "  [amt_fqdn],\r\n" +
                    "  [host_ip],\r\n" +
                    "  [amt_ip],\r\n" +
                    "  [configuration_type],\r\n" +
                    "  [psk_id],\r\n" +
                    "  [me_enabled_apps],\r\n" +
                    "  [configuration_status],\r\n" +
                    "  [connection_status],\r\n" +
                    "  [error_status],\r\n" +
                    "  [config_time],\r\n" +
                    "  [last_connection_time],\r\n" +
                    "  [active_operation_id],\r\n" +
                    "  [otp],\r\n" +
                    "  [next_operation_time],\r\n" +
                    "  [new_amt_version],\r\n" +
                    "  [new_amt_sku],\r\n" +
                    "  [new_profile_instance_id],\r\n" +
                    "  [new_admin_user],\r\n" +
                    "  [new_admin_password],\r\n" +
                    "  [new_mebx_password],\r\n" +
                    "  [new_adou],\r\n" +
                    "  [new_ad_obj_type],\r\n" +
                    "  [new_host_fqdn],\r\n" +
                    "  [new_amt_fqdn],\r\n" +
                    "  [new_host_ip],\r\n" +
                    "  [new_amt_ip],\r\n" +
                    "  [new_configuration_type],\r\n" +
                    "  [new_pid],\r\n" +
                    "  [new_pki_hash],\r\n" +
                    "  [new_configuration_status],\r\n" +
                    "  [failed_profile_instance_id],\r\n" +
                    "  [failed_adou],\r\n" +
                    "  [failed_ad_obj_type],\r\n" +
                    "  [failed_host_fqdn],\r\n" +
                    "  [failed_amt_fqdn],\r\n" +
                    "  [failed_admin_user],\r\n" +
                    "  [failed_admin_password],\r\n" +
                    "  [failed_mebx_password],\r\n" +
                    "  [crypto_enabled],\r\n" +
                    "  [tls_mode],\r\n" +
                    "  [cert_expiry_date]\r\n" +
                    "FROM #tmp_rg_xx_csti_amts WHERE [amt_id] > "+ pos +" ORDER BY [amt_id]", out dt);
            }
        }

        /**
         * @precondition Migration phase 1 has to be run before Migration phase 2
         * */
        public void getPSKs(out DataTable dt, ulong pos)
        {
            // Returns up to 1000 rows with id above pos as one page. At 480 and above the rows
            // come from psks. Below that they come from csti_pid_map, where an empty
            // current_password is returned as 'admin' and admin_password fills the fourth column.
            // Like getAMTs, this relies on the dbVersionNum set by GetDBVersion, and pos is the id
            // to continue after.
            dt = null;
            string sqlCommandBase = "USE [" + EscapeIdentifier(dbConn.ConnParams.DBName) + "];" + '\n';
            SqlUtils.ExecuteSQL(ref dbConn, sqlCommandBase);

            // 480 and above is the newer layout with a psks table. The field is 400 until
            // GetDBVersion runs, and that value selects the csti_pid_map branch.
            if (dbVersionNum >= 480) //DB versions 8 and 9 and 10
            {
                SqlUtils.LoadTable(ref dbConn,
                    "\r\nSELECT TOP 1000 [pid], [pps], [current_mebx_pass], [new_mebx_pass]\r\n" +
                    "FROM [dbo].[psks]  WHERE [id] > " + pos, out dt);
            }
            else //DB versions 7 to 7.9
            {
                SqlUtils.LoadTable(ref dbConn, 
                    "\r\nSELECT TOP 1000 [pid], [pps], CASE [current_password] WHEN '' THEN 'admin' ELSE [current_password] END as current_password, [admin_password]\r\n" +
                    "FROM [dbo].[csti_pid_map]  WHERE [id] > " + pos, out dt);
            }
        }

        /// @precondition Migration phase 1 has to be run before Migration phase 2
        public void getProfiles(out ProfilesTables tabs)
        {
            // These statements run in list order for the 7.x layouts, and each one reads # tables
            // built by earlier ones. Certificate and profile pairs are first gathered from the TLS
            // server cert, the NAC cert, wired and wireless 802.1x client certs,
            // csti_amt_certificates and csti_ra_mps; each insert skips pairs already present.
            // #cert_gen_props then gives every pair a new identity cert_id. Profiles other than id
            // 1 and vlan_mode 1 go into #csti_profiles. Every later table is limited to those
            // profiles and keeps old ids beside the new identity ids, so references can be
            // rewritten.
            string[] queryPre80 = {
                //temporary, cert data and profile mapping tables
                //cert_id is for csti_certificates.certificate_id
                "CREATE TABLE #cert_profiles (cert_id [int] NOT NULL, profile_id [int] NOT NULL, first_cn [int] NOT NULL)",
                //
                "\r\nINSERT INTO #cert_profiles (cert_id, profile_id, first_cn) \r\n" + 
                "SELECT DISTINCT [p].[tls_server_cert], [p].[profile_id], 0\r\n" +
                "FROM  [dbo].[csti_profiles] AS [p], [dbo].[csti_tls_options] AS [to]\r\n" +
                "WHERE [p].[profile_id] = [to].[profile_id]\r\n" +
                "AND   [tls_server_cert] IS NOT NULL\r\n" +
                "AND   [tls_server_cert] <> 0\r\n" + 
                "AND   (   [to].[local_tls_authentication] IN (1, 2)\r\n" +
                "       OR [to].[network_tls_authentication] IN (1, 2)\r\n" +
                "      )",
                //
                "\r\nINSERT INTO #cert_profiles (cert_id, profile_id, first_cn) \r\n" + 
                "SELECT DISTINCT [nac_cert], [profile_id], 0 FROM [dbo].[csti_profiles]\r\n"+
                "WHERE [nac_cert] IS NOT NULL\r\n" +
                "AND   [nac_cert] <> 0\r\n" +
                "AND COALESCE([nac_enabled], 0) = 1\r\n" +
                "AND NOT EXISTS (SELECT 1 FROM #cert_profiles WHERE cert_id = [nac_cert] AND #cert_profiles.profile_id = [dbo].[csti_profiles].[profile_id])",
                //
                "\r\nINSERT INTO #cert_profiles (cert_id, profile_id, first_cn) \r\n" + 
                "SELECT DISTINCT [px].[client_certificate_id], [p].[profile_id], 0\r\n" +
                "FROM   [dbo].[csti_profiles] AS [p], [dbo].[csti_profiles_8021x] AS [px]\r\n" +
                "WHERE  [px].[profile_8021x_id] = [p].[profile_8021x_wired_Id]\r\n" +
                "AND    [px].[client_certificate_id] IS NOT NULL\r\n" +
                "AND    [px].[client_certificate_id] <> 0\r\n" +
                "AND    [p].[profile_8021x_wired_Id] <> 0\r\n" +
                "AND NOT EXISTS (SELECT 1 FROM #cert_profiles WHERE cert_id = [px].[client_certificate_id] AND #cert_profiles.profile_id = [p].[profile_id])",
                //
                "\r\nINSERT INTO #cert_profiles (cert_id, profile_id, first_cn) \r\n" + 
                "SELECT DISTINCT [px].[client_certificate_id], [wpm].[profile_id], 0\r\n" +
                "FROM   [dbo].[csti_wireless_profile_map] AS [wpm], [dbo].[csti_wireless_profiles] AS [wp], [dbo].[csti_profiles_8021x] AS [px]\r\n" +
                "WHERE  [px].[profile_8021x_id] = [wp].[profile_802_id]\r\n" +
                "AND    [wp].[wireless_profile_id] =  [wpm].[wireless_profile_id]\r\n" +
                "AND    [px].[client_certificate_id] IS NOT NULL\r\n" +
                "AND    [px].[client_certificate_id] <> 0\r\n" +
                "AND NOT EXISTS (SELECT 1 FROM #cert_profiles WHERE cert_id = [px].[client_certificate_id] AND #cert_profiles.profile_id = [wpm].[profile_id])",
                //
                "\r\nINSERT INTO #cert_profiles (cert_id, profile_id, first_cn) \r\n" + 
                "SELECT DISTINCT [dbo].[csti_amt_certificates].[cert_id], [dbo].[csti_amts].[profile_id], [dbo].[csti_amt_certificates].[cert_subject_name_type]\r\n" +
                "FROM   [dbo].[csti_amt_certificates], [dbo].[csti_amts]\r\n" +
                "WHERE  [dbo].[csti_amt_certificates].[amt_id] = [dbo].[csti_amts].[amt_id]\r\n" +
                "AND NOT EXISTS (SELECT 1 FROM #cert_profiles\r\n" +
                "    \t        WHERE #cert_profiles.cert_id = [csti_amt_certificates].[cert_id]\r\n" +
                "\t\tAND #cert_profiles.profile_id = [dbo].[csti_amts].[profile_id]\r\n" +
                "\t\tAND #cert_profiles.first_cn = [dbo].[csti_amt_certificates].[cert_subject_name_type])",
                //
                "\r\nINSERT INTO #cert_profiles (cert_id, profile_id, first_cn) \r\n" +
                "SELECT DISTINCT [dbo].[csti_ra_mps].[client_certificate_id], [dbo].[csti_profile_ra_policy_map].[profile_id], [dbo].[csti_ra_mps].[cert_subject_name_type]\r\n" +
                "FROM   [dbo].[csti_ra_mps], [dbo].[csti_ra_policy_mps_map], [dbo].[csti_profile_ra_policy_map]\r\n" +
                "WHERE  [dbo].[csti_ra_mps].[mps_id] = [dbo].[csti_ra_policy_mps_map].[mps_id]\r\n" +
                "AND    [dbo].[csti_ra_policy_mps_map].[policy_id] = [dbo].[csti_profile_ra_policy_map].[policy_id]\r\n" +
                "AND    [dbo].[csti_ra_mps].[client_certificate_id] IS NOT NULL\r\n" +
                "AND NOT EXISTS (\r\n" +
                "\tSELECT 1 FROM #cert_profiles \r\n" +
                "\tWHERE #cert_profiles.cert_id = [dbo].[csti_ra_mps].[client_certificate_id] \r\n" +
                "\tAND #cert_profiles.profile_id = [dbo].[csti_profile_ra_policy_map].[profile_id] \r\n" +
                "\tAND #cert_profiles.first_cn = [dbo].[csti_ra_mps].[cert_subject_name_type])",
                //
                "\r\nCREATE TABLE #cert_gen_props\r\n" +
                "(\r\n" +
                "  [cert_id] [int] NOT NULL IDENTITY(1, 1),\r\n" +
                "  [profile_instance_id] [int] NOT NULL,\r\n" +
                "  [ca_target] [nvarchar] (256) NOT NULL,\r\n" +
                "  [ca_type] [int] NOT NULL,\r\n" +
                "  [ca_cns] [varbinary] (32) NOT NULL,\r\n" +
                "  [cert_template] [nvarchar] (256) NULL,\r\n" +
                "  [old_cert_id] [int],\r\n" +
                "  [old_first_cn] [int]\r\n" +
                ")",
                //
                "\r\nINSERT INTO #cert_gen_props(\r\n" +
                "[profile_instance_id], [ca_target], [ca_type], [ca_cns], [cert_template], [old_cert_id], [old_first_cn]\r\n" +
                ") SELECT \r\n" +
                "    #cert_profiles.[profile_id],\r\n" +
                "    COALESCE([ca_fqdn] + N'\\' + [ca_name], [ca_name]),\r\n" +
                "    COALESCE([ca_type], 0),\r\n" +
                "\tCASE #cert_profiles.first_cn \r\n" +
                "\t     WHEN '1' THEN 0x05\r\n" +
                "\t     ELSE\r\n" +
                "\t\tCASE [configuration_value]\r\n" + 
                "\t\t   WHEN '0' THEN 0x00010203\r\n" +
                "\t\t   WHEN '1' THEN 0x01000203\r\n" +
                "\t\t   WHEN '2' THEN 0x02000103\r\n" +
                "\t\t   ELSE          0x00010203\r\n" +
                "\t\tEND\r\n" +
                "\tEND,\r\n" +
                "    [cert_template],\r\n" +
                "    [dbo].[csti_cert_gen_props].[cert_id],\r\n" +
                "    #cert_profiles.first_cn \r\n"+
                "  FROM [dbo].[csti_cert_gen_props], [dbo].[csti_configuration], #cert_profiles\r\n" +
                "  WHERE [dbo].[csti_cert_gen_props].[cert_id] = #cert_profiles.cert_id\r\n" +
                "  AND [configuration_conf] = 1\r\n" +
                "  AND [configuration_name] = N'first_cert_cn'",
                //GETTING PROFILES
                "\r\nCREATE TABLE #csti_profiles\r\n" +
                "(\r\n" +
                "  [profile_instance_id] [int] NOT NULL,\r\n" +
                "  [profile_id] [int] NOT NULL,\r\n" +
                "  [version] [int] NOT NULL,\r\n" +
                "  [profile_name] [nvarchar](32) NOT NULL ,\r\n" +
                "  [description] [nvarchar](1024),\r\n" +
                "  [updated_by] [nvarchar](1024) NOT NULL,\r\n" +
                "  [updated_time] [datetime] NOT NULL,\r\n" +
                "  [admin_user] [nvarchar](16) NOT NULL,\r\n" +
                "  [generate_admin_password] [bit] NOT NULL,\r\n" +
                "  [admin_password] [nvarchar](32),\r\n" +
                "  [mebx_password] [nvarchar](32) NOT NULL,\r\n" +
                "  [completed] [bit] NOT NULL,\r\n" +
                "  [enable_ping] [bit] NOT NULL,\r\n" +
                "  [enable_wifi] [bit] NOT NULL,\r\n" +
                "  [enable_vpn_routing] [bit] NOT NULL,\r\n" +
                "  [enable_webui] [bit] NOT NULL,\r\n" +
                "  [enable_sol] [bit] NOT NULL,\r\n" +
                "  [enable_ider] [bit] NOT NULL,\r\n" +
                "  [enable_kvm] [bit] NOT NULL,\r\n" +
                "  [enable_client_initiated] [bit] NOT NULL,\r\n" +
                "  [validate_domain] [bit] NOT NULL,\r\n" +
                "  [allow_empty_domain] [bit] NOT NULL,\r\n" +
                "  [active_state_ac] [int] NOT NULL,\r\n" +
                "  [wifi_sync_type] [int] NOT NULL,\r\n" +
                "  [wake_sleep_timer] [int],\r\n" +
                "  [local_tls_authentication] [int] NOT NULL,\r\n" +
                "  [network_tls_authentication] [int] NOT NULL,\r\n" +
                "  [tls_cert_id] [int],\r\n" +
                "  [enable_eac] [bit] NOT NULL,\r\n" +
                "  [eac_vendors] [int] NOT NULL,\r\n" +
                "  [eac_hash] [int] NOT NULL,\r\n" +
                "  [eac_cert_id] [int],\r\n" +
                "  [enable_wired_8021x] [bit] NOT NULL,\r\n" +
                "  [wired_8021x_id] [int],\r\n" +
                "  [enable_8021x_in_s0] [bit] NOT NULL,\r\n" +
                "  [pxe_timeout] [int] NOT NULL,\r\n" +
                "  [enable_kvm_user_consent] [bit] NOT NULL,\r\n" +
                "  [kvm_user_consent_timeout] [int],\r\n" +
                "  [generate_rfb_password] [bit] NOT NULL,\r\n" +
                "  [rfb_password] [nchar](8)\r\n" +
                ")",
                //
                "\r\nINSERT INTO #csti_profiles(\r\n" +
                "  [profile_instance_id],\r\n" +
                "  [profile_id],\r\n" +
                "  [version],\r\n" +
                "  [profile_name],\r\n" +
                "  [description],\r\n" +
                "  [updated_by],\r\n" +
                "  [updated_time],\r\n" +
                "  [admin_user],\r\n" +
                "  [generate_admin_password],\r\n" +
                "  [admin_password],\r\n" +
                "  [mebx_password],\r\n" +
                "  [completed],\r\n" +
                "  [enable_ping],\r\n" +
                "  [enable_wifi],\r\n" +
                "  [enable_vpn_routing],\r\n" +
                "  [enable_webui],\r\n" +
                "  [enable_sol],\r\n" +
                "  [enable_ider],\r\n" +
                "  [enable_kvm],\r\n" +
                "  [enable_client_initiated],\r\n" +
                "  [validate_domain],\r\n" +
                "  [allow_empty_domain],\r\n" +
                "  [active_state_ac],\r\n" +
                "  [wifi_sync_type],\r\n" +
                "  [wake_sleep_timer],\r\n" +
                "  [local_tls_authentication],\r\n" +
                "  [network_tls_authentication],\r\n" +
                "  [tls_cert_id],\r\n" +
                "  [enable_eac],\r\n" +
                "  [eac_vendors],\r\n" +
                "  [eac_hash],\r\n" +
                "  [eac_cert_id],\r\n" +
                "  [enable_wired_8021x],\r\n" +
                "  [wired_8021x_id],\r\n" +
                "  [enable_8021x_in_s0],\r\n" +
                "  [pxe_timeout],\r\n" +
                "  [enable_kvm_user_consent],\r\n" +
                "  [kvm_user_consent_timeout],\r\n" +
                "  [generate_rfb_password],\r\n" +
                "  [rfb_password]\r\n" +
                ")\r\n" +
                "SELECT \r\n" +
                "    [p].[profile_id],  --   [profile_instance_id]\r\n" +
                "    [p].[profile_id],  --   [profile_id]\r\n" +
                "    1,  --   [version]\r\n" +
                "    SUBSTRING([p].[profile_name], 1, 32),  --   [profile_name]\r\n" +
                "    [p].[description],  --   [description]\r\n" +
                "    'Convertion',  --   [updated_by]\r\n" +
                "    GETUTCDATE(),  --   [updated_time]\r\n" +
                "    [p].[admin_user_name],  --   [admin_user]\r\n" +
                "    COALESCE([p].use_random_password, 0),  --   [generate_admin_password]\r\n" +
                "    [p].[admin_password],  --   [admin_password]\r\n" +
                "    SUBSTRING([p].[newMEBxPassword], 1, 32),  --   [mebx_password]\r\n" +
                "    1,  --   [completed]\r\n" +
                "    COALESCE([p].enable_ping, 0),  --   [enable_ping]\r\n" +
                "    COALESCE([enable_profiless_wireless], 0),  --   [enable_wifi]\r\n" +
                "    COALESCE([p].[enable_vpn_routing], 0),  --   [enable_vpn_routing]\r\n" +
                "    COALESCE([ei].[useWebUI], 0),  --   [enable_webui]\r\n" +
                "    COALESCE([ei].[useSerialOverLan], 0),  --   [enable_sol]\r\n" +
                "    COALESCE([ei].[useIdeRedirection], 0),  --   [enable_ider]\r\n" +
                "    COALESCE([p].kvm_enabled, 0),  --   [enable_kvm]\r\n" +
                "    0, -- TBD!  --   [enable_client_initiated]\r\n" +
                "    COALESCE([p].[domain_validation], 0), -- [validate_domain]\r\n" +
                "    COALESCE([p].[empty_domain], 0), --  [allow_empty_domain]\r\n" +
                "    CASE [pp].[active_state_ac] WHEN 0 THEN 0 ELSE 5 END,  --   [active_state_ac]\r\n" +
                "    [p].wifi_sync_enabled,  --   [wifi_sync_type]\r\n" +
                "    CASE [pp].[active_state_ac]\r\n" +
                "      WHEN 0 THEN 0\r\n" +
                "      ELSE [pp].[wake_sleep_timer]/60\r\n" +
                "    END,  --   [wake_sleep_timer]\r\n" +
                "    [to].[local_tls_authentication],  --   [local_tls_authentication]\r\n" +
                "    [to].[network_tls_authentication],  --   [network_tls_authentication]\r\n" +
                "    CASE \r\n" +
                "    \t WHEN [p].[tls_server_cert] = 0 THEN NULL\r\n" +
                "\t WHEN (   [to].[local_tls_authentication] IN (1, 2)\r\n" +
                "               OR [to].[network_tls_authentication] IN (1, 2)\r\n" +
                "      \t      ) THEN  [p].[tls_server_cert]\r\n" +
                "         ELSE NULL\r\n" +
                "    END,  --   [tls_cert_id]\r\n" +
                "    COALESCE([p].[nac_enabled], 0),  --   [enable_eac]\r\n" +
                "    [p].[eac_vendor],  --   [eac_vendors]\r\n" +
                "    [p].[eac_hash],  --   [eac_hash]\r\n" +
                "    CASE\r\n" +
                "\tWHEN [p].[nac_cert] = 0 THEN NULL\r\n" +
                "\tWHEN  COALESCE([p].[nac_enabled], 0) = 1 THEN [p].[nac_cert]\r\n" +
                "\tELSE NULL\r\n" +
                "    END,  --   [eac_cert_id]\r\n" +
                "    CASE [p].[profile_8021x_wired_Id] WHEN NULL THEN 0 WHEN 0 THEN 0 ELSE 1 END, --   [enable_wired_8021x]\r\n" +
                "    CASE [p].[profile_8021x_wired_Id] WHEN 0 THEN NULL ELSE [p].[profile_8021x_wired_Id] END,  --   [wired_8021x_id]\r\n" +
                "    COALESCE([p].[enable_8021x_in_s0], 0),  --   [enable_8021x_in_s0]\r\n" +
                "    [p].[set_8021x_pxe_timeout],  --   [pxe_timeout]\r\n" +
                "    COALESCE([p].[kvm_optin_policy],0),  --   [enable_kvm_user_consent]\r\n" +
                "    [p].[kvm_optin_timeout],  --   [kvm_user_consent_timeout]\r\n" +
                "    COALESCE([p].[kvm_random_rfb_password], 0),  --   [generate_rfb_password]\r\n" +
                "    SUBSTRING([p].[rfb_password], 1, 8)  --   [rfb_password]\r\n" +
                "  FROM [dbo].[csti_profiles] AS [p]\r\n" +
                "    LEFT OUTER JOIN [dbo].[csti_power_policies] AS [pp]\r\n" +
                "      ON [p].[profile_id] = [pp].[profile_id]\r\n" +
                "    LEFT OUTER JOIN [dbo].[csti_tls_options] AS [to]\r\n" +
                "      ON [p].[profile_id] = [to].[profile_id]\r\n" +
                "    LEFT OUTER JOIN [dbo].[csti_enabled_interfaces] AS [ei]\r\n" +
                "      ON [p].[profile_id] = [ei].[profile_id]\r\n" +
                "WHERE [p].[profile_id] <> 1\r\n" +
                "AND   COALESCE([p].[vlan_mode], 0) <> 1",
                //
                "\r\nDELETE FROM #cert_gen_props\r\n" +
                "WHERE [profile_instance_id] NOT IN (\r\n" +
                "    SELECT [profile_instance_id]\r\n" +
                "    FROM    #csti_profiles) " ,
                //
                "\r\nUPDATE #csti_profiles\r\n" +
                "SET    #csti_profiles.[tls_cert_id] = (\r\n" +
                "    SELECT #cert_gen_props.[cert_id]\r\n" +
                "    FROM #cert_gen_props\r\n" +
                "    WHERE #cert_gen_props.[old_cert_id] = #csti_profiles.[tls_cert_id]\r\n" +
                "    AND   #cert_gen_props.[profile_instance_id] = #csti_profiles.[profile_instance_id]\r\n" +
                "    AND   #cert_gen_props.[old_first_cn] = 0\r\n" +
                ")\r\n" +
                "WHERE #csti_profiles.[tls_cert_id] IS NOT NULL" ,
                //
                "\r\nUPDATE #csti_profiles\r\n" +
                "SET    #csti_profiles.[eac_cert_id] = (\r\n" +
                "    SELECT #cert_gen_props.[cert_id]\r\n" +
                "    FROM #cert_gen_props\r\n" +
                "    WHERE #cert_gen_props.[old_cert_id] = #csti_profiles.[eac_cert_id]\r\n" +
                "    AND   #cert_gen_props.[profile_instance_id] = #csti_profiles.[profile_instance_id]\r\n" +
                "    AND   #cert_gen_props.[old_first_cn] = 0\r\n" +
                ")\r\n" +
                "WHERE #csti_profiles.[eac_cert_id] IS NOT NULL" ,
                //
                "\r\nCREATE TABLE #csti_wireless_profiles\r\n" +
                "(\r\n" +
                "  [wireless_profile_id] [int] NOT NULL IDENTITY(1, 1),\r\n" +
                "  [profile_instance_id] [int] NOT NULL,\r\n" +
                "  [profile_name] [nvarchar](32) NOT NULL,\r\n" +
                "  [priority] [int],\r\n" +
                "  [ssid] [nvarchar](32) NULL,\r\n" +
                "  [security_type] [int] NOT NULL,\r\n" +
                "  [encryption_type] [int] NOT NULL,\r\n" +
                "  [authentication_type] [int] NOT NULL,\r\n" +
                "  [pass_phrase] [nvarchar](63),\r\n" +
                "  [psk_key] [varbinary](32),\r\n" +
                "  [profile_8021x_id] [int],\r\n" +
                "  [old_profile_id] [int]\r\n" +
                ")",
                //
                "\r\nINSERT INTO #csti_wireless_profiles(\r\n" +
                "  [profile_instance_id],\r\n" +
                "  [profile_name],\r\n" +
                "  [priority],\r\n" +
                "  [ssid],\r\n" +
                "  [security_type],\r\n" +
                "  [encryption_type],\r\n" +
                "  [authentication_type],\r\n" +
                "  [pass_phrase],\r\n" +
                "  [psk_key],\r\n" +
                "  [profile_8021x_id],\r\n" +
                "  [old_profile_id] \r\n" +
                ")\r\n" +
                "SELECT\r\n" +
                "  [wpm].[profile_id],\r\n" +
                "  [wp].[profile_name],\r\n" +
                "  [wpm].[priority],\r\n" +
                "  [wp].[ssid],\r\n" +
                "  [wp].[key_management],\r\n" +
                "  [wp].[encryption_algorithm],\r\n" +
                "  CASE [wp].[authentication_type] WHEN 1 THEN 2 ELSE 0 END,\r\n" +
                "  [wp].[pass_phrase],\r\n" +
                "  NULL,\r\n" +
                "  [wp].[profile_802_id],\r\n" +
                "  [wpm].[wireless_profile_id]\r\n" +
                "FROM [dbo].[csti_wireless_profiles] AS [wp],\r\n" +
                "     [dbo].[csti_wireless_profile_map] AS [wpm]\r\n" +
                "WHERE [wp].[wireless_profile_id] = [wpm].[wireless_profile_id] \r\n" +
                "AND   [wp].[authentication_type] IS NOT NULL\r\n" +
                "AND   [wpm].[profile_id] IN (\r\n" +
                "    SELECT [profile_instance_id]\r\n" +
                "    FROM    #csti_profiles)",
                //
                "\r\nUPDATE #csti_profiles\r\n" +
                "SET    [enable_wifi] = 1\r\n" +
                "WHERE  [profile_instance_id] IN (SELECT [profile_instance_id] FROM #csti_wireless_profiles\r\n" +
                ")",
                //
                "CREATE TABLE #root_profiles (cert_id [int] NOT NULL, profile_id [int] NOT NULL)",
                //
                "\r\nINSERT INTO #root_profiles (cert_id, profile_id) \r\n" +
                "SELECT   [cert_id], [profile_id]\r\n" +
                "FROM    [dbo].[csti_profile_root_cert_map]",
                //
                "\r\nINSERT INTO #root_profiles (cert_id, profile_id) \r\n" +
                "SELECT DISTINCT [px].[server_cert_id], [p].[profile_id]\r\n" +
                "FROM  [dbo].[csti_profiles] AS [p], [dbo].[csti_profiles_8021x] AS [px]\r\n" +
                "WHERE [p].[profile_8021x_wired_Id] = [px].[profile_8021x_id]\r\n" +
                "AND   [p].[profile_8021x_wired_Id] <> 0\r\n" +
                "AND   [px].[server_cert_id] <> 0\r\n" +
                "AND   [px].[server_cert_id] IS NOT NULL\r\n" +
                "AND NOT EXISTS (\r\n" +
                "    SELECT 1 FROM #root_profiles\r\n" +
                "    WHERE #root_profiles.cert_id = [px].[server_cert_id]\r\n" +
                "    AND #root_profiles.profile_id = [p].[profile_id])",
                //
                "\r\nINSERT INTO #root_profiles (cert_id, profile_id) \r\n" +
                "SELECT DISTINCT [px].[server_cert_id], [wp].[profile_instance_id]\r\n" +
                "FROM  [dbo].[csti_profiles_8021x] AS [px],\r\n" +
                "      #csti_wireless_profiles AS [wp]\r\n" +
                "WHERE [px].[profile_8021x_id] = [wp].[profile_8021x_id]\r\n" +
                "AND NOT EXISTS (\r\n" +
                "    SELECT 1 FROM #root_profiles \r\n" +
                "    WHERE #root_profiles.cert_id = [px].[server_cert_id] \r\n" +
                "    AND #root_profiles.profile_id = [wp].[profile_instance_id])",
                //
                "\r\nINSERT INTO #root_profiles (cert_id, profile_id) \r\n" +
                "SELECT DISTINCT [m].[server_cert_id], [pm].[profile_id]\r\n" +
                "FROM [dbo].[csti_ra_mps] AS [m],\r\n" +
                "     [dbo].[csti_ra_policy_mps_map] AS [mm],\r\n" +
                "     [dbo].[csti_profile_ra_policy_map] AS [pm]\r\n" +
                "WHERE [m].[mps_id] = [mm].[mps_id]\r\n" +
                "AND   [mm].[policy_id] = [pm].[policy_id]\r\n" +
                "AND NOT EXISTS (\r\n" +
                "    SELECT 1 FROM #root_profiles \r\n" +
                "    WHERE #root_profiles.cert_id = [m].[server_cert_id]\r\n" +
                "    AND #root_profiles.profile_id = [pm].[profile_id])",
                //
                "\r\nCREATE TABLE #csti_profiles_8021x\r\n" +
                "(\r\n" +
                "  [profile_8021x_id] [int] NOT NULL IDENTITY(1, 1),\r\n" +
                "  [profile_instance_id] [int] NOT NULL,\r\n" +
                "  [profile_name] [nvarchar](32) NOT NULL,\r\n" +
                "  [protocol] [int] NOT NULL,\r\n" +
                "  [roaming_identity] [nvarchar](128),\r\n" +
                "  [root_cert_id] [int],\r\n" +
                "  [server_cert_name] [nvarchar](256),\r\n" +
                "  [server_cert_name_comparison] [int],\r\n" +
                "  [client_cert_id] [int],\r\n" +
                "  [old_profile_8021x_id] [int]\r\n" +
                ")",
                //
                "\r\nINSERT INTO #csti_profiles_8021x\r\n" +
                "(\r\n" +
                "  [profile_instance_id],\r\n" +
                "  [profile_name],\r\n" +
                "  [protocol],\r\n" +
                "  [roaming_identity],\r\n" +
                "  [root_cert_id],\r\n" +
                "  [server_cert_name],\r\n" +
                "  [server_cert_name_comparison],\r\n" +
                "  [client_cert_id],\r\n" +
                "  [old_profile_8021x_id]\r\n" +
                ")\r\n" +
                "SELECT DISTINCT\r\n" +
                "  [p].[profile_id],  -- [profile_instance_id]\r\n" +
                "  COALESCE(SUBSTRING([px].[profile_name], 1, 32), N'Profile' + CONVERT([nvarchar](25), [px].[profile_8021x_id])),  -- [profile_name]\r\n" +
                "  [px].[protocol],  -- [protocol]\r\n" +
                "  [px].[roaming_identity],  -- [roaming_identity]\r\n" +
                "  [px].[server_cert_id],  -- [root_cert_id]\r\n" +
                "  [px].[server_cert_name],  -- [server_cert_name]\r\n" +
                "  CASE [px].[server_cert_name_is_full] \r\n" +
                "    WHEN 1 THEN 0 \r\n" +
                "    ELSE CASE COALESCE(LEN([server_cert_name]), 0)\r\n" +
                "      WHEN 0 THEN NULL\r\n" +
                "      ELSE 1\r\n" +
                "    END\r\n" +
                "  END,  -- [server_cert_name_comparison]\r\n" +
                "  [cgp].[cert_id],  -- [client_cert_id]\r\n" +
                "  [px].[profile_8021x_id]  --  [old_profile_8021x_id]\r\n" +
                "FROM [dbo].[csti_profiles_8021x] AS [px]\r\n" +
                "  JOIN [dbo].[csti_profiles] AS [p]\r\n" +
                "    ON [px].[profile_8021x_id] = [p].[profile_8021x_wired_Id]\r\n" +
                "  LEFT OUTER JOIN #cert_gen_props AS [cgp]\r\n" +
                "    ON [px].[client_certificate_id] = [cgp].[old_cert_id]\r\n" +
                "    AND [p].[profile_id] =  [cgp].[profile_instance_id]\r\n" +
                "    AND [cgp].[old_first_cn] = 0\r\n" +
                "WHERE  [p].[profile_8021x_wired_Id] <> 0\r\n" +
                "AND    [px].[protocol] BETWEEN 0 AND 6\r\n" +
                "AND  [p].[profile_id] IN (\r\n" +
                "    SELECT [profile_instance_id]\r\n" +
                "    FROM    #csti_profiles)",
                //
                "\r\nINSERT INTO #csti_profiles_8021x\r\n" +
                "(\r\n" +
                "  [profile_instance_id],\r\n" +
                "  [profile_name],\r\n" +
                "  [protocol],\r\n" +
                "  [roaming_identity],\r\n" +
                "  [root_cert_id],\r\n" +
                "  [server_cert_name],\r\n" +
                "  [server_cert_name_comparison],\r\n" +
                "  [client_cert_id],\r\n" +
                "  [old_profile_8021x_id]\r\n" +
                ")\r\n" +
                "SELECT DISTINCT\r\n" +
                "  [wp].[profile_instance_id],  -- [profile_instance_id]\r\n" +
                "  COALESCE(SUBSTRING([px].[profile_name], 1, 32), N'Profile' + CONVERT([nvarchar](25), [px].[profile_8021x_id])),  -- [profile_name]\r\n" +
                "  [px].[protocol],  -- [protocol]\r\n" +
                "  [px].[roaming_identity],  -- [roaming_identity]\r\n" +
                "  [px].[server_cert_id],  -- [root_cert_id]\r\n" +
                "  [px].[server_cert_name],  -- [server_cert_name]\r\n" +
                "  CASE [px].[server_cert_name_is_full] \r\n" +
                "    WHEN 1 THEN 0\r\n" +
                "    ELSE CASE COALESCE(LEN([server_cert_name]), 0)\r\n" +
                "      WHEN 0 THEN NULL\r\n" +
                "      ELSE 1\r\n" +
                "    END\r\n" +
                "  END,  -- [server_cert_name_comparison]\r\n" +
                "  [cgp].[cert_id],  -- [client_cert_id]\r\n" +
                "  [px].[profile_8021x_id]  --  [old_profile_8021x_id]\r\n" +
                "FROM [dbo].[csti_profiles_8021x] AS [px]\r\n" +
                "  JOIN #csti_wireless_profiles AS [wp]\r\n" +
                "    ON [px].[profile_8021x_id] = [wp].[profile_8021x_id]\r\n" +
                "  LEFT OUTER JOIN #cert_gen_props AS [cgp]\r\n" +
                "    ON [px].[client_certificate_id] = [cgp].[old_cert_id]\r\n" +
                "    AND [wp].[profile_instance_id] =  [cgp].[profile_instance_id]\r\n" +
                "    AND [cgp].[old_first_cn] = 0\r\n" +
                "WHERE [wp].[profile_8021x_id] <> 0\r\n" +
                "AND   [px].[protocol] BETWEEN 0 AND 6\r\n" +
                "AND  [wp].[profile_instance_id] IN (\r\n" +
                "    SELECT [profile_instance_id]\r\n" +
                "    FROM    #csti_profiles)\r\n" +
                "AND NOT EXISTS (\r\n" +
                "    SELECT 1\r\n" +
                "    FROM  #csti_profiles_8021x AS [twp]\r\n" +
                "    WHERE [twp].[old_profile_8021x_id] = [px].[profile_8021x_id]\r\n" +
                "    AND   [twp].[profile_instance_id] = [wp].[profile_instance_id]\r\n" +
                ")",
                //
                "\r\n\r\nUPDATE #csti_profiles\r\n" +
                "SET    #csti_profiles.[wired_8021x_id] = (\r\n" +
                "    SELECT [profile_8021x_id]\r\n" +
                "    FROM  #csti_profiles_8021x\r\n" +
                "    WHERE #csti_profiles_8021x.[old_profile_8021x_id] = #csti_profiles.[wired_8021x_id]\r\n" +
                "    AND   #csti_profiles_8021x.[profile_instance_id] =  #csti_profiles.[profile_instance_id] )",
                //
                "\r\nUPDATE #csti_wireless_profiles\r\n" +
                "SET    #csti_wireless_profiles.[profile_8021x_id] = (\r\n" +
                "    SELECT [profile_8021x_id]\r\n" +
                "    FROM  #csti_profiles_8021x\r\n" +
                "    WHERE #csti_profiles_8021x.[old_profile_8021x_id] = #csti_wireless_profiles.[profile_8021x_id]\r\n" +
                "    AND   #csti_profiles_8021x.[profile_instance_id] = #csti_wireless_profiles.[profile_instance_id] )",
                //
                "\r\nCREATE TABLE #root_certificates\r\n" +
                "(\r\n" +
                "  [cert_id] [int] IDENTITY(1,1) NOT NULL,\r\n" +
                "  [profile_instance_id] [int] NOT NULL,\r\n" +
                "  [cert_data] [varbinary](6000)  NOT NULL,\r\n" +
                "  [old_cert_id] [int]\r\n" +
                ")",
                //
                "\r\nINSERT INTO #root_certificates\r\n" +
                "(\r\n" +
                "  [profile_instance_id],\r\n" +
                "  [cert_data],\r\n" +
                "  [old_cert_id]\r\n" +
                ")\r\n" +
                "SELECT \r\n" +
                "  [rp].profile_id,\r\n" +
                "  SUBSTRING([c].[certificate], 1, [c].[certificate_length]),\r\n" +
                "  [c].[certificate_id]\r\n" +
                "FROM [dbo].[csti_certificates] AS [c],\r\n" +
                "     #root_profiles AS [rp]\r\n" +
                "WHERE [rp].cert_id = [c].[certificate_id]\r\n" +
                "AND   [rp].profile_id IN (\r\n" +
                "    SELECT [profile_instance_id]\r\n" +
                "    FROM    #csti_profiles)",
                //
                "\r\nUPDATE #csti_profiles_8021x\r\n" +
                "SET #csti_profiles_8021x.[root_cert_id] = (\r\n" +
                "    SELECT #root_certificates.[cert_id]\r\n" +
                "    FROM   #root_certificates\r\n" +
                "    WHERE  #root_certificates.[old_cert_id] = #csti_profiles_8021x.[root_cert_id]\r\n" +
                "    AND    #root_certificates.[profile_instance_id] = #csti_profiles_8021x.[profile_instance_id])\r\n" +
                "WHERE  #csti_profiles_8021x.[root_cert_id] IS NOT NULL",
                //
                "\r\nCREATE TABLE #environment_detection_suffixes\r\n" +
                "(\r\n" +
                "  profile_instance_id int NOT NULL,\r\n" +
                "  suffix [nvarchar](64)  NOT NULL,\r\n" +
                ")",
                //
                "\r\nINSERT INTO #environment_detection_suffixes\r\n" +
                "(\r\n" +
                "  profile_instance_id,\r\n" +
                "  suffix\r\n" +
                ")\r\n" +
                "SELECT \r\n" +
                "  [edm].[profile_id],\r\n" +
                "  [ed].[suffix]\r\n" +
                "FROM [dbo].[csti_env_detection_suffixes] AS [ed],\r\n" +
                "     [dbo].[csti_profile_env_detection_map] AS [edm]\r\n" +
                "WHERE\r\n" +
                "     [edm].[suffix_id] = [ed].[suffix_id]\r\n" +
                "AND [edm].[profile_id] IN (\r\n" +
                "    SELECT [profile_instance_id]\r\n" +
                "    FROM    #csti_profiles)",
                //
                "\r\nCREATE TABLE #csti_crls\r\n" +
                "(\r\n" +
                "[crl_id] [int] NOT NULL IDENTITY(1, 1),\r\n" +
                "[profile_instance_id] [int] NOT NULL,\r\n" +
                "[crl_url] [nvarchar] (2083) NOT NULL,\r\n" +
                "[old_crl] [int],\r\n" +
                "[old_crlurl] [int]\r\n" +
                ")",
                //
                "\r\nINSERT INTO #csti_crls([profile_instance_id], [crl_url], [old_crl], [old_crlurl]) \r\n" +
                "SELECT [c].[profile_id], [cu].[crl_url], [c].[crl_id], [cu].[crlUrl_id]\r\n" +
                "FROM [dbo].[csti_crls] AS [c], [dbo].[csti_crlUrls] AS [cu]\r\n" +
                "WHERE [c].[crl_id] = [cu].[crl_id]\r\n" +
                "AND [c].[profile_id] IN (\r\n" +
                "    SELECT [profile_instance_id]\r\n" +
                "    FROM    #csti_profiles)",
                //
                "\r\nCREATE TABLE #csti_mps\r\n" +
                "(\r\n" +
                "  [mps_id] [int] IDENTITY(1,1) NOT NULL,\r\n" +
                "  [profile_instance_id] [int] NOT NULL,\r\n" +
                "  [mps_address] [nvarchar](512) NOT NULL,\r\n" +
                "  [mps_address_type] [int] NOT NULL,\r\n" +
                "  [mps_address_port] [int] NOT NULL,\r\n" +
                "  [mps_cn] [nvarchar](512),\r\n" +
                "  [mps_authentication_type] [int] NOT NULL,\r\n" +
                "  [client_cert_id] [int],\r\n" +
                "  [mps_username] [nvarchar](32) ,\r\n" +
                "  [mps_password] [nvarchar](32) ,\r\n" +
                "  [old_mps_id] [int]\r\n" +
                ")",
                //
                "\r\nINSERT INTO #csti_mps(\r\n" +
                "  [profile_instance_id],\r\n" +
                "  [mps_address],\r\n" +
                "  [mps_address_type],\r\n" +
                "  [mps_address_port],\r\n" +
                "  [mps_cn],\r\n" +
                "  [mps_authentication_type],\r\n" +
                "  [client_cert_id],\r\n" +
                "  [mps_username],\r\n" +
                "  [mps_password],\r\n" +
                "  [old_mps_id]\r\n" +
                ") \r\n" +
                "SELECT DISTINCT\r\n" +
                "  [pm].[profile_id],\r\n" +
                "  [m].[mps_address],\r\n" +
                "  CASE [m].[mps_address_type] WHEN 3 THEN 1 ELSE 0 END,\r\n" +
                "  [m].[mps_address_port],\r\n" +
                "  [m].[mps_cn],\r\n" +
                "  0,\r\n" +
                "  [cgp].[cert_id],\r\n" +
                "  NULL,\r\n" +
                "  NULL,\r\n" +
                "  [m].[mps_id]\r\n" +
                "FROM  [dbo].[csti_ra_mps] AS [m]\r\n" +
                "  JOIN [dbo].[csti_ra_policy_mps_map] AS [mm]\r\n" +
                "    ON [m].[mps_id] = [mm].[mps_id]\r\n" +
                "  JOIN [dbo].[csti_profile_ra_policy_map] AS [pm]\r\n" +
                "    ON [mm].[policy_id] = [pm].[policy_id]\r\n" +
                "  LEFT OUTER JOIN #cert_gen_props AS [cgp]\r\n" +
                "    ON [m].[client_certificate_id] = [cgp].[old_cert_id]\r\n" +
                "    AND [pm].[profile_id] =  [cgp].[profile_instance_id]\r\n" +
                "    AND [m].[cert_subject_name_type] = [cgp].[old_first_cn]\r\n" +
                "WHERE  [pm].[profile_id] IN (\r\n" +
                "    SELECT [profile_instance_id]\r\n" +
                "    FROM    #csti_profiles)",
                //
                "\r\nCREATE TABLE #csti_ra_policy\r\n" +
                "(\r\n" +
                "  [policy_id] [int] IDENTITY(1,1) NOT NULL,\r\n" +
                "  [profile_instance_id] [int] NOT NULL,\r\n" +
                "  [policy_name] [nvarchar](32) NOT NULL,\r\n" +
                "  [tunnel_life_time] [int] NOT NULL,\r\n" +
                "  [user_trigger] [bit] NOT NULL,\r\n" +
                "  [alert_trigger] [bit] NOT NULL,\r\n" +
                "  [periodic_trigger] [bit] NOT NULL,\r\n" +
                "  [time_between_conn] [int],\r\n" +
                "  [primary_mps_id] [int] NOT NULL,\r\n" +
                "  [secondary_mps_id] [int] ,\r\n" +
                "  [old_policy_id] [int]\r\n" +
                ")",
                //
                "\r\nINSERT INTO #csti_ra_policy(\r\n" +
                "  [profile_instance_id],\r\n" +
                "  [policy_name],\r\n" +
                "  [tunnel_life_time],\r\n" +
                "  [user_trigger],\r\n" +
                "  [alert_trigger],\r\n" +
                "  [periodic_trigger],\r\n" +
                "  [time_between_conn],\r\n" +
                "  [primary_mps_id],\r\n" +
                "  [secondary_mps_id],\r\n" +
                "  [old_policy_id]\r\n" +
                ") \r\n" +
                "SELECT\r\n" +
                "  [pm].[profile_id],\r\n" +
                "  SUBSTRING([p].[policy_name], 1, 32),\r\n" +
                "  CONVERT([int], [p].[tunnel_life_time]),\r\n" +
                "  COALESCE([p].[user_trigger], 0),\r\n" +
                "  COALESCE([p].[alert_trigger], 0),\r\n" +
                "  COALESCE([p].[periodic_trigger], 0),\r\n" +
                "  [p].[time_between_conn],\r\n" +
                "  [mm1].[mps_id], -- OLD!\r\n" +
                "  NULL,\r\n" +
                "  [p].[policy_id]\r\n" +
                "FROM\r\n" +
                "  [dbo].[csti_ra_policies] AS [p]\r\n" +
                "  JOIN [dbo].[csti_profile_ra_policy_map] AS [pm]\r\n" +
                "    ON [p].[policy_id] = [pm].[policy_id]\r\n" +
                "  LEFT OUTER JOIN [dbo].[csti_ra_policy_mps_map] AS [mm1]\r\n" +
                "    ON  [p].[policy_id] = [mm1].[policy_id]\r\n" +
                "    AND  [mm1].[primary_mps] = 0\r\n" +
                "WHERE [pm].[profile_id] IN (\r\n" +
                "    SELECT [profile_instance_id]\r\n" +
                "    FROM    #csti_profiles)",
                //
                "\r\nUPDATE #csti_profiles\r\n" +
                "SET    [enable_client_initiated] = 1\r\n" +
                "WHERE #csti_profiles.[profile_instance_id] IN (\r\n" +
                "      SELECT [profile_instance_id]\r\n" +
                "      FROM  #csti_ra_policy\r\n" +
                "      WHERE [user_trigger] = 1\r\n" +
                ")",
                //
                "\r\nUPDATE  #csti_ra_policy\r\n" +
                "SET   #csti_ra_policy.[primary_mps_id] = (\r\n" +
                "    SELECT #csti_mps.[mps_id] FROM #csti_mps\r\n" +
                "    WHERE #csti_mps.[profile_instance_id] = #csti_ra_policy.[profile_instance_id]\r\n" +
                "    AND #csti_mps.[old_mps_id] = #csti_ra_policy.[primary_mps_id])",
                //
                "\r\nUPDATE  #csti_ra_policy\r\n" +
                "SET   #csti_ra_policy.[secondary_mps_id] = ( -- old\r\n" +
                "      SELECT [dbo].[csti_ra_policy_mps_map].[mps_id]\r\n" +
                "      FROM  [dbo].[csti_ra_policy_mps_map]\r\n" +
                "      WHERE  [dbo].[csti_ra_policy_mps_map].[policy_id] = #csti_ra_policy.[old_policy_id]\r\n" +
                "      AND    [dbo].[csti_ra_policy_mps_map].[primary_mps] = 1 )",
                //
                "\r\nUPDATE  #csti_ra_policy\r\n" +
                "SET   #csti_ra_policy.[secondary_mps_id] = (\r\n" +
                "    SELECT #csti_mps.[mps_id] FROM #csti_mps\r\n" +
                "    WHERE #csti_mps.[profile_instance_id] = #csti_ra_policy.[profile_instance_id]\r\n" +
                "    AND #csti_mps.[old_mps_id] = #csti_ra_policy.[secondary_mps_id])",
                //
                "\r\nCREATE TABLE #fqdn_cn\r\n" +
                "(\r\n" +
                "[profile_instance_id] [int] NOT NULL,\r\n" +
                "[fqdn_cn] [nvarchar] (64) NOT NULL\r\n" +
                ")",
                //
                "\r\nINSERT INTO #fqdn_cn([fqdn_cn], [profile_instance_id]) \r\n" +
                "SELECT [fqdn_cn], [profile_id] \r\n" +
                "FROM [dbo].[csti_fqdn_cn]\r\n" +
                "WHERE [profile_id] IN (\r\n" +
                "    SELECT [profile_instance_id]\r\n" +
                "    FROM    #csti_profiles)",
                //
                "\r\nCREATE TABLE #csti_acls\r\n" +
                "(\r\n" +
                "[acl_id] [int] NOT NULL,\r\n" +
                "[profile_instance_id] [int] NOT NULL,\r\n" +
                "[user_type] [int] NOT NULL,\r\n" +
                "[digest_username] [nvarchar] (16) NULL,\r\n" +
                "[digest_password] [nvarchar] (256) NULL,\r\n" +
                "[kerberos_sid] [varbinary] (256) NULL,\r\n" +
                "[access_permission_type] [int] NOT NULL,\r\n" +
                ")",
                //
                "\r\nINSERT INTO #csti_acls(\r\n" +
                "[acl_id],\r\n" +
                " [profile_instance_id],\r\n" +
                "[user_type],\r\n" +
                "[digest_username], [digest_password], [kerberos_sid], [access_permission_type])\r\n" +
                "SELECT [acl_id], [profile_id],\r\n" +
                "CASE [user_type] WHEN 1 THEN 2 ELSE 1 END, \r\n" +
                "SUBSTRING([user_name],1, 16), [password], [sid], [access_permission_type]\r\n" +
                "FROM [dbo].[csti_acls]\r\n" +
                "WHERE [profile_id] IN (\r\n" +
                "    SELECT [profile_instance_id]\r\n" +
                "    FROM    #csti_profiles)",
                //
                "\r\nCREATE TABLE #csti_realms\r\n" +
                "(\r\n" +
                "[acl_id] [int] NOT NULL,\r\n" +
                "[realm] [int] NOT NULL\r\n" +
                ")",
                //
                "\r\nINSERT INTO #csti_realms([acl_id], [realm]) SELECT [acl_id], [realm_type] FROM [dbo].[csti_realms]\r\n" +
                "WHERE [acl_id] IN (\r\n" +
                "    SELECT [acl_id]\r\n" +
                "    FROM  #csti_acls)",
                //
                "\r\nCREATE TABLE #csti_crl_serial_number\r\n" +
                "(\r\n" +
                "[crl_id] [int] NOT NULL,\r\n" +
                "[serial_number] [varbinary] (6000) NOT NULL\r\n" +
                ")",
                //
                "\r\nINSERT INTO #csti_crl_serial_number([crl_id], [serial_number]) \r\n" +
                "SELECT [c].[crl_id], SUBSTRING([sn].[serial_number],1,[sn].[serial_number_length])\r\n" +
                "FROM [dbo].[csti_serial_numbers] AS [sn], #csti_crls AS [c]\r\n" +
                "WHERE [sn].[crlUrl_id] = [c].[old_crlurl]" 
            };

            // Follows the steps of queryPre80 in the same order, except that its #csti_profiles
            // insert reads no KVM, RFB password or wifi sync columns. enable_kvm,
            // enable_kvm_user_consent and generate_rfb_password are 0, kvm_user_consent_timeout
            // and rfb_password are NULL, and wifi_sync_type is 3.
            string[] queryPre71 = {
                //temporary, cert data and profile mapping tables
                "CREATE TABLE #cert_profiles (cert_id [int] NOT NULL, profile_id [int] NOT NULL, first_cn [int] NOT NULL)",
                //
                "\r\nINSERT INTO #cert_profiles (cert_id, profile_id, first_cn) \r\n" + 
                "SELECT DISTINCT [p].[tls_server_cert], [p].[profile_id], 0\r\n" +
                "FROM  [dbo].[csti_profiles] AS [p], [dbo].[csti_tls_options] AS [to]\r\n" +
                "WHERE [p].[profile_id] = [to].[profile_id]\r\n" +
                "AND   [tls_server_cert] IS NOT NULL\r\n" +
                "AND   [tls_server_cert] <> 0\r\n" + 
                "AND   (   [to].[local_tls_authentication] IN (1, 2)\r\n" +
                "       OR [to].[network_tls_authentication] IN (1, 2)\r\n" +
                "      )",
                //
                "\r\nINSERT INTO #cert_profiles (cert_id, profile_id, first_cn) \r\n" + 
                "SELECT DISTINCT [nac_cert], [profile_id], 0 FROM [dbo].[csti_profiles]\r\n"+
                "WHERE [nac_cert] IS NOT NULL\r\n" +
                "AND   [nac_cert] <> 0\r\n" +
                "AND COALESCE([nac_enabled], 0) = 1\r\n" +
                "AND NOT EXISTS (SELECT 1 FROM #cert_profiles WHERE cert_id = [nac_cert] AND #cert_profiles.profile_id = [dbo].[csti_profiles].[profile_id])",
                //
                "\r\nINSERT INTO #cert_profiles (cert_id, profile_id, first_cn) \r\n" + 
                "SELECT DISTINCT [px].[client_certificate_id], [p].[profile_id], 0\r\n" +
                "FROM   [dbo].[csti_profiles] AS [p], [dbo].[csti_profiles_8021x] AS [px]\r\n" +
                "WHERE  [px].[profile_8021x_id] = [p].[profile_8021x_wired_Id]\r\n" +
                "AND    [px].[client_certificate_id] IS NOT NULL\r\n" +
                "AND    [px].[client_certificate_id] <> 0\r\n" +
                "AND    [p].[profile_8021x_wired_Id] <> 0\r\n" +
                "AND NOT EXISTS (SELECT 1 FROM #cert_profiles WHERE cert_id = [px].[client_certificate_id] AND #cert_profiles.profile_id = [p].[profile_id])",
                //
                "\r\nINSERT INTO #cert_profiles (cert_id, profile_id, first_cn) \r\n" + 
                "SELECT DISTINCT [px].[client_certificate_id], [wpm].[profile_id], 0\r\n" +
                "FROM   [dbo].[csti_wireless_profile_map] AS [wpm], [dbo].[csti_wireless_profiles] AS [wp], [dbo].[csti_profiles_8021x] AS [px]\r\n" +
                "WHERE  [px].[profile_8021x_id] = [wp].[profile_802_id]\r\n" +
                "AND    [wp].[wireless_profile_id] =  [wpm].[wireless_profile_id]\r\n" +
                "AND    [px].[client_certificate_id] IS NOT NULL\r\n" +
                "AND    [px].[client_certificate_id] <> 0\r\n" +
                "AND NOT EXISTS (SELECT 1 FROM #cert_profiles WHERE cert_id = [px].[client_certificate_id] AND #cert_profiles.profile_id = [wpm].[profile_id])",
                //
                "\r\nINSERT INTO #cert_profiles (cert_id, profile_id, first_cn) \r\n" + 
                "SELECT DISTINCT [dbo].[csti_amt_certificates].[cert_id], [dbo].[csti_amts].[profile_id], [dbo].[csti_amt_certificates].[cert_subject_name_type]\r\n" +
                "FROM   [dbo].[csti_amt_certificates], [dbo].[csti_amts]\r\n" +
                "WHERE  [dbo].[csti_amt_certificates].[amt_id] = [dbo].[csti_amts].[amt_id]\r\n" +
                "AND NOT EXISTS (SELECT 1 FROM #cert_profiles\r\n" +
                "    \t        WHERE #cert_profiles.cert_id = [csti_amt_certificates].[cert_id]\r\n" +
                "\t\tAND #cert_profiles.profile_id = [dbo].[csti_amts].[profile_id]\r\n" +
                "\t\tAND #cert_profiles.first_cn = [dbo].[csti_amt_certificates].[cert_subject_name_type])",
                //
                "\r\nINSERT INTO #cert_profiles (cert_id, profile_id, first_cn) \r\n" +
                "SELECT DISTINCT [dbo].[csti_ra_mps].[client_certificate_id], [dbo].[csti_profile_ra_policy_map].[profile_id], [dbo].[csti_ra_mps].[cert_subject_name_type]\r\n" +
                "FROM   [dbo].[csti_ra_mps], [dbo].[csti_ra_policy_mps_map], [dbo].[csti_profile_ra_policy_map]\r\n" +
                "WHERE  [dbo].[csti_ra_mps].[mps_id] = [dbo].[csti_ra_policy_mps_map].[mps_id]\r\n" +
                "AND    [dbo].[csti_ra_policy_mps_map].[policy_id] = [dbo].[csti_profile_ra_policy_map].[policy_id]\r\n" +
                "AND    [dbo].[csti_ra_mps].[client_certificate_id] IS NOT NULL\r\n" +
                "AND NOT EXISTS (\r\n" +
                "\tSELECT 1 FROM #cert_profiles \r\n" +
                "\tWHERE #cert_profiles.cert_id = [dbo].[csti_ra_mps].[client_certificate_id] \r\n" +
                "\tAND #cert_profiles.profile_id = [dbo].[csti_profile_ra_policy_map].[profile_id] \r\n" +
                "\tAND #cert_profiles.first_cn = [dbo].[csti_ra_mps].[cert_subject_name_type])",
                //
                "\r\nCREATE TABLE #cert_gen_props\r\n" +
                "(\r\n" +
                "  [cert_id] [int] NOT NULL IDENTITY(1, 1),\r\n" +
                "  [profile_instance_id] [int] NOT NULL,\r\n" +
                "  [ca_target] [nvarchar] (256) NOT NULL,\r\n" +
                "  [ca_type] [int] NOT NULL,\r\n" +
                "  [ca_cns] [varbinary] (32) NOT NULL,\r\n" +
                "  [cert_template] [nvarchar] (256) NULL,\r\n" +
                "  [old_cert_id] [int],\r\n" +
                "  [old_first_cn] [int]\r\n" +
                ")",
                //
                "\r\nINSERT INTO #cert_gen_props(\r\n" +
                "[profile_instance_id], [ca_target], [ca_type], [ca_cns], [cert_template], [old_cert_id], [old_first_cn]\r\n" +
                ") SELECT \r\n" +
                "    #cert_profiles.[profile_id],\r\n" +
                "    COALESCE([ca_fqdn] + N'\\' + [ca_name], [ca_name]),\r\n" +
                "    COALESCE([ca_type], 0),\r\n" +
                "\tCASE #cert_profiles.first_cn \r\n" +
                "\t     WHEN '1' THEN 0x05\r\n" +
                "\t     ELSE\r\n" +
                "\t\tCASE [configuration_value]\r\n" + 
                "\t\t   WHEN '0' THEN 0x00010203\r\n" +
                "\t\t   WHEN '1' THEN 0x01000203\r\n" +
                "\t\t   WHEN '2' THEN 0x02000103\r\n" +
                "\t\t   ELSE          0x00010203\r\n" +
                "\t\tEND\r\n" +
                "\tEND,\r\n" +
                "    [cert_template],\r\n" +
                "    [dbo].[csti_cert_gen_props].[cert_id],\r\n" +
                "    #cert_profiles.first_cn \r\n"+
                "  FROM [dbo].[csti_cert_gen_props], [dbo].[csti_configuration], #cert_profiles\r\n" +
                "  WHERE [dbo].[csti_cert_gen_props].[cert_id] = #cert_profiles.cert_id\r\n" +
                "  AND [configuration_conf] = 1\r\n" +
                "  AND [configuration_name] = N'first_cert_cn'",
                //GETTING PROFILES
                "\r\nCREATE TABLE #csti_profiles\r\n" +
                "(\r\n" +
                "  [profile_instance_id] [int] NOT NULL,\r\n" +
                "  [profile_id] [int] NOT NULL,\r\n" +
                "  [version] [int] NOT NULL,\r\n" +
                "  [profile_name] [nvarchar](32) NOT NULL ,\r\n" +
                "  [description] [nvarchar](1024),\r\n" +
                "  [updated_by] [nvarchar](1024) NOT NULL,\r\n" +
                "  [updated_time] [datetime] NOT NULL,\r\n" +
                "  [admin_user] [nvarchar](16) NOT NULL,\r\n" +
                "  [generate_admin_password] [bit] NOT NULL,\r\n" +
                "  [admin_password] [nvarchar](32),\r\n" +
                "  [mebx_password] [nvarchar](32) NOT NULL,\r\n" +
                "  [completed] [bit] NOT NULL,\r\n" +
                "  [enable_ping] [bit] NOT NULL,\r\n" +
                "  [enable_wifi] [bit] NOT NULL,\r\n" +
                "  [enable_vpn_routing] [bit] NOT NULL,\r\n" +
                "  [enable_webui] [bit] NOT NULL,\r\n" +
                "  [enable_sol] [bit] NOT NULL,\r\n" +
                "  [enable_ider] [bit] NOT NULL,\r\n" +
                "  [enable_kvm] [bit] NOT NULL,\r\n" +
                "  [enable_client_initiated] [bit] NOT NULL,\r\n" +
                "  [validate_domain] [bit] NOT NULL,\r\n" +
                "  [allow_empty_domain] [bit] NOT NULL,\r\n" +
                "  [active_state_ac] [int] NOT NULL,\r\n" +
                "  [wifi_sync_type] [int] NOT NULL,\r\n" +
                "  [wake_sleep_timer] [int],\r\n" +
                "  [local_tls_authentication] [int] NOT NULL,\r\n" +
                "  [network_tls_authentication] [int] NOT NULL,\r\n" +
                "  [tls_cert_id] [int],\r\n" +
                "  [enable_eac] [bit] NOT NULL,\r\n" +
                "  [eac_vendors] [int] NOT NULL,\r\n" +
                "  [eac_hash] [int] NOT NULL,\r\n" +
                "  [eac_cert_id] [int],\r\n" +
                "  [enable_wired_8021x] [bit] NOT NULL,\r\n" +
                "  [wired_8021x_id] [int],\r\n" +
                "  [enable_8021x_in_s0] [bit] NOT NULL,\r\n" +
                "  [pxe_timeout] [int] NOT NULL,\r\n" +
                "  [enable_kvm_user_consent] [bit] NOT NULL,\r\n" +
                "  [kvm_user_consent_timeout] [int],\r\n" +
                "  [generate_rfb_password] [bit] NOT NULL,\r\n" +
                "  [rfb_password] [nchar](8)\r\n" +
                ")",
                //
                "\r\nINSERT INTO #csti_profiles(\r\n" +
                "  [profile_instance_id],\r\n" +
                "  [profile_id],\r\n" +
                "  [version],\r\n" +
                "  [profile_name],\r\n" +
                "  [description],\r\n" +
                "  [updated_by],\r\n" +
                "  [updated_time],\r\n" +
                "  [admin_user],\r\n" +
                "  [generate_admin_password],\r\n" +
                "  [admin_password],\r\n" +
                "  [mebx_password],\r\n" +
                "  [completed],\r\n" +
                "  [enable_ping],\r\n" +
                "  [enable_wifi],\r\n" +
                "  [enable_vpn_routing],\r\n" +
                "  [enable_webui],\r\n" +
                "  [enable_sol],\r\n" +
                "  [enable_ider],\r\n" +
                "  [enable_kvm],\r\n" +
                "  [enable_client_initiated],\r\n" +
                "  [validate_domain],\r\n" +
                "  [allow_empty_domain],\r\n" +
                "  [active_state_ac],\r\n" +
                "  [wifi_sync_type],\r\n" +
                "  [wake_sleep_timer],\r\n" +
                "  [local_tls_authentication],\r\n" +
                "  [network_tls_authentication],\r\n" +
                "  [tls_cert_id],\r\n" +
                "  [enable_eac],\r\n" +
                "  [eac_vendors],\r\n" +
                "  [eac_hash],\r\n" +
                "  [eac_cert_id],\r\n" +
                "  [enable_wired_8021x],\r\n" +
                "  [wired_8021x_id],\r\n" +
                "  [enable_8021x_in_s0],\r\n" +
                "  [pxe_timeout],\r\n" +
                "  [enable_kvm_user_consent],\r\n" +
                "  [kvm_user_consent_timeout],\r\n" +
                "  [generate_rfb_password],\r\n" +
                "  [rfb_password]\r\n" +
                ")\r\n" +
                "SELECT\r\n" +
                "    [p].[profile_id],  --   [profile_instance_id]\r\n" +
                "    [p].[profile_id],  --   [profile_id]\r\n" +
                "    1,  --   [version]\r\n" +
                "    SUBSTRING([p].[profile_name], 1, 32),  --   [profile_name]\r\n" +
                "    [p].[description],  --   [description]\r\n" +
                "    'Convertion',  --   [updated_by]\r\n" +
                "    GETUTCDATE(),  --   [updated_time]\r\n" +
                "    [p].[admin_user_name],  --   [admin_user]\r\n" +
                "    COALESCE([p].use_random_password, 0),  --   [generate_admin_password]\r\n" +
                "    [p].[admin_password],  --   [admin_password]\r\n" +
                "    SUBSTRING([p].[newMEBxPassword], 1, 32),  --   [mebx_password]\r\n" +
                "    1,  --   [completed]\r\n" +
                "    COALESCE([p].enable_ping, 0),  --   [enable_ping]\r\n" +
                "    COALESCE([enable_profiless_wireless], 0),  --   [enable_wifi]\r\n" +
                "    COALESCE([p].[enable_vpn_routing], 0),  --   [enable_vpn_routing]\r\n" +
                "    COALESCE([ei].[useWebUI], 0),  --   [enable_webui]\r\n" +
                "    COALESCE([ei].[useSerialOverLan], 0),  --   [enable_sol]\r\n" +
                "    COALESCE([ei].[useIdeRedirection], 0),  --   [enable_ider]\r\n" +
                "    0,  --   [enable_kvm]\r\n" +
                "    0, -- TBD!  --   [enable_client_initiated]\r\n" +
                "    COALESCE([p].[domain_validation], 0), -- [validate_domain]\r\n" +
                "    COALESCE([p].[empty_domain], 0), --  [allow_empty_domain]\r\n" +
                "    CASE [pp].[active_state_ac] WHEN 0 THEN 0 ELSE 5 END,  --   [active_state_ac]\r\n" +
                "    3,  --   [wifi_sync_type]\r\n" +
                "    CASE [pp].[active_state_ac]\r\n" +
                "      WHEN 0 THEN 0\r\n" +
                "      ELSE [pp].[wake_sleep_timer]/60\r\n" +
                "    END,  --   [wake_sleep_timer]\r\n" +
                "    [to].[local_tls_authentication],  --   [local_tls_authentication]\r\n" +
                "    [to].[network_tls_authentication],  --   [network_tls_authentication]\r\n" +
                "    CASE \r\n" +
                "    \t WHEN [p].[tls_server_cert] = 0 THEN NULL\r\n" +
                "\t WHEN (   [to].[local_tls_authentication] IN (1, 2)\r\n" +
                "               OR [to].[network_tls_authentication] IN (1, 2)\r\n" +
                "      \t      ) THEN  [p].[tls_server_cert]\r\n" +
                "         ELSE NULL\r\n" +
                "    END,  --   [tls_cert_id]\r\n" +
                "    COALESCE([p].[nac_enabled], 0),  --   [enable_eac]\r\n" +
                "    [p].[eac_vendor],  --   [eac_vendors]\r\n" +
                "    [p].[eac_hash],  --   [eac_hash]\r\n" +
                "    CASE\r\n" +
                "\tWHEN [p].[nac_cert] = 0 THEN NULL\r\n" +
                "\tWHEN  COALESCE([p].[nac_enabled], 0) = 1 THEN [p].[nac_cert]\r\n" +
                "\tELSE NULL\r\n" +
                "    END,  --   [eac_cert_id]\r\n" +
                "    CASE [p].[profile_8021x_wired_Id] WHEN NULL THEN 0 WHEN 0 THEN 0 ELSE 1 END, --   [enable_wired_8021x]\r\n" +
                "    CASE [p].[profile_8021x_wired_Id] WHEN 0 THEN NULL ELSE [p].[profile_8021x_wired_Id] END,  --   [wired_8021x_id]\r\n" +
                "    COALESCE([p].[enable_8021x_in_s0], 0),  --   [enable_8021x_in_s0]\r\n" +
                "    [p].[set_8021x_pxe_timeout],  --   [pxe_timeout]\r\n" +
                "    0,  --   [enable_kvm_user_consent]\r\n" +
                "    NULL,  --   [kvm_user_consent_timeout]\r\n" +
                "    0,  --   [generate_rfb_password]\r\n" +
                "    NULL  --   [rfb_password]\r\n" +
                "  FROM [dbo].[csti_profiles] AS [p]\r\n" +
                "    LEFT OUTER JOIN [dbo].[csti_power_policies] AS [pp]\r\n" +
                "      ON [p].[profile_id] = [pp].[profile_id]\r\n" +
                "    LEFT OUTER JOIN [dbo].[csti_tls_options] AS [to]\r\n" +
                "      ON [p].[profile_id] = [to].[profile_id]\r\n" +
                "    LEFT OUTER JOIN [dbo].[csti_enabled_interfaces] AS [ei]\r\n" +
                "      ON [p].[profile_id] = [ei].[profile_id]\r\n" +
                "WHERE [p].[profile_id] <> 1\r\n" +
                "AND   COALESCE([p].[vlan_mode], 0) <> 1",
                //
                "\r\nDELETE FROM #cert_gen_props\r\n" +
                "WHERE [profile_instance_id] NOT IN (\r\n" +
                "    SELECT [profile_instance_id]\r\n" +
                "    FROM    #csti_profiles) " ,
                //
                "\r\nUPDATE #csti_profiles\r\n" +
                "SET    #csti_profiles.[tls_cert_id] = (\r\n" +
                "    SELECT #cert_gen_props.[cert_id]\r\n" +
                "    FROM #cert_gen_props\r\n" +
                "    WHERE #cert_gen_props.[old_cert_id] = #csti_profiles.[tls_cert_id]\r\n" +
                "    AND   #cert_gen_props.[profile_instance_id] = #csti_profiles.[profile_instance_id]\r\n" +
                "    AND   #cert_gen_props.[old_first_cn] = 0\r\n" +
                ")\r\n" +
                "WHERE #csti_profiles.[tls_cert_id] IS NOT NULL" ,
                //
                "\r\nUPDATE #csti_profiles\r\n" +
                "SET    #csti_profiles.[eac_cert_id] = (\r\n" +
                "    SELECT #cert_gen_props.[cert_id]\r\n" +
                "    FROM #cert_gen_props\r\n" +
                "    WHERE #cert_gen_props.[old_cert_id] = #csti_profiles.[eac_cert_id]\r\n" +
                "    AND   #cert_gen_props.[profile_instance_id] = #csti_profiles.[profile_instance_id]\r\n" +
                "    AND   #cert_gen_props.[old_first_cn] = 0\r\n" +
                ")\r\n" +
                "WHERE #csti_profiles.[eac_cert_id] IS NOT NULL" ,
                //
                "\r\nCREATE TABLE #csti_wireless_profiles\r\n" +
                "(\r\n" +
                "  [wireless_profile_id] [int] NOT NULL IDENTITY(1, 1),\r\n" +
                "  [profile_instance_id] [int] NOT NULL,\r\n" +
                "  [profile_name] [nvarchar](32) NOT NULL,\r\n" +
                "  [priority] [int],\r\n" +
                "  [ssid] [nvarchar](32) NULL,\r\n" +
                "  [security_type] [int] NOT NULL,\r\n" +
                "  [encryption_type] [int] NOT NULL,\r\n" +
                "  [authentication_type] [int] NOT NULL,\r\n" +
                "  [pass_phrase] [nvarchar](63),\r\n" +
                "  [psk_key] [varbinary](32),\r\n" +
                "  [profile_8021x_id] [int],\r\n" +
                "  [old_profile_id] [int]\r\n" +
                ")",
                //
                "\r\nINSERT INTO #csti_wireless_profiles(\r\n" +
                "  [profile_instance_id],\r\n" +
                "  [profile_name],\r\n" +
                "  [priority],\r\n" +
                "  [ssid],\r\n" +
                "  [security_type],\r\n" +
                "  [encryption_type],\r\n" +
                "  [authentication_type],\r\n" +
                "  [pass_phrase],\r\n" +
                "  [psk_key],\r\n" +
                "  [profile_8021x_id],\r\n" +
                "  [old_profile_id] \r\n" +
                ")\r\n" +
                "SELECT\r\n" +
                "  [wpm].[profile_id],\r\n" +
                "  [wp].[profile_name],\r\n" +
                "  [wpm].[priority],\r\n" +
                "  [wp].[ssid],\r\n" +
                "  [wp].[key_management],\r\n" +
                "  [wp].[encryption_algorithm],\r\n" +
                "  CASE [wp].[authentication_type] WHEN 1 THEN 2 ELSE 0 END,\r\n" +
                "  [wp].[pass_phrase],\r\n" +
                "  NULL,\r\n" +
                "  [wp].[profile_802_id],\r\n" +
                "  [wpm].[wireless_profile_id]\r\n" +
                "FROM [dbo].[csti_wireless_profiles] AS [wp],\r\n" +
                "     [dbo].[csti_wireless_profile_map] AS [wpm]\r\n" +
                "WHERE [wp].[wireless_profile_id] = [wpm].[wireless_profile_id] \r\n" +
                "AND   [wp].[authentication_type] IS NOT NULL\r\n" +
                "AND   [wpm].[profile_id] IN (\r\n" +
                "    SELECT [profile_instance_id]\r\n" +
                "    FROM    #csti_profiles)",
                //
                "\r\nUPDATE #csti_profiles\r\n" +
                "SET    [enable_wifi] = 1\r\n" +
                "WHERE  [profile_instance_id] IN (SELECT [profile_instance_id] FROM #csti_wireless_profiles\r\n" +
                ")",
                //
                "CREATE TABLE #root_profiles (cert_id [int] NOT NULL, profile_id [int] NOT NULL)",
                //
                "\r\nINSERT INTO #root_profiles (cert_id, profile_id) \r\n" +
                "SELECT   [cert_id], [profile_id]\r\n" +
                "FROM    [dbo].[csti_profile_root_cert_map]",
                //
                "\r\nINSERT INTO #root_profiles (cert_id, profile_id) \r\n" +
                "SELECT DISTINCT [px].[server_cert_id], [p].[profile_id]\r\n" +
                "FROM  [dbo].[csti_profiles] AS [p], [dbo].[csti_profiles_8021x] AS [px]\r\n" +
                "WHERE [p].[profile_8021x_wired_Id] = [px].[profile_8021x_id]\r\n" +
                "AND   [p].[profile_8021x_wired_Id] <> 0\r\n" +
                "AND   [px].[server_cert_id] <> 0\r\n" +
                "AND   [px].[server_cert_id] IS NOT NULL\r\n" +
                "AND NOT EXISTS (\r\n" +
                "    SELECT 1 FROM #root_profiles\r\n" +
                "    WHERE #root_profiles.cert_id = [px].[server_cert_id]\r\n" +
                "    AND #root_profiles.profile_id = [p].[profile_id])",
                //
                "\r\nINSERT INTO #root_profiles (cert_id, profile_id) \r\n" +
                "SELECT DISTINCT [px].[server_cert_id], [wp].[profile_instance_id]\r\n" +
                "FROM  [dbo].[csti_profiles_8021x] AS [px],\r\n" +
                "      #csti_wireless_profiles AS [wp]\r\n" +
                "WHERE [px].[profile_8021x_id] = [wp].[profile_8021x_id]\r\n" +
                "AND NOT EXISTS (\r\n" +
                "    SELECT 1 FROM #root_profiles \r\n" +
                "    WHERE #root_profiles.cert_id = [px].[server_cert_id] \r\n" +
                "    AND #root_profiles.profile_id = [wp].[profile_instance_id])",
                //
                "\r\nINSERT INTO #root_profiles (cert_id, profile_id) \r\n" +
                "SELECT DISTINCT [m].[server_cert_id], [pm].[profile_id]\r\n" +
                "FROM [dbo].[csti_ra_mps] AS [m],\r\n" +
                "     [dbo].[csti_ra_policy_mps_map] AS [mm],\r\n" +
                "     [dbo].[csti_profile_ra_policy_map] AS [pm]\r\n" +
                "WHERE [m].[mps_id] = [mm].[mps_id]\r\n" +
                "AND   [mm].[policy_id] = [pm].[policy_id]\r\n" +
                "AND NOT EXISTS (\r\n" +
                "    SELECT 1 FROM #root_profiles \r\n" +
                "    WHERE #root_profiles.cert_id = [m].[server_cert_id]\r\n" +
                "    AND #root_profiles.profile_id = [pm].[profile_id])",
                //
                "\r\nCREATE TABLE #csti_profiles_8021x\r\n" +
                "(\r\n" +
                "  [profile_8021x_id] [int] NOT NULL IDENTITY(1, 1),\r\n" +
                "  [profile_instance_id] [int] NOT NULL,\r\n" +
                "  [profile_name] [nvarchar](32) NOT NULL,\r\n" +
                "  [protocol] [int] NOT NULL,\r\n" +
                "  [roaming_identity] [nvarchar](128),\r\n" +
                "  [root_cert_id] [int],\r\n" +
                "  [server_cert_name] [nvarchar](256),\r\n" +
                "  [server_cert_name_comparison] [int],\r\n" +
                "  [client_cert_id] [int],\r\n" +
                "  [old_profile_8021x_id] [int]\r\n" +
                ")",
                //
                "\r\nINSERT INTO #csti_profiles_8021x\r\n" +
                "(\r\n" +
                "  [profile_instance_id],\r\n" +
                "  [profile_name],\r\n" +
                "  [protocol],\r\n" +
                "  [roaming_identity],\r\n" +
                "  [root_cert_id],\r\n" +
                "  [server_cert_name],\r\n" +
                "  [server_cert_name_comparison],\r\n" +
                "  [client_cert_id],\r\n" +
                "  [old_profile_8021x_id]\r\n" +
                ")\r\n" +
                "SELECT DISTINCT\r\n" +
                "  [p].[profile_id],  -- [profile_instance_id]\r\n" +
                "  COALESCE(SUBSTRING([px].[profile_name], 1, 32), N'Profile' + CONVERT([nvarchar](25), [px].[profile_8021x_id])),  -- [profile_name]\r\n" +
                "  [px].[protocol],  -- [protocol]\r\n" +
                "  [px].[roaming_identity],  -- [roaming_identity]\r\n" +
                "  [px].[server_cert_id],  -- [root_cert_id]\r\n" +
                "  [px].[server_cert_name],  -- [server_cert_name]\r\n" +
                "  CASE [px].[server_cert_name_is_full] \r\n" +
                "    WHEN 1 THEN 0 \r\n" +
                "    ELSE CASE COALESCE(LEN([server_cert_name]), 0)\r\n" +
                "      WHEN 0 THEN NULL\r\n" +
                "      ELSE 1\r\n" +
                "    END\r\n" +
                "  END,  -- [server_cert_name_comparison]\r\n" +
                "  [cgp].[cert_id],  -- [client_cert_id]\r\n" +
                "  [px].[profile_8021x_id]  --  [old_profile_8021x_id]\r\n" +
                "FROM [dbo].[csti_profiles_8021x] AS [px]\r\n" +
                "  JOIN [dbo].[csti_profiles] AS [p]\r\n" +
                "    ON [px].[profile_8021x_id] = [p].[profile_8021x_wired_Id]\r\n" +
                "  LEFT OUTER JOIN #cert_gen_props AS [cgp]\r\n" +
                "    ON [px].[client_certificate_id] = [cgp].[old_cert_id]\r\n" +
                "    AND [p].[profile_id] =  [cgp].[profile_instance_id]\r\n" +
                "    AND [cgp].[old_first_cn] = 0\r\n" +
                "WHERE  [p].[profile_8021x_wired_Id] <> 0\r\n" +
                "AND    [px].[protocol] BETWEEN 0 AND 6\r\n" +
                "AND  [p].[profile_id] IN (\r\n" +
                "    SELECT [profile_instance_id]\r\n" +
                "    FROM    #csti_profiles)",
                //
                "\r\nINSERT INTO #csti_profiles_8021x\r\n" +
                "(\r\n" +
                "  [profile_instance_id],\r\n" +
                "  [profile_name],\r\n" +
                "  [protocol],\r\n" +
                "  [roaming_identity],\r\n" +
                "  [root_cert_id],\r\n" +
                "  [server_cert_name],\r\n" +
                "  [server_cert_name_comparison],\r\n" +
                "  [client_cert_id],\r\n" +
                "  [old_profile_8021x_id]\r\n" +
                ")\r\n" +
                "SELECT DISTINCT\r\n" +
                "  [wp].[profile_instance_id],  -- [profile_instance_id]\r\n" +
                "  COALESCE(SUBSTRING([px].[profile_name], 1, 32), N'Profile' + CONVERT([nvarchar](25), [px].[profile_8021x_id])),  -- [profile_name]\r\n" +
                "  [px].[protocol],  -- [protocol]\r\n" +
                "  [px].[roaming_identity],  -- [roaming_identity]\r\n" +
                "  [px].[server_cert_id],  -- [root_cert_id]\r\n" +
                "  [px].[server_cert_name],  -- [server_cert_name]\r\n" +
                "  CASE [px].[server_cert_name_is_full] \r\n" +
                "    WHEN 1 THEN 0\r\n" +
                "    ELSE CASE COALESCE(LEN([server_cert_name]), 0)\r\n" +
                "      WHEN 0 THEN NULL\r\n" +
                "      ELSE 1\r\n" +
                "    END\r\n" +
                "  END,  -- [server_cert_name_comparison]\r\n" +
                "  [cgp].[cert_id],  -- [client_cert_id]\r\n" +
                "  [px].[profile_8021x_id]  --  [old_profile_8021x_id]\r\n" +
                "FROM [dbo].[csti_profiles_8021x] AS [px]\r\n" +
                "  JOIN #csti_wireless_profiles AS [wp]\r\n" +
                "    ON [px].[profile_8021x_id] = [wp].[profile_8021x_id]\r\n" +
                "  LEFT OUTER JOIN #cert_gen_props AS [cgp]\r\n" +
                "    ON [px].[client_certificate_id] = [cgp].[old_cert_id]\r\n" +
                "    AND [wp].[profile_instance_id] =  [cgp].[profile_instance_id]\r\n" +
                "    AND [cgp].[old_first_cn] = 0\r\n" +
                "WHERE [wp].[profile_8021x_id] <> 0\r\n" +
                "AND   [px].[protocol] BETWEEN 0 AND 6\r\n" +
                "AND  [wp].[profile_instance_id] IN (\r\n" +
                "    SELECT [profile_instance_id]\r\n" +
                "    FROM    #csti_profiles)\r\n" +
                "AND NOT EXISTS (\r\n" +
                "    SELECT 1\r\n" +
                "    FROM  #csti_profiles_8021x AS [twp]\r\n" +
                "    WHERE [twp].[old_profile_8021x_id] = [px].[profile_8021x_id]\r\n" +
                "    AND   [twp].[profile_instance_id] = [wp].[profile_instance_id]\r\n" +
                ")",
                //
                "\r\n\r\nUPDATE #csti_profiles\r\n" +
                "SET    #csti_profiles.[wired_8021x_id] = (\r\n" +
                "    SELECT [profile_8021x_id]\r\n" +
                "    FROM  #csti_profiles_8021x\r\n" +
                "    WHERE #csti_profiles_8021x.[old_profile_8021x_id] = #csti_profiles.[wired_8021x_id]\r\n" +
                "    AND   #csti_profiles_8021x.[profile_instance_id] =  #csti_profiles.[profile_instance_id] )",
                //
                "\r\nUPDATE #csti_wireless_profiles\r\n" +
                "SET    #csti_wireless_profiles.[profile_8021x_id] = (\r\n" +
                "    SELECT [profile_8021x_id]\r\n" +
                "    FROM  #csti_profiles_8021x\r\n" +
                "    WHERE #csti_profiles_8021x.[old_profile_8021x_id] = #csti_wireless_profiles.[profile_8021x_id]\r\n" +
                "    AND   #csti_profiles_8021x.[profile_instance_id] = #csti_wireless_profiles.[profile_instance_id] )",
                //
                "\r\nCREATE TABLE #root_certificates\r\n" +
                "(\r\n" +
                "  [cert_id] [int] IDENTITY(1,1) NOT NULL,\r\n" +
                "  [profile_instance_id] [int] NOT NULL,\r\n" +
                "  [cert_data] [varbinary](6000)  NOT NULL,\r\n" +
                "  [old_cert_id] [int]\r\n" +
                ")",
                //
                "\r\nINSERT INTO #root_certificates\r\n" +
                "(\r\n" +
                "  [profile_instance_id],\r\n" +
                "  [cert_data],\r\n" +
                "  [old_cert_id]\r\n" +
                ")\r\n" +
                "SELECT \r\n" +
                "  [rp].profile_id,\r\n" +
                "  SUBSTRING([c].[certificate], 1, [c].[certificate_length]),\r\n" +
                "  [c].[certificate_id]\r\n" +
                "FROM [dbo].[csti_certificates] AS [c],\r\n" +
                "     #root_profiles AS [rp]\r\n" +
                "WHERE [rp].cert_id = [c].[certificate_id]\r\n" +
                "AND   [rp].profile_id IN (\r\n" +
                "    SELECT [profile_instance_id]\r\n" +
                "    FROM    #csti_profiles)",
                //
                "\r\nUPDATE #csti_profiles_8021x\r\n" +
                "SET #csti_profiles_8021x.[root_cert_id] = (\r\n" +
                "    SELECT #root_certificates.[cert_id]\r\n" +
                "    FROM   #root_certificates\r\n" +
                "    WHERE  #root_certificates.[old_cert_id] = #csti_profiles_8021x.[root_cert_id]\r\n" +
                "    AND    #root_certificates.[profile_instance_id] = #csti_profiles_8021x.[profile_instance_id])\r\n" +
                "WHERE  #csti_profiles_8021x.[root_cert_id] IS NOT NULL",
                //
                "\r\nCREATE TABLE #environment_detection_suffixes\r\n" +
                "(\r\n" +
                "  profile_instance_id int NOT NULL,\r\n" +
                "  suffix [nvarchar](64)  NOT NULL,\r\n" +
                ")",
                //
                "\r\nINSERT INTO #environment_detection_suffixes\r\n" +
                "(\r\n" +
                "  profile_instance_id,\r\n" +
                "  suffix\r\n" +
                ")\r\n" +
                "SELECT \r\n" +
                "  [edm].[profile_id],\r\n" +
                "  [ed].[suffix]\r\n" +
                "FROM [dbo].[csti_env_detection_suffixes] AS [ed],\r\n" +
                "     [dbo].[csti_profile_env_detection_map] AS [edm]\r\n" +
                "WHERE\r\n" +
                "     [edm].[suffix_id] = [ed].[suffix_id]\r\n" +
                "AND [edm].[profile_id] IN (\r\n" +
                "    SELECT [profile_instance_id]\r\n" +
                "    FROM    #csti_profiles)",
                //
                "\r\nCREATE TABLE #csti_crls\r\n" +
                "(\r\n" +
                "[crl_id] [int] NOT NULL IDENTITY(1, 1),\r\n" +
                "[profile_instance_id] [int] NOT NULL,\r\n" +
                "[crl_url] [nvarchar] (2083) NOT NULL,\r\n" +
                "[old_crl] [int],\r\n" +
                "[old_crlurl] [int]\r\n" +
                ")",
                //
                "\r\nINSERT INTO #csti_crls([profile_instance_id], [crl_url], [old_crl], [old_crlurl]) \r\n" +
                "SELECT [c].[profile_id], [cu].[crl_url], [c].[crl_id], [cu].[crlUrl_id]\r\n" +
                "FROM [dbo].[csti_crls] AS [c], [dbo].[csti_crlUrls] AS [cu]\r\n" +
                "WHERE [c].[crl_id] = [cu].[crl_id]\r\n" +
                "AND [c].[profile_id] IN (\r\n" +
                "    SELECT [profile_instance_id]\r\n" +
                "    FROM    #csti_profiles)",
                //
                "\r\nCREATE TABLE #csti_mps\r\n" +
                "(\r\n" +
                "  [mps_id] [int] IDENTITY(1,1) NOT NULL,\r\n" +
                "  [profile_instance_id] [int] NOT NULL,\r\n" +
                "  [mps_address] [nvarchar](512) NOT NULL,\r\n" +
                "  [mps_address_type] [int] NOT NULL,\r\n" +
                "  [mps_address_port] [int] NOT NULL,\r\n" +
                "  [mps_cn] [nvarchar](512),\r\n" +
                "  [mps_authentication_type] [int] NOT NULL,\r\n" +
                "  [client_cert_id] [int],\r\n" +
                "  [mps_username] [nvarchar](32) ,\r\n" +
                "  [mps_password] [nvarchar](32) ,\r\n" +
                "  [old_mps_id] [int]\r\n" +
                ")",
                //
                "\r\nINSERT INTO #csti_mps(\r\n" +
                "  [profile_instance_id],\r\n" +
                "  [mps_address],\r\n" +
                "  [mps_address_type],\r\n" +
                "  [mps_address_port],\r\n" +
                "  [mps_cn],\r\n" +
                "  [mps_authentication_type],\r\n" +
                "  [client_cert_id],\r\n" +
                "  [mps_username],\r\n" +
                "  [mps_password],\r\n" +
                "  [old_mps_id]\r\n" +
                ") \r\n" +
                "SELECT DISTINCT\r\n" +
                "  [pm].[profile_id],\r\n" +
                "  [m].[mps_address],\r\n" +
                "  CASE [m].[mps_address_type] WHEN 3 THEN 1 ELSE 0 END,\r\n" +
                "  [m].[mps_address_port],\r\n" +
                "  [m].[mps_cn],\r\n" +
                "  0,\r\n" +
                "  [cgp].[cert_id],\r\n" +
                "  NULL,\r\n" +
                "  NULL,\r\n" +
                "  [m].[mps_id]\r\n" +
                "FROM  [dbo].[csti_ra_mps] AS [m]\r\n" +
                "  JOIN [dbo].[csti_ra_policy_mps_map] AS [mm]\r\n" +
                "    ON [m].[mps_id] = [mm].[mps_id]\r\n" +
                "  JOIN [dbo].[csti_profile_ra_policy_map] AS [pm]\r\n" +
                "    ON [mm].[policy_id] = [pm].[policy_id]\r\n" +
                "  LEFT OUTER JOIN #cert_gen_props AS [cgp]\r\n" +
                "    ON [m].[client_certificate_id] = [cgp].[old_cert_id]\r\n" +
                "    AND [pm].[profile_id] =  [cgp].[profile_instance_id]\r\n" +
                "    AND [m].[cert_subject_name_type] = [cgp].[old_first_cn]\r\n" +
                "WHERE  [pm].[profile_id] IN (\r\n" +
                "    SELECT [profile_instance_id]\r\n" +
                "    FROM    #csti_profiles)",
                //
                "\r\nCREATE TABLE #csti_ra_policy\r\n" +
                "(\r\n" +
                "  [policy_id] [int] IDENTITY(1,1) NOT NULL,\r\n" +
                "  [profile_instance_id] [int] NOT NULL,\r\n" +
                "  [policy_name] [nvarchar](32) NOT NULL,\r\n" +
                "  [tunnel_life_time] [int] NOT NULL,\r\n" +
                "  [user_trigger] [bit] NOT NULL,\r\n" +
                "  [alert_trigger] [bit] NOT NULL,\r\n" +
                "  [periodic_trigger] [bit] NOT NULL,\r\n" +
                "  [time_between_conn] [int],\r\n" +
                "  [primary_mps_id] [int] NOT NULL,\r\n" +
                "  [secondary_mps_id] [int] ,\r\n" +
                "  [old_policy_id] [int]\r\n" +
                ")",
                //
                "\r\nINSERT INTO #csti_ra_policy(\r\n" +
                "  [profile_instance_id],\r\n" +
                "  [policy_name],\r\n" +
                "  [tunnel_life_time],\r\n" +
                "  [user_trigger],\r\n" +
                "  [alert_trigger],\r\n" +
                "  [periodic_trigger],\r\n" +
                "  [time_between_conn],\r\n" +
                "  [primary_mps_id],\r\n" +
                "  [secondary_mps_id],\r\n" +
                "  [old_policy_id]\r\n" +
                ") \r\n" +
                "SELECT\r\n" +
                "  [pm].[profile_id],\r\n" +
                "  SUBSTRING([p].[policy_name], 1, 32),\r\n" +
                "  CONVERT([int], [p].[tunnel_life_time]),\r\n" +
                "  COALESCE([p].[user_trigger], 0),\r\n" +
                "  COALESCE([p].[alert_trigger], 0),\r\n" +
                "  COALESCE([p].[periodic_trigger], 0),\r\n" +
                "  [p].[time_between_conn],\r\n" +
                "  [mm1].[mps_id], -- OLD!\r\n" +
                "  NULL,\r\n" +
                "  [p].[policy_id]\r\n" +
                "FROM\r\n" +
                "  [dbo].[csti_ra_policies] AS [p]\r\n" +
                "  JOIN [dbo].[csti_profile_ra_policy_map] AS [pm]\r\n" +
                "    ON [p].[policy_id] = [pm].[policy_id]\r\n" +
                "  LEFT OUTER JOIN [dbo].[csti_ra_policy_mps_map] AS [mm1]\r\n" +
                "    ON  [p].[policy_id] = [mm1].[policy_id]\r\n" +
                "    AND  [mm1].[primary_mps] = 0\r\n" +
                "WHERE [pm].[profile_id] IN (\r\n" +
                "    SELECT [profile_instance_id]\r\n" +
                "    FROM    #csti_profiles)",
                //
                "\r\nUPDATE #csti_profiles\r\n" +
                "SET    [enable_client_initiated] = 1\r\n" +
                "WHERE #csti_profiles.[profile_instance_id] IN (\r\n" +
                "      SELECT [profile_instance_id]\r\n" +
                "      FROM  #csti_ra_policy\r\n" +
                "      WHERE [user_trigger] = 1\r\n" +
                ")",
                //
                "\r\nUPDATE  #csti_ra_policy\r\n" +
                "SET   #csti_ra_policy.[primary_mps_id] = (\r\n" +
                "    SELECT #csti_mps.[mps_id] FROM #csti_mps\r\n" +
                "    WHERE #csti_mps.[profile_instance_id] = #csti_ra_policy.[profile_instance_id]\r\n" +
                "    AND #csti_mps.[old_mps_id] = #csti_ra_policy.[primary_mps_id])",
                //
                "\r\nUPDATE  #csti_ra_policy\r\n" +
                "SET   #csti_ra_policy.[secondary_mps_id] = ( -- old\r\n" +
                "      SELECT [dbo].[csti_ra_policy_mps_map].[mps_id]\r\n" +
                "      FROM  [dbo].[csti_ra_policy_mps_map]\r\n" +
                "      WHERE  [dbo].[csti_ra_policy_mps_map].[policy_id] = #csti_ra_policy.[old_policy_id]\r\n" +
                "      AND    [dbo].[csti_ra_policy_mps_map].[primary_mps] = 1 )",
                //
                "\r\nUPDATE  #csti_ra_policy\r\n" +
                "SET   #csti_ra_policy.[secondary_mps_id] = (\r\n" +
                "    SELECT #csti_mps.[mps_id] FROM #csti_mps\r\n" +
                "    WHERE #csti_mps.[profile_instance_id] = #csti_ra_policy.[profile_instance_id]\r\n" +
                "    AND #csti_mps.[old_mps_id] = #csti_ra_policy.[secondary_mps_id])",
                //
                "\r\nCREATE TABLE #fqdn_cn\r\n" +
                "(\r\n" +
                "[profile_instance_id] [int] NOT NULL,\r\n" +
                "[fqdn_cn] [nvarchar] (64) NOT NULL\r\n" +
                ")",
                //
                "\r\nINSERT INTO #fqdn_cn([fqdn_cn], [profile_instance_id]) \r\n" +
                "SELECT [fqdn_cn], [profile_id] \r\n" +
                "FROM [dbo].[csti_fqdn_cn]\r\n" +
                "WHERE [profile_id] IN (\r\n" +
                "    SELECT [profile_instance_id]\r\n" +
                "    FROM    #csti_profiles)",
                //
                "\r\nCREATE TABLE #csti_acls\r\n" +
                "(\r\n" +
                "[acl_id] [int] NOT NULL,\r\n" +
                "[profile_instance_id] [int] NOT NULL,\r\n" +
                "[user_type] [int] NOT NULL,\r\n" +
                "[digest_username] [nvarchar] (16) NULL,\r\n" +
                "[digest_password] [nvarchar] (256) NULL,\r\n" +
                "[kerberos_sid] [varbinary] (256) NULL,\r\n" +
                "[access_permission_type] [int] NOT NULL,\r\n" +
                ")",
                //
                "\r\nINSERT INTO #csti_acls(\r\n" +
                "[acl_id],\r\n" +
                " [profile_instance_id],\r\n" +
                "[user_type],\r\n" +
                "[digest_username], [digest_password], [kerberos_sid], [access_permission_type])\r\n" +
                "SELECT [acl_id], [profile_id],\r\n" +
                "CASE [user_type] WHEN 1 THEN 2 ELSE 1 END, \r\n" +
                "SUBSTRING([user_name],1, 16), [password], [sid], [access_permission_type]\r\n" +
                "FROM [dbo].[csti_acls]\r\n" +
                "WHERE [profile_id] IN (\r\n" +
                "    SELECT [profile_instance_id]\r\n" +
                "    FROM    #csti_profiles)",
                //
                "\r\nCREATE TABLE #csti_realms\r\n" +
                "(\r\n" +
                "[acl_id] [int] NOT NULL,\r\n" +
                "[realm] [int] NOT NULL\r\n" +
                ")",
                //
                "\r\nINSERT INTO #csti_realms([acl_id], [realm]) SELECT [acl_id], [realm_type] FROM [dbo].[csti_realms]\r\n" +
                "WHERE [acl_id] IN (\r\n" +
                "    SELECT [acl_id]\r\n" +
                "    FROM  #csti_acls)",
                //
                "\r\nCREATE TABLE #csti_crl_serial_number\r\n" +
                "(\r\n" +
                "[crl_id] [int] NOT NULL,\r\n" +
                "[serial_number] [varbinary] (6000) NOT NULL\r\n" +
                ")",
                //
                "\r\nINSERT INTO #csti_crl_serial_number([crl_id], [serial_number]) \r\n" +
                "SELECT [c].[crl_id], SUBSTRING([sn].[serial_number],1,[sn].[serial_number_length])\r\n" +
                "FROM [dbo].[csti_serial_numbers] AS [sn], #csti_crls AS [c]\r\n" +
                "WHERE [sn].[crlUrl_id] = [c].[old_crlurl]" 
            };

            string sqlCommandBase = "USE [" + EscapeIdentifier(dbConn.ConnParams.DBName) + "];" + '\n';

            // Default read of the profiles table from #csti_profiles. When dbVersionNum is 480 or
            // above, it is replaced below by a read of the stored profile table.
            string sqlCommand = "\r\nSELECT\r\n" +
                "  [profile_instance_id],\r\n" +
                "  [profile_id],\r\n" +
                "  [version],\r\n" +
                "  [profile_name],\r\n" +
                "  [description],\r\n" +
                "  [updated_by],\r\n" +
                "  [updated_time],\r\n" +
                "  [admin_user],\r\n" +
                "  [generate_admin_password],\r\n" +
                "  [admin_password],\r\n" +
                "  [mebx_password],\r\n" +
                "  [completed],\r\n" +
                "  [enable_ping],\r\n" +
                "  [enable_wifi],\r\n" +
                "  [enable_vpn_routing],\r\n" +
                "  [enable_webui],\r\n" +
                "  [enable_sol],\r\n" +
                "  [enable_ider],\r\n" +
                "  [enable_kvm],\r\n" +
                "  [enable_client_initiated],\r\n" +
                "  [validate_domain],\r\n" +
                "  [allow_empty_domain],\r\n" +
                "  [active_state_ac],\r\n" +
                "  [wifi_sync_type],\r\n" +
                "  [wake_sleep_timer],\r\n" +
                "  [local_tls_authentication],\r\n" +
                "  [network_tls_authentication],\r\n" +
                "  [tls_cert_id],\r\n" +
                "  [enable_eac],\r\n" +
                "  [eac_vendors],\r\n" +
                "  [eac_hash],\r\n" +
                "  [eac_cert_id],\r\n" +
                "  [enable_wired_8021x],\r\n" +
                "  [wired_8021x_id],\r\n" +
                "  [enable_8021x_in_s0],\r\n" +
                "  [pxe_timeout],\r\n" +
                "  [enable_kvm_user_consent],\r\n" +
                "  [kvm_user_consent_timeout],\r\n" +
                "  [generate_rfb_password],\r\n" +
                "  [rfb_password]\r\n" +
                "FROM #csti_profiles";
            // Suffix rows per profile, gathered from csti_profile_env_detection_map and
            // csti_env_detection_suffixes for the kept profiles.
            string sqlCommand1 = "\r\n" +
                "SELECT\r\n" +
                "  profile_instance_id,\r\n" +
                "  suffix\r\n" +
                "FROM #environment_detection_suffixes";
            // mps_id is a new identity. client_cert_id is the #cert_gen_props cert_id matched on
            // old certificate id, profile and first_cn, and it is NULL when nothing matched.
            // mps_address_type 3 became 1 and all others 0, and mps_authentication_type is written
            // as 0 for every row.
            string sqlCommand2 = "\r\n" +
                "SELECT\r\n" +
                "  [mps_id],\r\n" +
                "  [profile_instance_id],\r\n" +
                "  [mps_address],\r\n" +
                "  [mps_address_type],\r\n" +
                "  [mps_address_port],\r\n" +
                "  [mps_cn],\r\n" +
                "  [mps_authentication_type],\r\n" +
                "  [client_cert_id],\r\n" +
                "  [mps_username],\r\n" +
                "  [mps_password]\r\n" +
                "FROM #csti_mps";
            // Policy rows per kept profile. The primary MPS comes from the mapping row with
            // primary_mps 0 and the secondary from primary_mps 1, and both are then rewritten to
            // the #csti_mps ids of the same profile. Profiles with a user_trigger policy had
            // enable_client_initiated set to 1.
            string sqlCommand3 = "\r\n" +
                "SELECT\r\n" +
                "  [policy_id],\r\n" +
                "  [profile_instance_id],\r\n" +
                "  [policy_name],\r\n" +
                "  [tunnel_life_time],\r\n" +
                "  [user_trigger],\r\n" +
                "  [alert_trigger],\r\n" +
                "  [periodic_trigger],\r\n" +
                "  [time_between_conn],\r\n" +
                "  [primary_mps_id],\r\n" +
                "  [secondary_mps_id]\r\n" +
                "FROM #csti_ra_policy";
            // 802.1x rows come first from wired profiles and then from wireless ones not already
            // copied for that profile, limited to protocols 0 to 6. root_cert_id was rewritten to
            // #root_certificates ids, and client_cert_id points at #cert_gen_props. The name is
            // cut to 32 characters, or built as 'Profile' plus the old id, such as 'Profile7',
            // when it is absent.
            string sqlCommand4 = "\r\n" +
                "SELECT\r\n" +
                "  [profile_8021x_id],\r\n" +
                "  [profile_instance_id],\r\n" +
                "  [profile_name],\r\n" +
                "  [protocol],\r\n" +
                "  [roaming_identity],\r\n" +
                "  [root_cert_id],\r\n" +
                "  [server_cert_name],\r\n" +
                "  [server_cert_name_comparison],\r\n" +
                "  [client_cert_id]\r\n" +
                "FROM #csti_profiles_8021x";
            // Wireless rows for kept profiles whose authentication_type is set.
            // authentication_type 1 became 2 and all others 0, psk_key is NULL, and
            // profile_8021x_id was rewritten to the new #csti_profiles_8021x id. Profiles with any
            // row here had enable_wifi set to 1.
            string sqlCommand5 = "\r\n" +
                 "SELECT\r\n" +
                 "  [wireless_profile_id],\r\n" +
                 "  [profile_instance_id],\r\n" +
                 "  [profile_name],\r\n" +
                 "  [priority],\r\n" +
                 "  [ssid],\r\n" +
                 "  [security_type],\r\n" +
                 "  [encryption_type],\r\n" +
                 "  [authentication_type],\r\n" +
                 "  [pass_phrase],\r\n" +
                 "  [psk_key],\r\n" +
                 "  [profile_8021x_id]\r\n" +
                 "FROM #csti_wireless_profiles";
            // fqdn_cn values from csti_fqdn_cn for the kept profiles, copied unchanged.
            string sqlCommand6 = "\r\n" +
                "SELECT\r\n" +
                "  [profile_instance_id],\r\n" +
                "  [fqdn_cn]\r\n" +
                "FROM #fqdn_cn";
            // crl_id is a new identity for each profile and URL pair from csti_crls joined with
            // csti_crlUrls. The old ids stay in the # table so serial numbers can be linked to the
            // new id.
            string sqlCommand7 = "\r\n" +
                 "SELECT\r\n" +
                 "  [crl_id],\r\n" +
                 "  [profile_instance_id],\r\n" +
                 "  [crl_url]\r\n" +
                 "FROM #csti_crls";
            // Serial numbers are cut to their stored length and linked through the old URL id to
            // the new crl_id.
            string sqlCommand8 = "\r\n" +
                 "SELECT\r\n" +
                 "  [crl_id],\r\n" +
                 "  [serial_number]\r\n" +
                 "FROM #csti_crl_serial_number";
            // ACL rows keep their old acl_id. user_type 1 became 2 and everything else 1, and user
            // names are cut to 16 characters.
            string sqlCommand9 = "\r\n" +
                 "SELECT\r\n" +
                 "  [acl_id],\r\n" +
                 "  [profile_instance_id],\r\n" +
                 "  [user_type],\r\n" +
                 "  [digest_username],\r\n" +
                 "  [digest_password],\r\n" +
                 "  [kerberos_sid],\r\n" +
                 "  [access_permission_type]\r\n" +
                 "FROM #csti_acls";
            // Realms for the ACL ids copied above, with realm_type read as realm.
            string sqlCommand10 = "\r\n" +
                "SELECT\r\n" +
                "  [acl_id],\r\n" +
                "  [realm]\r\n" +
                "FROM #csti_realms";
            // Root certificate bytes trimmed to certificate_length, one row per certificate and
            // kept profile. For example, a stored length of 900 yields the first 900 bytes of the
            // field.
            string sqlCommand11 = "\r\n" +
                "SELECT\r\n" +
                "  [cert_id],\r\n" +
                "  [profile_instance_id],\r\n" +
                "  [cert_data]\r\n" +
                "FROM #root_certificates";
            // One row per certificate, profile and first_cn triple. ca_target is the fqdn, a
            // backslash and the name, or the name alone when the fqdn is NULL. ca_cns is chosen by
            // first_cn and the first_cert_cn setting. Rows for profiles that were not kept were
            // deleted.
            string sqlCommand12 = "\r\n" +
                "SELECT \r\n" +
                "  [cert_id],\r\n" +
                "  [profile_instance_id],\r\n" +
                "  [ca_target],\r\n" +
                "  [ca_type],\r\n" +
                "  [ca_cns],\r\n" +
                "  [cert_template]\r\n" +
                "FROM #cert_gen_props";
            // Every field starts as null. Because tabs is an out parameter, any table not yet
            // loaded when an exception leaves reads as null in the caller's struct.
            tabs.profiles = null;
            tabs.detectionSuffixes = null;
            tabs.mps = null;
            tabs.raPolicy = null;
            tabs.profiles8021x = null;
            tabs.wirelessProfiles = null;
            tabs.fqdnCn = null;
            tabs.crls = null;
            tabs.CrlSerialNumber = null;
            tabs.acls = null;
            tabs.realms = null;
            tabs.rootCertificates = null;
            tabs.certGenProps = null;

            // The USE statement runs by itself first. The # tables and the current database are
            // session state, so every statement below depends on running in this same session.
            SqlUtils.ExecuteSQL(ref dbConn, sqlCommandBase);

            // At 480 and above, the stored profiles are read directly. Below 480, the # tables are
            // rebuilt from the 7.x tables.
            if (dbVersionNum >= 480) //DB versions 8 and 9
            {
                // Replace binds to the last literal only, so the final clause reads FROM
                // [dbo].profile and the column list is left untouched.
                sqlCommand = "\r\nSELECT\r\n" +
                    "  [profile_id],\r\n" +
                    "  [profile_name],\r\n" +
                    "  [profile_xml]\r\n" +
                    "FROM #profile".Replace("#", "[dbo].");
            }
            else //DB versions 7 to 7.9
            {
                // Drops # tables left by an earlier call in this session, because each list
                // creates them with CREATE TABLE and would fail on an existing name. Every table
                // that the two lists create is in this set.
                DropTempTable("#cert_profiles");
                DropTempTable("#cert_gen_props");
                DropTempTable("#csti_profiles");
                DropTempTable("#csti_wireless_profiles");
                DropTempTable("#root_profiles");
                DropTempTable("#csti_profiles_8021x");
                DropTempTable("#root_certificates");
                DropTempTable("#environment_detection_suffixes");
                DropTempTable("#csti_crls");
                DropTempTable("#csti_mps");
                DropTempTable("#csti_ra_policy");
                DropTempTable("#fqdn_cn");
                DropTempTable("#csti_acls");
                DropTempTable("#csti_realms");
                DropTempTable("#csti_crl_serial_number");

                if (dbVersionNum >= 453) //DB versions 7.1 to 7.9
                {
                    // Each statement is sent separately and in order. A failure throws out of the
                    // loop, so later statements do not run, and the # tables built so far stay in
                    // the session until the drops at the start of the next call.
                    foreach (string query in queryPre80)
                    {
                        SqlUtils.ExecuteSQL(ref dbConn, query);
                    }
                }
                else //DB version 7.0
                {
                    // The queryPre71 list runs the same way, one statement at a time in order.
                    foreach (string query in queryPre71)
                    {
                        SqlUtils.ExecuteSQL(ref dbConn, query);
                    }
                }
            }

            // Loads the results into the struct fields in a fixed order. Each read takes the whole
            // # table with no row cap, unlike the paged getAMTs and getPSKs.
            SqlUtils.LoadTable(ref dbConn, sqlCommand, out tabs.profiles);
            SqlUtils.LoadTable(ref dbConn, sqlCommand1, out tabs.detectionSuffixes);
            SqlUtils.LoadTable(ref dbConn, sqlCommand2, out tabs.mps);
            SqlUtils.LoadTable(ref dbConn, sqlCommand3, out tabs.raPolicy);
            SqlUtils.LoadTable(ref dbConn, sqlCommand4, out tabs.profiles8021x);
            SqlUtils.LoadTable(ref dbConn, sqlCommand5, out tabs.wirelessProfiles);
            SqlUtils.LoadTable(ref dbConn, sqlCommand6, out tabs.fqdnCn);
            SqlUtils.LoadTable(ref dbConn, sqlCommand7, out tabs.crls);
            SqlUtils.LoadTable(ref dbConn, sqlCommand8, out tabs.CrlSerialNumber);
            SqlUtils.LoadTable(ref dbConn, sqlCommand9, out tabs.acls);
            SqlUtils.LoadTable(ref dbConn, sqlCommand10, out tabs.realms);
            SqlUtils.LoadTable(ref dbConn, sqlCommand11, out tabs.rootCertificates);
            SqlUtils.LoadTable(ref dbConn, sqlCommand12, out tabs.certGenProps);
        }
        //Migration Stage 1 Verify the configuration of the MEBx console.
        public void GetAskForAdminPassword(out bool askForAdminPassword)
        {
            // Always reports false; no query is made.
            askForAdminPassword = false;
        }
        //Migration Stage 1 ADIntegration value
        public void GetADIntegration(out bool integrated)
        {
            // Reads the ad_integration setting from global_settings at 480 and above, or the
            // use_ad row with configuration_conf 1 from csti_configuration below that. It reports
            // true only when the value's text is '1' or '2'; no row, a NULL cell and every other
            // value give false.
            integrated = false;

            // The USE prefix and the query go in one batch, so the unqualified table name resolves
            // in the target database.
            string sqlCommand = "USE [" + EscapeIdentifier(dbConn.ConnParams.DBName) + "];";
            if (dbVersionNum >= 480) //DB versions 8 and 9  and 10
            {
                sqlCommand += "\r\nSELECT [configuration_value]\r\n" +
                    "FROM [global_settings]\r\n" +
                    "WHERE [configuration_name] = N'ad_integration'";
            }
            else //DB versions 7 to 7.9
            {
                sqlCommand += "\r\nSELECT [configuration_value]\r\n" +
                    "FROM [csti_configuration]\r\n" +
                    "WHERE [configuration_conf] = 1\r\n" +
                    "AND [configuration_name] = N'use_ad'";
            }
            // The command runs on dbConn.Connection as it stands, and this method has no open
            // check, so the connection must already be open.
            SqlCommand cmd = new SqlCommand(sqlCommand, dbConn.Connection);

            try
            {
                object result = cmd.ExecuteScalar();

                // No row gives null, which leaves false. A NULL cell arrives as DBNull, whose text
                // is empty, so it also gives false.
                if (result != null)
                {
                    // A stored 2 prints as '2' whether the column holds text or an int, so either
                    // column type works here; '0' gives false.
                    integrated = result.ToString() == "1" || result.ToString() == "2";
                }
            }
            catch (SqlException ex)
            {
                Logging.LogFileOnlyError(ex);
                int error = DBToolErrors.ReturnCodes.GetSQLErrorCode(ex.Number);
                // Mapped as in DBExists. Non-SQL exceptions are not caught here and reach the
                // caller unchanged.
                throw new SCSException(error, (error == SCSException.ERR_SQL_EXCEPTION) ? ex.Message : "", ex.Number);
            }
        }


        //Commom DBOperations functions shared by both console versions
        public void CreateDBOperation(string serverName, string DBName, string username, SecureString password, bool compare = true)
        {
            // Points the shared static connection at a new server and database, then reads the
            // version. By default, CompareDBVersion(521) requires the database to map to exactly
            // 521, which is 12.1, and otherwise throws with the actual mapped number. With compare
            // false, it only calls GetDBVersion. connParams starts fresh on each call, so nothing
            // from an earlier connection carries over.
            ConnectionParams connParams = new ConnectionParams();
            LoadDBConnectionParams(serverName, DBName, username, password, ref connParams);
            if(compare)
                CompareDBVersion(521, false);
            else
                GetDBVersion();
        }

        public void TestConnection()
        {
            dbConn.TestConnection();
        }

        /// <summary>
        /// Fills the parameters and replaces the static dbConn with a new DBConnection built from
        /// them. SQL authentication fields are set only for a non-empty username. With a null or
        /// empty username, the credential fields keep whatever ConnectionParams starts them with.
        /// </summary>
        private bool LoadDBConnectionParams(string serverName, string DBName, string username, SecureString password, ref ConnectionParams connParams)
        {
            connParams.serverName = serverName;
            connParams.DBName = DBName;
            if (!string.IsNullOrEmpty(username))
            {
                connParams.credentials.Username = username;
                connParams.credentials.IsSQLAuth = true;
                connParams.credentials.Password = password;
            }
            
            // The new DBConnection becomes the shared static one at once, so instances created
            // earlier also switch to it.
            dbConn = new DBConnection(connParams);
            return true;
        }

        /// <summary>
        /// Retrieves the Database upgrade status to determine whether DB upgrade is in progress.
        /// 
        /// Throws an Exception if the Database upgrade is in progress.
        /// </summary>
        public void CheckUpgradeStatus()
        {
            string sqlCommandBase = "USE [" + EscapeIdentifier(dbConn.ConnParams.DBName) + "];" + '\n';

            // As in GetDBVersion, a null or closed connection first gets the USE statement through
            // SqlUtils.ExecuteSQL. The query below repeats the USE in its own batch.
            if (dbConn.Connection == null || dbConn.Connection.State == ConnectionState.Closed)
            {
                SqlUtils.ExecuteSQL(ref dbConn, sqlCommandBase);
            }

            SqlCommand cmd = new SqlCommand(
                sqlCommandBase + 
                "SELECT configuration_value FROM [dbo].[global_settings] WHERE configuration_name = 'upgrade_status'",
                dbConn.Connection);

            try
            {
                object result = cmd.ExecuteScalar();
                // The stored text is trimmed and lower-cased before the switch, so ' Started '
                // counts as started. Any other value, an empty one, or no row returns normally. A
                // NULL cell fails the string cast and becomes ERR_UNEXPECTED.
                if (result != null && (string)result != String.Empty)
                {
                    switch ((result as string).Trim().ToLowerInvariant())
                    {
                        case "started":
                            throw new SCSException(SCSException.ERR_SCS_UPGRADE_CAN_NOT_BE_DONE);
                        case "in_progress":
                            throw new SCSException(SCSException.ERR_SCS_UPGRADE_IN_PROGRESS);
                    }
                }
            }
            catch (SqlException ex)
            {
                Logging.LogFileOnlyError(ex);
                int error = DBToolErrors.ReturnCodes.GetSQLErrorCode(ex.Number);
                throw new SCSException(error, (error == SCSException.ERR_SQL_EXCEPTION) ? ex.Message : "", ex.Number);
            }
            catch (SCSException)
            {
                // Passes the two status errors through unchanged. Without this handler, the
                // Exception handler below would turn them into ERR_UNEXPECTED.
                throw;
            }
            catch (Exception ex)
            {
                Logging.LogFileOnlyError(ex);
                throw new SCSException(SCSException.ERR_UNEXPECTED);
            }

        }

        /// <summary>
        /// Checks login permissions and then, depending on the result, database roles. Any
        /// SCSException raised in the outer try, including one from the role check, is reported as
        /// ERR_ACCESS_UPGRADE_DB_VERSION.
        /// </summary>
        public void CheckUpgradePermissions()
        {
            try
            {
                DBSecurity dbPermissions = new DBSecurity(DBOperations.dbConn);
                 
                // cachedException starts at ERR_ACCESS_SCS_DB, so CheckDBRoles runs only when
                // CheckLoginPermissions throws with some other code. A login check that passes, or
                // one that fails with ERR_ACCESS_SCS_DB, returns without the role check and
                // without error.
                int cachedException = SCSException.ERR_ACCESS_SCS_DB;
                try
                {
                    dbPermissions.CheckLoginPermissions();
                }
                catch (SCSException ex)
                {
                    cachedException = ex.Error;
                }

                if (cachedException != SCSException.ERR_ACCESS_SCS_DB)
                {
                    dbPermissions.CheckDBRoles();
                }
            }
            catch (SCSException) {
                // The specific code from the role check is not kept; every SCSException raised in
                // the outer try ends as this one code.
                throw new SCSException(SCSException.ERR_ACCESS_UPGRADE_DB_VERSION);
            }
        }
    }
}
