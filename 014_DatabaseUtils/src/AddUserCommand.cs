using System.Collections.Generic;
using CLIParser;
using DBToolErrors;
using DatabaseUtils.Properties;
using SylaVex.Utils;

namespace DatabaseUtils
{
    /// <summary>
    /// "AddUser": gives the service's account (a Windows account or a SQL login) a login, a user of
    /// the database with its permissions and, for a Windows account, the service's privileges.
    /// </summary>
    public class AddUserCommand : DBCommand
    {
        public const string CMD_ADD_SCS_USER = "AddUser";
        private const string AddUser_syntax =
            "AddUser DBServer=<DB server> DBName=<DB Name> RCSUserWinAuth=<{0|1}>\n\t " +
            "RCSUsername=<user name to add> [RCSPassword=<password>]\n\t " +
            "[Username=<SQL login name> Password=<SQL Login password>]";

        private static readonly List<CLIParameter> parameters = new List<CLIParameter>
        {
            new CLIParameter { Description = Resources.db_server_description, Mandatory = true, Name = DBServerParam },
            new CLIParameter { Description = Resources.db_name_description, Mandatory = true, Name = DBNameParam },
            new CLIParameter { Description = Resources.rcswinauth_description, Mandatory = true, Name = WinAuthParam },
            new CLIParameter { Description = Resources.rcsusername_description, Mandatory = true, Name = RCSUserNameParam },
            new CLIParameter { Description = Resources.rcs_sql_password_description, Mandatory = false, Name = RCSPasswordParam },
            new CLIParameter { Description = Resources.username_description, Mandatory = false, Name = SqlUserParam },
            new CLIParameter { Description = Resources.sql_password_description, Mandatory = false, Name = SQLPwdParam }
        };

        public AddUserCommand()
            : base(CMD_ADD_SCS_USER, Resources.addusertodb_description, AddUser_syntax, parameters, false, false)
        {
        }

        /// <summary>
        /// A SQL login (RCSUserWinAuth=0) needs its password.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            if (GetValue(WinAuthParam) == "0" && string.IsNullOrEmpty(GetValue(RCSPasswordParam)))
            {
                throw new SCSException(ReturnCodes.ERR_MISSING_MANDATORY_PARAM, Resources.rcs_sql_password_empty);
            }
        }

        public override void RunAction(DBConnection connection)
        {
            DBSecurity dbsecurity = new DBSecurity(connection);
            new DBOperations(connection).DBExists();

            var scsUser = new Credentials
            {
                IsSQLAuth = GetValue(WinAuthParam) == "0",
                Username = GetValue(RCSUserNameParam),
                Password = SecureStringUtil.String2SecureStr(GetValue(RCSPasswordParam))
            };
            dbsecurity.AddSCSUser(scsUser);
            if (!scsUser.IsSQLAuth)
            {
                dbsecurity.SetSCSPrivilegesToUser(scsUser.Username, SCS_UserRole.EnterpriseAdministrator);
            }
        }
    }
}
