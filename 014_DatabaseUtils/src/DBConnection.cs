/*
 * Wraps one SqlConnection whose connection string is rebuilt on each Connect from the shared
 * ConnectionParams. The build chooses Windows or SQL authentication and clamps the connect timeout
 * to 30–1800 seconds. Opening, closing and the version query turn SQL errors into SCSException
 * codes through DBToolErrors.ReturnCodes, and other failures into fixed codes. The server major
 * version is read once and cached in a static field, so all instances in the process share it.
 */
using System;
using System.Data.SqlClient;
using System.Security.Principal;
using SylaVex.Utils;

namespace DatabaseUtils
{
    public class DBConnection : IDisposable
    {
        /// <summary>
        /// Null until the first Connect; each Connect replaces it with a new connection.
        /// </summary>
        private SqlConnection sqlConn;
        private ConnectionParams connParams;
        private string strConn;
        
        /// <summary>
        /// Zero means not yet queried; GetSqlVersion fills it once for the whole process.
        /// </summary>
        private static int sqlVersion;
        //********************************/
        #region Properties

        public SqlConnection Connection
        {
            get { return sqlConn; }
        }

        public ConnectionParams ConnParams
        {
            get { return connParams; }
        }

        #endregion



	#region Constructors

        public DBConnection(ConnectionParams connectionParams)
        {
            connParams = connectionParams;
        }

        #endregion

        #region Methods
        void BuildConnectionString(bool bInitCatalog, string timeout)
        {
            var builder = new SqlConnectionStringBuilder();
            builder.DataSource = connParams.serverName ?? string.Empty;
            // When the given user name is the current Windows account, the credentials are wiped
            // so the code below falls back to integrated security. This changes the caller's
            // ConnectionParams, so later connections see it too.
            if (string.Equals(WindowsIdentity.GetCurrent().Name,connParams.credentials.Username,
                StringComparison.OrdinalIgnoreCase))
            {
                connParams.credentials.Username = null;
                connParams.credentials.Password = null;
            }
            if (connParams.credentials.IsSQLAuth && !string.IsNullOrEmpty(connParams.credentials.Username))
            {
                builder.UserID = connParams.credentials.Username;
                builder.Password = SecureStringUtil.SecureStr2String(connParams.credentials.Password) ?? string.Empty;
            }
            else
            {
                // Every case without SQL auth and a user name ends here. IsSQLAuth is reset so the
                // parameters record Windows authentication.
                connParams.credentials.IsSQLAuth = false;
                builder.IntegratedSecurity = true;
            }
            if (bInitCatalog)
            {
                // The database is named only when asked for and known; otherwise the login's
                // default database is used.
                if (!string.IsNullOrEmpty(connParams.DBName))
                {
                    builder.InitialCatalog = connParams.DBName;
                }
            }
            // Clamps the timeout to 30–1800 seconds: "10" becomes 30, "5000" becomes 1800 and
            // "120" stays. Null or non-numeric text such as "abc" fails to parse and becomes 30.
            try
            {
                int timeoutValue = int.Parse(timeout);
                if (timeoutValue > 1800)
                    timeout = "1800";
                else if (timeoutValue < 30)
                    timeout = "30";
            }
            catch
            {
                timeout = "30";
            }
            // This parse cannot fail, because timeout now holds either a validated number or one
            // of the two fixed strings.
            builder.ConnectTimeout = int.Parse(timeout);
            strConn = builder.ConnectionString;
        }

        public void Connect()
        {
            Connect(false);
        }

        public void Connect(bool bInitCatalog)
        {
            Connect(bInitCatalog, "30");
        }

        public void Connect(bool bInitCatalog, string timeout)
        {
            Logging.LogFileOnly("Enter Connect");
            BuildConnectionString(bInitCatalog, timeout);
            try
            {
                sqlConn = new SqlConnection(strConn);
                // Server info messages arrive here. Only those with number 0 are written to the
                // log file, at error level.
                sqlConn.InfoMessage += (sender, e) =>
                {
                    for (int i = 0; i < e.Errors.Count; i++)
                    {
                        // number 0 - information messeges
                        if (e.Errors[i].Number == 0)
                        {
                            Logging.LogErrorFileOnly(e.Errors[i].Message);
                        }
                    }
                };
                sqlConn.Open();
            }
            catch (SqlException ex)
            {
                Logging.LogFileOnlyError(ex);
                // The SQL message is passed on only when the mapped code is 199; the raw SQL error
                // number is always kept.
                int err = DBToolErrors.ReturnCodes.GetSQLErrorCode(ex.Number);
                throw new SCSException(err, (err == 199) ? ex.Message : "", ex.Number);
            }
            catch (Exception ex)
            {
                Logging.LogFileOnlyError(ex);
                throw new SCSException(200);
            }
        }


        public void Disconnect()
        {
            Logging.LogFileOnly("Enter Disconnect");
            try
            {
                // If Connect never ran, sqlConn is null and the resulting exception is reported as
                // code 200.
                sqlConn.Close();
            }
            catch (SqlException ex)
            {
                Logging.LogFileOnlyError(ex);
                int err = DBToolErrors.ReturnCodes.GetSQLErrorCode(ex.Number);
                throw new SCSException(err, (err == 199) ? ex.Message : "", ex.Number);
            }
            catch (Exception ex)
            {
                Logging.LogFileOnlyError(ex);
                throw new SCSException(200);
            }
        }

        public void TestConnection()
        {
            // Opens and closes once, just to prove the server (and the database, when one is
            // named) is reachable. An already open connection is left alone and nothing is tested.
            bool initCat =   !string.IsNullOrEmpty(connParams.DBName);
            if (Connection == null || Connection.State == System.Data.ConnectionState.Closed)
            {
                Connect(initCat);
                Disconnect();
            }
           

        }

        public void GetSqlVersion(out int version)
        {
            version = sqlVersion;
            if (sqlVersion == 0)
            {
                // Unparsable version text gives 203, SQL errors go through GetSQLErrorCode, and
                // anything else, such as a null scalar, gives 202. sqlVersion stays 0 on failure,
                // so a later call retries.
                try
                {
                    string sqlQuery = "SELECT SERVERPROPERTY('ProductVersion')";
                    if (sqlConn == null || sqlConn.State == System.Data.ConnectionState.Closed)
                    {
                        Connect();
                    }
                    SqlCommand sqlCmd = new SqlCommand(sqlQuery, sqlConn);
                    // ProductVersion looks like 15.0.2000.5, so the text before the first dot
                    // gives 15. A connection opened above, without a catalog, is left open.
                    sqlVersion = Int32.Parse(sqlCmd.ExecuteScalar().ToString().Split('.')[0]);
                }
                catch (FormatException ex)
                {
                    Logging.LogFileOnlyError(ex);
                    throw new SCSException(203);
                }
                catch (SqlException ex)
                {
                    Logging.LogFileOnlyError(ex);
                    int err = DBToolErrors.ReturnCodes.GetSQLErrorCode(ex.Number);
                    throw new SCSException(err, (err == 199) ? ex.Message : "", ex.Number);
                }
                catch (Exception ex)
                {
                    Logging.LogFileOnlyError(ex);
                    throw new SCSException(202);
                }
            }
            version = sqlVersion;
        }
        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            // A connection that was never created is skipped, and errors while disposing are
            // swallowed so cleanup never throws.
            if (sqlConn != null)
            {
                try
                {
                    sqlConn.Dispose();
                }
                catch
                {
                }
            }
        }

        #endregion
    }
}
