/*
 * Defines the RemoveUser command. Its argument definitions and syntax text go to the DBCommand
 * base. RunAction reads the Value of the authentication flag and user name entries back from the
 * same static parameter list, then drops that user through DBSecurity.
 */
using System.Collections.Generic;
using System.Linq;
using CLIParser;
using DatabaseUtils.Properties;

namespace DatabaseUtils
{
    public class RemoveUserCommand : DBCommand
    {
        public static string CMD_DROP_SCS_DB;
        public const string CMD_DROP_SCS_LOGIN = "RemoveUser";
        private const string RemoveUserPermsFromDB_syntax =
            "RemoveUser DBServer=<DB server> DBName=<DB Name>\n\t " +
            "Username=<SQL login name> Password=<SQL Login password>]\n\t " +
            "RCSUserWinAuth=<{0|1}> RCSUsername=<user name to remove>";

        /// <summary>
        /// This list is static and shared by every instance of the command. RunAction reads values
        /// from these same objects, so a value stored on an entry is seen by all instances.
        /// </summary>
        private static readonly List<CLIParameter> parameters = new List<CLIParameter>
        {
            new CLIParameter
            {
                Description = Resources.db_server_description,
                Mandatory = true,
                Name = DBServerParam
            },
            new CLIParameter
            {
                Description = Resources.db_name_description,
                Mandatory = true,
                Name = DBNameParam
            },
            new CLIParameter
            {
                Description = Resources.username_description,
                Mandatory = false,
                Name = SqlUserParam
            },
            new CLIParameter
            {
                Description = Resources.sql_password_description,
                Mandatory = false,
                Name = SQLPwdParam
            },
            new CLIParameter
            {
                Description = Resources.rcswinauth_description,
                Mandatory = true,
                Name = WinAuthParam
            },
            new CLIParameter
            {
                Description = Resources.rcsusername_description_removeuser,
                Mandatory = true,
                Name = RCSUserNameParam
            }
        };

        public RemoveUserCommand() : base(CMD_DROP_SCS_LOGIN, Resources.removeuser_description,
            RemoveUserPermsFromDB_syntax, parameters, false, false)
        {
        }

        public override void RunAction(DBConnection connection)
        {
            DBSecurity dbsecurity = new DBSecurity(connection);

            // Both names appear in the list above, so FirstOrDefault finds an entry here rather
            // than returning null.
            var sqlAuthType = parameters.FirstOrDefault(x=>x.Name == WinAuthParam).Value;
            var sqlUserName = parameters.FirstOrDefault(x=>x.Name == RCSUserNameParam).Value;
            // Only the exact text "0" selects SQL authentication. "1", or any other text such as
            // "false", gives IsSQLAuth false.
            var credentials = new Credentials
            {
                IsSQLAuth = sqlAuthType == "0",
                Username = sqlUserName
            };

            dbsecurity.DropUser(credentials);
        }
    }
}
