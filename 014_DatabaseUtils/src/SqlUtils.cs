/*
 * Runs SQL text on a DBConnection, opening the connection first when it is null or closed.
 * Failures become SCSException: SQL errors are mapped through ReturnCodes.GetSQLErrorCode, and in
 * LoadTable and ExecuteSQL any other exception becomes code 202. LoadTable fills a DataTable,
 * ExecuteSQL runs a non-query, and ExecuteSQLGetInt reads a scalar as an int.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DatabaseUtils.Properties;
using DBToolErrors;

namespace DatabaseUtils
{
    static class SqlUtils
    {
        /// <summary>
        /// The major version number of SQL Server 2000, the oldest server the tool works with.
        /// </summary>
        public const int SQL_SERVER_2000_VERSION = 8;

        /// <summary>
        /// dt stays null when the query returns no rows, so callers must handle null rather than an
        /// empty table.
        /// </summary>
        public static void LoadTable(ref DBConnection dbConn, string command, out DataTable dt)
        {
            dt = null;
            if ((dbConn.Connection == null) || (dbConn.Connection.State == ConnectionState.Closed))
            {
                // This passes true, the same value ExecuteSQL uses for initialCatalog when called
                // without it.
                dbConn.Connect(true);
            }
            var cmd = new SqlCommand(command, dbConn.Connection);
            SqlDataReader dr = null;
            try
            {
                dr = cmd.ExecuteReader();

                if (dr.HasRows)
                {
                    dt = new DataTable();
                    dt.Load(dr);
                }
            }
            catch (SqlException ex)
            {
                Logging.LogFileOnlyError(ex);
                var errorCode = ReturnCodes.GetSQLErrorCode(ex.Number);
                // The server's own message is kept only when the mapped code is 199. For any other
                // code the empty message makes SCSException use the ReturnCodes text, which also
                // drops the SQL error number.
                throw new SCSException(errorCode, errorCode == 199 ? ex.Message : "", ex.Number);
            }
            catch (Exception ex)
            {
                Logging.LogFileOnlyError(ex);
                throw new SCSException(202);
            }
            finally
            {
                // The reader is closed here even when reading threw, so the connection is free for
                // the next command.
                if (dr != null && !dr.IsClosed)
                {
                    dr.Close();
                }
            }
        }

        public static void ExecuteSQL(ref DBConnection dbConn, string command)
        {
            ExecuteSQL(ref dbConn, command, true);
        }

        public static void ExecuteSQL(ref DBConnection dbConn, string command, bool initialCatalog)
        {
            if ((dbConn.Connection == null) || (dbConn.Connection.State == ConnectionState.Closed))
            {
                dbConn.Connect(initialCatalog);
            }
            try
            {
                // A CommandTimeout of 1800 seconds (30 minutes) replaces the SqlCommand default of
                // 30 seconds, which allows long-running statements to finish.
                var cmd = new SqlCommand(command, dbConn.Connection) { CommandTimeout = 1800 };
                cmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                Logging.WriteErrorLog(ex.Message);
                var errorCode = ReturnCodes.GetSQLErrorCode(ex.Number);
                throw new SCSException(errorCode, errorCode == 199 ? ex.Message : "", ex.Number);
            }
            catch (Exception ex)
            {
                Logging.WriteErrorLog(ex.Message);
                throw new SCSException(202);
            }
        }

        public static void ExecuteSQLGetInt(ref DBConnection dbConn, string command, out int result)
        {
            // -1 is only a starting value: each path that fails to produce an int throws. A string
            // that is not an integer lets int.Parse's FormatException escape unwrapped, because
            // only SqlException is caught.
            result = -1;
            if ((dbConn.Connection == null) || (dbConn.Connection.State == ConnectionState.Closed))
            {
                dbConn.Connect();
            }
            var cmd = new SqlCommand(command, dbConn.Connection);
            try
            {
                var obj = cmd.ExecuteScalar();
                // ExecuteScalar returns null for an empty result set. A NULL column arrives as
                // DBNull and is rejected by the type checks below.
                if (obj == null)
                {
                    throw new UnexpectedQueryResultException();
                }
                // The type must match exactly. A long or short scalar, such as a COUNT_BIG result,
                // is rejected rather than converted.
                if (obj.GetType() == typeof(int))
                {
                    result = (int)obj;
                }
                else if (obj.GetType() == typeof(string))
                {
                    result = int.Parse((string)obj);
                }
                else
                {
                    throw new UnexpectedQueryResultException();
                }
            }
            catch (SqlException ex)
            {
                Logging.WriteErrorLog(string.Format(Resources.Error_in_ExecuteSQLGetInt___0_, ex.Message));
                var errorCode = ReturnCodes.GetSQLErrorCode(ex.Number);
                throw new SCSException(errorCode, errorCode == 199 ? ex.Message : "", ex.Number);
            }
        }
    }
}
