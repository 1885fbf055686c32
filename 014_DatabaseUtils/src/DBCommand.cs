using System.Collections.Generic;
using CLIParser;
using DBToolErrors;
using DatabaseUtils.Properties;

namespace DatabaseUtils
{
    /// <summary>
    /// A command of the database tool: a command-line command whose action runs on a database
    /// connection made from its DBServer, DBName, Username and Password parameters.
    /// </summary>
    public abstract class DBCommand : CLICommand
    {
        public const string DBServerParam = "DBServer";
        public const string DBNameParam = "DBName";
        public const string SqlUserParam = "Username";
        public const string SQLPwdParam = "Password";
        public const string WinAuthParam = "RCSUserWinAuth";
        public const string RCSUserNameParam = "RCSUsername";
        public const string RCSPasswordParam = "RCSPassword";

        protected DBCommand(string name, string description, string syntax, IEnumerable<CLIParameter> parameters, bool internalCmd, bool caseSensitiveNames)
            : base(name, description, syntax, parameters, internalCmd, caseSensitiveNames)
        {
        }

        public abstract void RunAction(DBConnection connection);

        /// <summary>
        /// The value that the command line gave a parameter of this command, or null.
        /// </summary>
        public string GetValue(string name)
        {
            CLIParameter parameter;
            return Parameters.TryGetValue(name, out parameter) ? parameter.Value : null;
        }

        /// <summary>
        /// Checks the values that go together: a SQL login needs both its name and password, and
        /// RCSUserWinAuth is 0 or 1. Throws SCSException with the return code.
        /// </summary>
        public virtual void Validate()
        {
            if (string.IsNullOrEmpty(GetValue(SqlUserParam)) != string.IsNullOrEmpty(GetValue(SQLPwdParam)))
            {
                throw new SCSException(ReturnCodes.ERR_MISSING_MANDATORY_PARAM, Resources.You_must_provide_both_user_name_and_password_);
            }

            string winAuth = GetValue(WinAuthParam);
            if (Parameters.ContainsKey(WinAuthParam) && winAuth != null && winAuth != "0" && winAuth != "1")
            {
                throw new SCSException(ReturnCodes.ERR_INVALID_PARAM, Resources.RCSUserWinAuth_param_invalid_);
            }
        }

        /// <summary>
        /// The connection parameters from this command's values.
        /// </summary>
        public ConnectionParams GetConnectionParams()
        {
            ConnectionParams connParams = new ConnectionParams
            {
                serverName = GetValue(DBServerParam),
                DBName = GetValue(DBNameParam)
            };
            string user = GetValue(SqlUserParam);
            if (!string.IsNullOrEmpty(user))
            {
                connParams.credentials.Username = user;
                connParams.credentials.Password = SylaVex.Utils.SecureStringUtil.String2SecureStr(GetValue(SQLPwdParam));
                connParams.credentials.IsSQLAuth = true;
            }
            return connParams;
        }
    }
}
