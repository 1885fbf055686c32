using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using DBToolErrors;

namespace DatabaseUtils
{
    /// <summary>
    /// Helpers of the database commands.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Upper-cases the domain of "domain\user" so that Windows logins compare alike; other names
        /// are trimmed and returned as they are.
        /// </summary>
        public static string UserDomainNameToUpper(string userName)
        {
            if (string.IsNullOrEmpty(userName))
                return userName;
            userName = userName.Trim();
            int slash = userName.IndexOf('\\');
            return slash < 0 ? userName : userName.Substring(0, slash).ToUpper(CultureInfo.InvariantCulture) + userName.Substring(slash);
        }

        /// <summary>
        /// Puts the database in single-user mode, rolling back the other sessions (lockDB), or back
        /// in multi-user mode.
        /// </summary>
        public static void LockDBSingleUser(string dbName, SqlConnection connection, bool lockDB)
        {
            string sql = "ALTER DATABASE [" + DBOperations.EscapeIdentifier(dbName) + "] SET " + (lockDB ? "SINGLE_USER WITH ROLLBACK IMMEDIATE" : "MULTI_USER");
            try
            {
                using (SqlCommand cmd = new SqlCommand(sql, connection))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            catch (SqlException ex)
            {
                Logging.LogFileOnlyError(ex);
                int error = ReturnCodes.GetSQLErrorCode(ex.Number);
                throw new SCSException(error, error == ReturnCodes.DB_GEN_ERROR ? ex.Message : "", ex.Number);
            }
        }

        /// <summary>
        /// Writes the rows of a table to "name.csv" in the working folder, a header line of its column
        /// names first; fields holding a comma, a quote or a line break are quoted.
        /// </summary>
        public static void WriteToCsvFile(string name, DataTable table)
        {
            Func<object, string> field = value =>
            {
                string text = Convert.ToString(value, CultureInfo.InvariantCulture);
                return text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? text : "\"" + text.Replace("\"", "\"\"") + "\"";
            };
            using (StreamWriter writer = new StreamWriter(name + ".csv"))
            {
                writer.WriteLine(string.Join(",", table.Columns.Cast<DataColumn>().Select(c => field(c.ColumnName))));
                foreach (DataRow row in table.Rows)
                {
                    writer.WriteLine(string.Join(",", row.ItemArray.Select(field)));
                }
            }
        }
    }
}
