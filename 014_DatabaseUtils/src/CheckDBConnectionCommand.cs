using System.Collections.Generic;
using CLIParser;
using DBToolErrors;
using DatabaseUtils.Properties;
using SylaVex.Utils;

namespace DatabaseUtils
{
    /// <summary>
    /// "checkscsdbconnection": checks that the service's account reaches the database and may work in
    /// it: 205 when the database is missing, 250 when the account lacks the rights.
    /// </summary>
    public class CheckDBConnectionCommand : DBCommand
    {
        public const string CMD_CHECK_SCS_DB_CONNECTION = "checkscsdbconnection";
        private const string CheckDBConnection_syntax =
            "checkscsdbconnection DBServer=<DB server> DBName=<DB Name>\n\t " +
            "[RCSUserName=<user name> RCSPassword=<password>] RCSUserWinAuth=<{0|1}>";

        private static readonly List<CLIParameter> parameters = new List<CLIParameter>
        {
            new CLIParameter { Description = Resources.db_server_description, Mandatory = true, Name = DBServerParam },
            new CLIParameter { Description = Resources.db_name_description, Mandatory = true, Name = DBNameParam },
            new CLIParameter { Description = Resources.rcsusername_description, Mandatory = false, Name = RCSUserNameParam },
            new CLIParameter { Description = Resources.rcs_sql_password_description, Mandatory = false, Name = RCSPasswordParam },
            new CLIParameter { Description = Resources.rcswinauth_description, Mandatory = true, Name = WinAuthParam }
        };

        public CheckDBConnectionCommand()
            : base(CMD_CHECK_SCS_DB_CONNECTION, Resources.checkscsdbconnection_description, CheckDBConnection_syntax, parameters, false, false)
        {
        }

        /// <summary>
        /// A SQL login (RCSUserWinAuth=0) is checked with both its name and password.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            if (GetValue(WinAuthParam) == "0"
                && (string.IsNullOrEmpty(GetValue(RCSUserNameParam)) || string.IsNullOrEmpty(GetValue(RCSPasswordParam))))
            {
                throw new SCSException(ReturnCodes.ERR_MISSING_MANDATORY_PARAM, Resources.You_must_provide_both_rcs_user_name_and_password_);
            }
        }

        public override void RunAction(DBConnection connection)
        {
            string rcsUser = GetValue(RCSUserNameParam);
            var rcsPassword = SecureStringUtil.String2SecureStr(GetValue(RCSPasswordParam));
            bool sqlAuth = GetValue(WinAuthParam) == "0";
            if (sqlAuth)
            {
                connection.ConnParams.credentials = new Credentials { Username = rcsUser, Password = rcsPassword, IsSQLAuth = true };
            }

            string error;
            // A Windows account other than this process's connects as itself.
            using (ImpersonateContext impersonation = new ImpersonateContext(sqlAuth ? null : rcsUser, rcsPassword, out error))
            {
                if (!impersonation.Succeeded)
                {
                    Logging.LogError(error);
                    throw new SCSException(ReturnCodes.ERR_IMPERSONATION_LOGIN_FAILED);
                }

                try
                {
                    new DBSecurity(connection).CheckDBUserPermissions();
                }
                catch (SCSException ex)
                {
                    if (ex.Error == ReturnCodes.ERR_LOGIN_FAILED_TO_SQL || ex.Error == ReturnCodes.ERR_LOGIN_FAILED_TO_DB)
                    {
                        Logging.LogError(Resources.Verify_the_supplied_rcs_user_name_and_password_);
                    }
                    throw;
                }
            }
        }
    }
}
