using System.Collections.Generic;
using CLIParser;
using DatabaseUtils.Properties;

namespace DatabaseUtils
{
    /// <summary>
    /// "CheckUserCredentails" (so spelled on the command line): tells what the login may do on the
    /// server. It always ends with the answer as its code: 251 may create the database and its
    /// logins, 249 may create the database only, 250 neither; 254 when the login fails.
    /// </summary>
    public class CheckUserCredentialsCommand : DBCommand
    {
        public const string CMD_CHECK_USER_CREDENTIALS = "CheckUserCredentails";
        private const string CheckUserCredentials_syntax =
            "CheckUserCredentails DBServer=<DB server>\n\t [Username=<SQL login name> Password=<SQL Login password>]";

        private static readonly List<CLIParameter> parameters = new List<CLIParameter>
        {
            new CLIParameter { Description = Resources.db_server_description, Mandatory = true, Name = DBServerParam },
            new CLIParameter { Description = Resources.username_description, Mandatory = false, Name = SqlUserParam },
            new CLIParameter { Description = Resources.sql_password_description, Mandatory = false, Name = SQLPwdParam }
        };

        public CheckUserCredentialsCommand()
            : base(CMD_CHECK_USER_CREDENTIALS, Resources.checkusercredentials_description, CheckUserCredentials_syntax, parameters, false, false)
        {
        }

        public override void RunAction(DBConnection connection)
        {
            new DBSecurity(connection).CheckLoginPermissions();
        }
    }
}
